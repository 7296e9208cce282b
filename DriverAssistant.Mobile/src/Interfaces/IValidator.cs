/*
 * Validates an object and returns a list of data-annotation ValidationResult entries.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public interface IValidator
    {
        List<ValidationResult> Validate(object obj);
    }
}
