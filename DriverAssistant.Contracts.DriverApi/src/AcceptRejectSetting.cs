/*
 * Pairs a company, given by both name and id, with the accept/reject setting type that applies to
 * it.
 */
using DriverAssistant.Contracts.Shared;

namespace DriverAssistant.Contracts.DriverApi
{
    public class AcceptRejectSetting
    {
        public string CompanyName { get; set; }
        public int CompanyId { get; set; }
        public AcceptRejectSettingType AcceptRejectType { get; set; }
    }
}
