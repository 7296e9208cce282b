/*
 * Result shape for a stop component holding a list of accessorial strings.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class AccessorialsComponent : BaseComponent
    {

        public IEnumerable<string> Accessorials { get; set; }
    }
}
