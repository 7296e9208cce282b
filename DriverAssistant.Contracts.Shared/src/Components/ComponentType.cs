/*
 * Kinds of stop component, numbered 0 to 14.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum ComponentType
    {
        Accessorials = 0,

        Appointment = 1,

        BarCodeScan = 2,

        Checklist = 3,

        Acknowledgement = 4,

        Capacity = 5,

        Comment = 6,

        Commodity = 7,

        Confirmation = 8,

        ImageCapture = 9,

        ReferenceNumber = 10,

        ShipmentStatusChange = 11,

        SignatureCapture = 12,

        Temperature = 13,

        TextField = 14,

        /// <summary>
        /// Every name from here on is an alias of an earlier value, for example eSignature and
        /// Signature both equal 12, so aliases compare equal and cannot be told apart once
        /// converted.
        /// </summary>
        Accessorial = Accessorials,

        Barcode = BarCodeScan,

        ShipmentStatus = ShipmentStatusChange,

        Signature = SignatureCapture,

        eSignature = SignatureCapture,

        Picture = ImageCapture,

        Mobile_Message_Required = Temperature
    }
}
