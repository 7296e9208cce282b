/*
 * Flag values for font styles that combine with bitwise OR; None is zero, and Bold | Italic yields
 * 3.
 */
namespace DriverAssistant.Mobile.EnumTypes
{
    using System;

    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1 << 0,
        Italic = 1 << 1,
    }
}
