/*
 * Lookup from display labels to CapacityType values.
 */
using System.Collections.Generic;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ConvertStringToEnum
    {
        /// <summary>
        /// Keys are exact, case-sensitive labels, e.g. "1/2 Truck" maps to HalfTruck; a missing
        /// label throws on indexer access and returns false from TryGetValue.
        /// </summary>
        public static Dictionary<string, CapacityType> CapacityTypeEnumStrings = new Dictionary<string, CapacityType>()
        {
            {"Full Truck",  CapacityType.FullTruck},
            { "3/4 Truck", CapacityType.ThreeQuarterTruck},
            { "1/2 Truck", CapacityType.HalfTruck},
            { "1/4 Truck", CapacityType.QuarterTruck},
            { "Pallet Spaces", CapacityType.PalletSpaces},
            { "Linear Feet", CapacityType.LinearFeet},
            { "Not Available", CapacityType.NotAvailable},
        };
    }
}
