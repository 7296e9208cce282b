/*
 * Sends a list of company ids, each paired with its own MaxUpdatedDateTime timestamp.
 */
using System;
using System.Collections.Generic;

namespace DriverAssistant.Contracts.DriverApi
{
    public class CompanyRequestDateTime
    {
        public int CompanyId { get; set; }
        public DateTimeOffset MaxUpdatedDateTime { get; set; }
    }

    public class CompanyRequest
    {
        /// <summary>
        /// Starts as an empty list, so it is not null unless a caller assigns null; nothing here
        /// stops duplicate company ids.
        /// </summary>
        public List<CompanyRequestDateTime> companyRequestDateTimes { get; set; } = new List<CompanyRequestDateTime>();
    }
}
