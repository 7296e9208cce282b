/*
 * Text entry result with a ValidationType setting and a nullable string Result.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class TextFieldComponent : BaseComponent
    {
        [Required]
        public ValidationType ValidationType { get; set; }

        public string Result { get; set; }
    }
}
