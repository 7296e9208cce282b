/*
 * Rule over a value of type T: Check tests the value, and ValidationMessage holds the message
 * text.
 */
namespace DriverAssistant.Mobile.ValidationRules
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
