/*
 * Reads a comment component from local storage and exposes its title, description, completion time
 * and text for display. It has no command and never writes back.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for a comment: read-only text from dispatch shown on the stop; nothing is saved.
    /// </summary>
    public class CommentComponentViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private string _Comment;

        public string Comment
        {
            get => _Comment;
            set { _Comment = value; OnPropertyChanged(nameof(Comment)); }
        }

        public CommentComponentViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        public async Task LoadCommentsById(int id)
        {
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            // Comment raises its own change notice, so the view updates even when the load
            // finishes after the page has appeared.
            Comment = component.GetComponent<CommentComponent>().Comment;
        }
    }
}
