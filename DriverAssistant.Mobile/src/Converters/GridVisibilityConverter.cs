/*
 * Turns a bound value into a grid row or column size: true gives a star size that fills the
 * remaining space, and anything else collapses it to zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Converters
{
    public class GridVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (object.Equals(value, null)) return new GridLength(0);
            var visible = false;
            // A non-bool value, such as the string "true", is not parsed and collapses the row.
            if (value is bool)
                visible = (bool)value;

            return visible ? GridLength.Star : new GridLength(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Only one way bindings are supported with this converter");
        }
    }
}
