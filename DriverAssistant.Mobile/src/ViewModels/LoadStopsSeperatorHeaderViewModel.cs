using System;
using System.Collections.ObjectModel;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// One group of a grouped stop list: the stops of one day under a header.
    /// </summary>
    public class LoadStopsSeperatorHeaderViewModel : ObservableCollection<LoadStopViewModel>
    {
        public string DisplayHeaderTitle { get; set; }

        /// <summary>
        /// Sort key of the group among the others.
        /// </summary>
        public DateTimeOffset DateOrder { get; set; }
    }
}
