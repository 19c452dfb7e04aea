using System;
using System.Collections;
using System.ComponentModel;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// One row of the ScheduledEvent table: an event type active from a start to an end time.
    /// </summary>
    public class ScheduledEvent : IChoiceSource
    {
        /// <summary>
        /// Creates an event with a new ID, from now for one hour.
        /// </summary>
        public ScheduledEvent()
        {
            this.ID = Guid.NewGuid();
            this.StartTime = DateTime.Now;
            this.EndTime = this.StartTime.AddHours(1);
        }

        /// <summary>
        /// Creates a new event of the project's first event type.
        /// </summary>
        public ScheduledEvent(ISProject project)
            : this()
        {
            this.Project = project;
            foreach (ISScheduledEvent eventType in this.GetChoices("Event"))
            {
                this.Event = eventType;
                break;
            }
        }

        /// <summary>
        /// The row's ID.
        /// </summary>
        [ReadOnly(true)]
        public Guid ID { get; set; }

        /// <summary>
        /// The event type.
        /// </summary>
        [Description("The type of event.")]
        [TypeConverter(typeof(NodeConverter))]
        public ISScheduledEvent Event { get; set; }

        /// <summary>
        /// When the event starts.
        /// </summary>
        [DisplayName("Start Time"), Description("When the event starts.")]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// When the event ends.
        /// </summary>
        [DisplayName("End Time"), Description("When the event ends.")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Whether the event is running (set by the server).
        /// </summary>
        [ReadOnly(true), Description("Whether the event is running now.")]
        public bool Active { get; set; }

        /// <summary>
        /// The project the event types come from.
        /// </summary>
        [Browsable(false)]
        public ISProject Project { get; set; }

        /// <summary>
        /// The event types of the project: the children of the scheduled-event groups.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            ArrayList choices = new ArrayList();
            if (this.Project != null && this.Project.Root_ScheduledEvents != null)
            {
                foreach (ISObject group in this.Project.Root_ScheduledEvents)
                {
                    foreach (ISObject eventType in group)
                    {
                        if (eventType is ISScheduledEvent)
                            choices.Add(eventType);
                    }
                }
            }

            return choices;
        }
    }
}
