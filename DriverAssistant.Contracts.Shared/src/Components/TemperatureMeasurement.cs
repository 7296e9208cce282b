/*
 * Temperature unit, with Fahrenheit as zero and Celcius as one.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum TemperatureMeasurement
    {
        Fahrenheit = 0,

        Celcius = 1
    }
}
