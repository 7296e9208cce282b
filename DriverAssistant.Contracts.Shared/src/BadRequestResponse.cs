/*
 * Error payload: a message plus lists of validation messages grouped by key.
 */
using System.Collections.Generic;

namespace DriverAssistant.Contracts.Shared
{
    public class BadRequestResponse
    {
        public string Message { get; set; }

        public Dictionary<string, IEnumerable<string>> ModelState { get; set; }
    }
}
