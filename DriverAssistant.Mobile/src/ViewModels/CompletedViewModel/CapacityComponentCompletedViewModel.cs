/*
 * Loads one stored component by id and shows its title, description and capacity result.
 * ResultType holds the stored enum value, and CapacityResult gives its display text. Setting
 * ResultType raises change events for both names, so views bound to either one update together.
 * LoadCapacity sets ResultType but never Result, so Result stays 0 unless something outside this
 * class sets it.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;
using DriverAssistant.Mobile.Extensions;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.ViewModels.CompletedViewModel
{
    /// <summary>
    /// Read-only view of a completed capacity entry.
    /// </summary>
    public class CapacityComponentCompletedViewModel : BaseComponentViewModel
    {
        private IDriverContext driverContext { get; set; }

        /// <summary>
        /// Keyed by the string passed to the CapacityResult setter.
        /// </summary>
        private Dictionary<string, CapacityType> capacityTypes = new Dictionary<string, CapacityType>();

        private CapacityType _ResultType;

        public CapacityType ResultType
        {
            get
            {
                return _ResultType;
            }
            set
            {
                // An equal value raises no events, so reloading the same type does not make bound
                // views re-read.
                if (_ResultType != value)
                {
                    _ResultType = value;
                    OnPropertyChanged("ResultType");
                    OnPropertyChanged("CapacityResult");
                }

            }
        }

        /// <summary>
        /// The setter looks up capacityTypes, which this class never fills, so an unknown name
        /// throws KeyNotFoundException.
        /// </summary>
        public string CapacityResult
        {
            get
            {
                // The text always follows the current ResultType, so it needs no backing field.
                return ResultType.DisplayName();
            }
            set
            {
                ResultType = capacityTypes[value];
            }
        }

        private int _Result;

        public int Result
        {
            get
            {
                return _Result;
            }
            set
            {
                // Like ResultType, an unchanged value raises no event.
                if (_Result != value)
                {
                    _Result = value;
                    OnPropertyChanged("Result");
                }

            }
        }

        public CapacityComponentCompletedViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

              
        public async Task LoadCapacity(int componentId)
        {
            BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            // The capacity part's Result is nullable, and the next step resolves that.
            CapacityComponent capacity = component.GetComponent<CapacityComponent>();
            Title = component.Title;
            Description = component.Description;
            // A missing result becomes the enum's default value.
            ResultType = capacity.Result.GetValueOrDefault();
        }
    }
}
