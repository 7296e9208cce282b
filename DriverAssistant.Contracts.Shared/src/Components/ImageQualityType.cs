/*
 * Three image quality levels; Normal is an alias with Medium's value.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum ImageQualityType
    {
        Low = 0,

        Medium = 1,

        High = 2,

        Normal = Medium
    }
}
