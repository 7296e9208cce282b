/*
 * Shows a finished load-stop comment in a view whose own properties feed its XAML bindings. The
 * constructor keeps the driver context. InitializeAsync then reads one BaseLoadStopComponent by id
 * through that context and copies its title and description into the bound properties. Each
 * property raises a change notice, so the display refreshes. OnAppearingAsync adds no work.
 */
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        #region Public fields
        /// <summary>
        /// The data source InitializeAsync reads from; only the constructor sets it.
        /// </summary>
        public IDriverContext driverContext { get; private set; }

        /// <summary>
        /// This field is bound to a <see cref="Xamarin.Forms.Label"/> and displays the title
        /// </summary>
        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                // OnPropertyChanged takes the caller's name, Title, so labels bound to Title
                // refresh.
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged();
            }
        }

        public string CommentText
        {
            get => _CommentText;
            set
            {
                _CommentText = value;
                OnPropertyChanged();
            }
        }

        #endregion Public fields

        #region Private fields
        /// <summary>
        /// The backing fields start empty so bound labels show blank text, not null, before
        /// InitializeAsync runs.
        /// </summary>
        private string _Title = string.Empty;
        private string _Description = string.Empty;
        private string _CommentText = string.Empty;
        #endregion Private fields

        #region Public methods
        /// <summary>
        /// Default constructor 
        /// </summary>
        public CommentComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;

            // The view is its own binding source, so the XAML binds directly to Title, Description
            // and CommentText.
            BindingContext = this;
            InitializeComponent();
        }


        /// <summary>
        /// Need to set the <see cref="Title"/> and <see cref="CommentText"/> 
        /// using the database
        /// </summary>
        public async Task InitializeAsync(int id)
        {

            // First get comment from the db
            BaseLoadStopComponent result = await driverContext.GetAsync<BaseLoadStopComponent>(id);

            // Set fields from the database
            CommentText = result.Description;
            // CommentText and Description both take result.Description, so after this call they
            // always hold the same text.
            Description = result.Description;
            Title = result.Title;
        }

        public Task OnAppearingAsync()
        {
            // Nothing is reloaded on appearing, so this returns a task that has already finished.
            return Task.CompletedTask;
        }
        #endregion Public methods
    }
}
