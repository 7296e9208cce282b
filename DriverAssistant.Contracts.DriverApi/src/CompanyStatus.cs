/*
 * Defines the two states a company can be in.
 */
namespace DriverAssistant.Contracts.DriverApi
{
    public enum CompanyStatus
    {
        /// <summary>
        /// First member, so it has the value 0 and is the enum's default.
        /// </summary>
        Active,
        Disabled
    }
}
