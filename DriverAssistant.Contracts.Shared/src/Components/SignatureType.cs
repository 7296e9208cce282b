/*
 * Signature or initials; Initial and Electronic are aliases sharing those values.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum SignatureType
    {
        Signature = 0,

        Initials = 1,

        Initial = Initials,

        Electronic = Signature
    }
}
