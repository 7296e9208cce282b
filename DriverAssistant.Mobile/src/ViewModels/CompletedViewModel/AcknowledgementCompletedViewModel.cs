/*
 * Displays a completed acknowledgement step. It is built with the local data context, and
 * LoadAcknowledgement reads the stored load stop component by id and copies its title and
 * description into the base view model's bindable properties. It also exposes a height value that
 * raises change notification, for the view to bind to.
 */
using DriverAssistant.Mobile.LocalDB;
using System;
using SQLite;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;
using DriverAssistant.Contracts.Shared.Components;
using System.Collections.ObjectModel;

namespace DriverAssistant.Mobile.ViewModels.CompletedViewModel
{
    public class AcknowledgementCompletedViewModel : BaseComponentViewModel
    {
        private IDriverContext driverContext { get; set; }
        public int componentId { get; set; }
        public ObservableCollection<string> AccessorialItems { get; set; }
        public ObservableCollection<string> PickerAccessorials { get; set; }

        double _HeightRequestManualt;
        public double HeightRequestManual
        {
            get
            {
                return _HeightRequestManualt;
            }
            set
            {
                _HeightRequestManualt = value;
                OnPropertyChanged("HeightRequestManual");
            }
        }

        public AcknowledgementCompletedViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        /// <summary>
        /// Nothing else is read from the component, and the componentId argument is not stored in
        /// the componentId property.
        /// </summary>
        public async Task LoadAcknowledgement(int componentId)
        {
            BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            Description = component.Description;
            Title = component.Title;
        }

    }
}
