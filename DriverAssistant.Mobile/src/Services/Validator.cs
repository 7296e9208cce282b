using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Checks an object against its data annotation attributes, all properties included.
    /// </summary>
    public class Validator : IValidator
    {
        public List<ValidationResult> Validate(object obj)
        {
            var results = new List<ValidationResult>();
            System.ComponentModel.DataAnnotations.Validator.TryValidateObject(obj, new ValidationContext(obj), results, true);
            return results;
        }
    }
}
