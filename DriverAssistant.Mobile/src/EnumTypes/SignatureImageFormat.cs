/*
 * Signature image formats; Jpg is an alias with Jpeg's value, so the two compare equal.
 */
namespace DriverAssistant.Mobile.EnumTypes
{
    public enum SignatureImageFormat
    {
        Png,
        Jpeg,
        Jpg = Jpeg,
    }
}
