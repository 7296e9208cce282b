/*
 * Shows comments inside a Xamarin.Forms view, as the checklist view does: the injected view model
 * is the binding context, and InitializeAsync loads the comments for an id.
 */
using System;
using System.Threading.Tasks;
using DriverAssistant.Mobile.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentComponentsContainer : ContentView, IInitializeAsync
    {
        public CommentComponentViewModel ViewModel;

        public CommentComponentsContainer(CommentComponentViewModel commentComponentViewModel)
        {
            InitializeComponent();

            BindingContext = ViewModel = commentComponentViewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadCommentsById(id);
        }

        /// <summary>
        /// There is nothing to refresh on appearing, so this returns an already completed task.
        /// </summary>
        public Task OnAppearingAsync() => Task.CompletedTask;
    }
}
