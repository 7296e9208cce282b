/*
 * Scan result held as two strings, Result and ResultType, both null until set.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class BarCodeScanComponent : BaseComponent
    {
        public string Result { get; set; }

        public string ResultType { get; set; }
    }
}
