/*
 * Shows a finished text-field step as read-only bindable text. The constructor keeps the driver
 * context and binds the view to itself. InitializeAsync(id) then loads the stored stop component,
 * takes its text-field part, and copies the title, description and result into properties whose
 * change notifications refresh the XAML. OnAppearingAsync does no work.
 */
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using SQLite;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextFieldComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        private string _Title = string.Empty;
        /// <summary>
        /// Each setter stores the value and then calls OnPropertyChanged, so bound XAML controls
        /// update when InitializeAsync assigns the value.
        /// </summary>
        public string Title { get { return _Title; } 
            set { 
                _Title = value;
                OnPropertyChanged();
            } }

        private string _Result = string.Empty;
        public string Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                OnPropertyChanged();
            }
        }

        private string _Description = string.Empty;
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged();
            }
        }

        public TextFieldComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;

            // The binding context is set to this instance before InitializeComponent, so the XAML
            // bindings resolve against these properties.
            BindingContext = this;
            
            InitializeComponent();

        }

        public async Task InitializeAsync(int id)
        {
            // Until this call completes, Title, Description and Result keep their empty-string
            // defaults.
            var baseComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var component = baseComponent.GetComponent<Contracts.Shared.Components.TextFieldComponent>();
            
            Title = baseComponent.Title;
            Description = baseComponent.Description;
            Result = component.Result;
        }

        /// <summary>
        /// Returns an already completed task, so a caller awaiting it continues at once.
        /// </summary>
        public Task OnAppearingAsync()
        {
            return Task.CompletedTask;
        }
    }
}
