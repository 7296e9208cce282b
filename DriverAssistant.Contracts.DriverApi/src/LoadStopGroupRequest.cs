/*
 * Carries a single MaxUpdatedDateTime timestamp for a load stop group request.
 */
using System;

namespace DriverAssistant.Contracts.DriverApi
{
    public class LoadStopGroupRequest
    {
        public DateTimeOffset MaxUpdatedDateTime { get; set; }
    }
}
