using System;
using DriverAssistant.Contracts.Shared.Components;
using Newtonsoft.Json;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A task of a stop. The concrete contract component (its settings and the driver's result) is
    /// stored as JSON in ComponentJSON: Component and SetComponent serialise into it, GetComponent
    /// reads it back as the contract type the caller names. ClientCompletedDateTimeOffset is the
    /// stored completion time; ClientCompletedDateTimeUtc reads and writes the same instant.
    /// </summary>
    public class BaseLoadStopComponent
    {
        private BaseComponent component;

        [PrimaryKey]
        public int LoadStopComponentId { get; set; }

        public int LoadStopId { get; set; }

        public ComponentType ComponentType { get; set; }

        public ComponentStageType ComponentStageType { get; set; }

        public int SequenceNumber { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string PostCompletedMessage { get; set; }

        public string ComponentJSON { get; set; }

        public DateTimeOffset ServerCreatedDateTimeOffset { get; set; }

        public DateTimeOffset? ServerReceivedDateTimeOffset { get; set; }

        public DateTimeOffset? ClientCompletedDateTimeOffset { get; set; }

        [Ignore]
        public DateTime? ClientCompletedDateTimeUtc
        {
            get => ClientCompletedDateTimeOffset?.UtcDateTime;
            set => ClientCompletedDateTimeOffset = value.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)) : (DateTimeOffset?)null;
        }

        public bool Dirty { get; set; }

        /// <summary>
        /// The component last given through this property or SetComponent; rows read from the
        /// database carry only ComponentJSON, so read them with GetComponent.
        /// </summary>
        [Ignore]
        public BaseComponent Component
        {
            get => component;
            set
            {
                component = value;
                ComponentJSON = JsonConvert.SerializeObject(value);
            }
        }

        public T GetComponent<T>() where T : BaseComponent
        {
            return JsonConvert.DeserializeObject<T>(ComponentJSON);
        }

        public void SetComponent<T>(T component) where T : BaseComponent
        {
            Component = component;
        }
    }
}
