/*
 * Photo size choices, numbered from zero in declaration order.
 */
namespace DriverAssistant.Mobile.EnumTypes
{
    public enum PhotoSize
    {
        Small, Medium, Large, Full, Custom, MaxWidthHeight
    }
}
