using System;
using System.ComponentModel;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// Base of the stop component view models: the component's title, description, id and
    /// completion time; isNotCompleted stays true until a completion time is set.
    /// </summary>
    public abstract class BaseComponentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _Title;
        private string _Description;
        private int _BaseComponentId;
        private DateTimeOffset? _CompletedDateTime;

        public string Title
        {
            get => _Title;
            set { _Title = value; OnPropertyChanged(nameof(Title)); }
        }

        public string Description
        {
            get => _Description;
            set { _Description = value; OnPropertyChanged(nameof(Description)); }
        }

        public int BaseComponentId
        {
            get => _BaseComponentId;
            set { _BaseComponentId = value; OnPropertyChanged(nameof(BaseComponentId)); }
        }

        /// <summary>
        /// Setting it also tells the views that isNotCompleted changed, so inputs lock once a
        /// result is saved.
        /// </summary>
        public DateTimeOffset? CompletedDateTime
        {
            get => _CompletedDateTime;
            set
            {
                _CompletedDateTime = value;
                OnPropertyChanged(nameof(CompletedDateTime));
                OnPropertyChanged(nameof(isNotCompleted));
            }
        }

        public bool isNotCompleted => !CompletedDateTime.HasValue;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
