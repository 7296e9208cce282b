/*
 * Weight unit with short Display labels; Lbs is an alias with the value of Pounds.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public enum WeightType
    {
        [Display(Name = "lbs")]
        Pounds = 0,

        [Display(Name = "kg")]
        Kilograms = 1,

        Lbs = Pounds
    }
}
