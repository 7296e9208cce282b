/*
 * Holds the glyphs as one-character string constants so views can refer to them by name; each
 * shows as its icon only in a label that uses the matching icon font.
 */
namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// FontAwesome glyphs (code points of FontAwesome 4.7) for FontAwesomeLabel and the menu icons.
    /// </summary>
    public static class Icon
    {
        /// <summary>
        /// Const values are copied into each caller at build time, so changing one requires
        /// rebuilding the code that uses it.
        /// </summary>
        public const string FAArrowRight = "\uf061";
        public const string FABalanceScale = "\uf24e";
        public const string FACheckCircle = "\uf058";
        public const string FACogs = "\uf085";
        public const string FAExclamationCircle = "\uf06a";
        public const string FAGlobe = "\uf0ac";
        public const string FAIdCard = "\uf2c2";
        public const string FAMap = "\uf279";
        public const string FAMapMarker = "\uf041";
        public const string FAMapSigns = "\uf277";
        public const string FAPhone = "\uf095";
        public const string FATimesCircle = "\uf057";
        public const string FATruck = "\uf0d1";
        public const string FAUserCircle = "\uf2bd";
        public const string FAUserSecret = "\uf21b";
    }
}
