/*
 * Wraps a sequence of accept/reject settings, one AcceptRejectSetting per entry.
 */
using System.Collections.Generic;

namespace DriverAssistant.Contracts.DriverApi
{
    public class AcceptRejectSettingsResponse
    {
        public IEnumerable<AcceptRejectSetting> Settings { get; set; }
    }
}
