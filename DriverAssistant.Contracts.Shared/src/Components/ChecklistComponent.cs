using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    /// <summary>
    /// Items are the offered choices; Result holds the ones picked.
    /// </summary>
    public class ChecklistComponent : BaseComponent
    {
        /// <summary>
        /// This is the given items to repond back with ALWAYS
        /// </summary>
        public List<string> Items { get; set; }

        /// <summary>
        /// This should be a subset of the list included in Items
        /// </summary>
        public List<string> Result { get; set; }
    }
}
