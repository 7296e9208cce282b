/*
 * Input validation kinds for text fields; Text and Phone are aliases.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum ValidationType
    {
        String = 0,

        Number = 1,

        PhoneNumber = 2,

        Text = String,

        Phone = PhoneNumber
    }
}
