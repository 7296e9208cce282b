/*
 * Loads a finished checklist component by id through the driver context and exposes its title,
 * description and per-entry toggle state for binding. The view is its own binding context, so
 * setters raise change notifications. The constructor supplies the context that InitializeAsync
 * needs.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.UserControls;
using DriverAssistant.Mobile.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListComponentsContainerCompleted : ContentView , IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        public int componentId { get; set; }
        private string _Title = string.Empty;
        public string Title { 
            get {
                return this._Title;
            }
            set {
                this._Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        public ObservableCollection<ChecklistComponentItem> Items { get; set; }
        private string _Description = string.Empty;
        public string Description { 
            get {
                return this._Description;
            }
            set {
                this._Description = value;
                OnPropertyChanged(nameof(Description));

            }
        }
        public CheckListComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            // Set before InitializeComponent so XAML bindings resolve against this view's own
            // properties.
            BindingContext = this;
            InitializeComponent();
        }

        public async Task InitializeAsync(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var checklistcomponent = component.GetComponent<ChecklistComponent>();
            Title = component.Title;
            Description = component.Description;
            // An entry is toggled only if the saved Result contains the exact same string. With
            // Items ["Tires","Lights"] and Result ["Lights"], Tires is off and Lights is on. A
            // null Result leaves every entry off.
            Items = new ObservableCollection<ChecklistComponentItem>(checklistcomponent.Items.Select(e => new ChecklistComponentItem { Title =e, IsToggled = checklistcomponent.Result != null &&  checklistcomponent.Result.Contains(e)}));
            // Items is an auto-property with no notifying setter, so the new collection must be
            // announced by hand.
            OnPropertyChanged(nameof(Items));
        }

        public Task OnAppearingAsync()
        {
            // No work is needed on appearing, so this returns an already-finished task.
            return Task.CompletedTask;
        }

    }
}
