using System.Linq;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Display formatting shared by view models.
    /// </summary>
    public static class FormattingUtility
    {
        /// <summary>
        /// Formats a 10-digit US number as "(XXX) XXX-XXXX", ignoring any other characters; any
        /// other input is returned unchanged.
        /// </summary>
        public static string FormatPhoneNumber(string phoneNumber)
        {
            var digits = new string((phoneNumber ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length != 10)
            {
                return phoneNumber;
            }

            return $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6)}";
        }
    }
}
