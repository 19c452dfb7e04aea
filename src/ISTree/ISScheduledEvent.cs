using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A scheduled event: at its times it arms or disarms alarm zones and switches outputs.
    /// </summary>
    [Serializable]
    public class ISScheduledEvent : ISObject
    {
        /// <summary>
        /// Creates an event with no zones or outputs.
        /// </summary>
        public ISScheduledEvent()
        {
            this.AlarmZoneAndOutputIDs = new List<uint>();
        }

        /// <summary>
        /// IDs of the alarm zones and output points the event acts on.
        /// </summary>
        public List<uint> AlarmZoneAndOutputIDs { get; set; }

        /// <summary>
        /// The alarm zones and output points the event acts on (those found in the project).
        /// </summary>
        public IEnumerable<ISObject> AlarmZoneAndOutputList
        {
            get
            {
                List<ISObject> list = new List<ISObject>();
                if (this.AlarmZoneAndOutputIDs != null)
                {
                    foreach (uint id in this.AlarmZoneAndOutputIDs)
                    {
                        ISObject node = this.ResolveNode<ISObject>(id);
                        if (node != null)
                        {
                            list.Add(node);
                        }
                    }
                }

                return list;
            }
        }
    }
}
