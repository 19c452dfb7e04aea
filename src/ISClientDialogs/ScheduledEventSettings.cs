using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The settings of a scheduled event type.
    /// </summary>
    public class ScheduledEventSettings
    {
        private readonly ISProject project;

        private readonly ISScheduledEvent scheduledEvent;

        /// <summary>
        /// Creates the settings of an event type.
        /// </summary>
        public ScheduledEventSettings(ISProject project, ISScheduledEvent scheduledEvent)
        {
            this.project = project;
            this.scheduledEvent = scheduledEvent;
            this.Name = scheduledEvent.Name;
            this.AlarmZonesAndOutputs = scheduledEvent.AlarmZoneAndOutputList.Select(node => node.ValueName).ToArray();
        }

        /// <summary>
        /// The name of the event type.
        /// </summary>
        [Description("The name of the event type.")]
        public string Name { get; set; }

        /// <summary>
        /// The alarm zones and outputs the event acts on, by full name.
        /// </summary>
        [DisplayName("Alarm Zones And Outputs"), Description("The alarm zones and outputs the event acts on.")]
        public string[] AlarmZonesAndOutputs { get; private set; }

        /// <summary>
        /// Returns a clone of the event type with the settings applied, to be saved.
        /// </summary>
        public object Unload()
        {
            ISObject clone = this.project.Clone(this.scheduledEvent, false);
            clone.Name = this.Name;
            return clone;
        }
    }
}
