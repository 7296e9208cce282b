/*
 * Three severity levels, numbered 0, 1 and 2 in declaration order.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public enum Severity
    {
        Warning,
        Error,
        Critical,
    }
}
