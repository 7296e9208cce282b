/*
 * Byte-backed driver category: company, contract or dispatcher.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum DriverType : byte
    {
        Company = 0,

        Contract = 1,

        Dispatcher = 2
    }
}
