/*
 * Stops for one driver phone number; LoadStops starts empty rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared
{
    public class LoadStopGroupResponse
    {
        public string DriverPhoneNumber { get; set; }

        public IEnumerable<LoadStopResponse> LoadStops { get; set; } = new List<LoadStopResponse>();
    }
}
