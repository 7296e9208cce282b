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
    /// stored completion time; ClientCompletedDateTimeUtc reads the same instant.
    /// </summary>
    public class BaseLoadStopComponent
    {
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
        public DateTime? ClientCompletedDateTimeUtc => ClientCompletedDateTimeOffset?.UtcDateTime;

        public bool Dirty { get; set; }

        /// <summary>
        /// Write-only: the component is kept only as ComponentJSON; read it with GetComponent.
        /// </summary>
        [Ignore]
        public BaseComponent Component
        {
            set => ComponentJSON = JsonConvert.SerializeObject(value);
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
