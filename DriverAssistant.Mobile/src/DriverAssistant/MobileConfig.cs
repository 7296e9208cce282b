/*
 * Holds app-wide constants: two location sampling thresholds and an SMS phone number.
 */
namespace DriverAssistant
{
    public static class MobileConfig
    {
        public const double MinimumLocationMinutes = 5;

        public const double MinimumLocationDistance = 0.2;

        public const string SMSPhoneNumber = "5555550100";
    }
}
