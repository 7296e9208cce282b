/*
 * Backs a view of the accessorials on one load stop component. LoadAccessorials reads the
 * component by id and copies its title and description. It then follows the component's load stop
 * to the stop group, and on to that group's company, whose accessorials supply the choices not yet
 * on the component. Both lists are replaced rather than edited, so each new collection is
 * announced to the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;

namespace DriverAssistant.Mobile.ViewModels
{
    public class AccessorialCompletedViewModel : BaseComponentViewModel

    {
        private IDriverContext driverContext { get; set; }

        public int componentId
        { get; set; }
        public ObservableCollection<String> AccessorialItems { get; set; }
        public ObservableCollection<String> PickerAccessorials { get; set; }
        private double _HeightRequestManualt;
        public double HeightRequestManual
        {
            get { return _HeightRequestManualt; }
            set
            {
                _HeightRequestManualt = value;
            
                OnPropertyChanged(nameof(HeightRequestManual));
            

            }
        }
        public AccessorialCompletedViewModel(IDriverContext driverContext)
        
        {
            this.driverContext = driverContext;
        }
        /// <summary>
        /// Each await depends on the one before, because every id comes from the record just read.
        /// The component must hold an AccessorialsComponent, and every lookup must return a record.
        /// </summary>
        public async Task LoadAccessorials(int componentId)
        {
            this.componentId = componentId;
            var component = await this.driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var accessorialComponent = component.GetComponent<AccessorialsComponent>();
            this.Title = component.Title;
            this.Description = component.Description; 
            var loadStop = await this.driverContext.GetAsync<LoadStop>(component.LoadStopId);
            var loadStopGroup = await this.driverContext.GetAsync<LoadStopGroup>(loadStop.LoadStopGroupId);
            var company = await this.driverContext.GetAsync<Company>(loadStopGroup.CompanyId); // pass company id from group id

            var accessorialList = accessorialComponent.Accessorials;
            // Keeps, in company order, each company accessorial that equals none already on the
            // component. For example, company A, B, C with component B gives picker A, C.
            // Duplicates in the company list pass the filter.
            this.PickerAccessorials = new ObservableCollection<string>(company.Accessorials.ToList().Where(e => !accessorialList.ToList().Any(f => f == e)));
            this.AccessorialItems = new ObservableCollection<string>(accessorialList);
            
            
            // Needed because assigning these auto-properties raises no change on its own.
            OnPropertyChanged(nameof(AccessorialItems));
            OnPropertyChanged(nameof(PickerAccessorials));
            
        }

       
    }
}
