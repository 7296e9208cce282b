/*
 * Truck capacity options, from full truck down to quarter truck, plus pallet spaces, linear feet
 * and not available; each value carries its readable label as a DataAnnotations Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public enum CapacityType
    {
        [Display(Name = "Full Truck")]
        FullTruck = 0,

        [Display(Name = "3/4 Truck")]
        ThreeQuarterTruck = 1,

        [Display(Name = "1/2 Truck")]
        HalfTruck = 2,

        [Display(Name = "1/4 Truck")]
        QuarterTruck = 3,

        [Display(Name = "Pallet Spaces")]
        PalletSpaces = 4,

        [Display(Name = "Linear Feet")]
        LinearFeet = 5,

        [Display(Name = "Not Available")]
        NotAvailable = 6
    }
}
