using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A driver: the server part that talks to a family of panels. Its children are its comm
    /// methods (<see cref="ISCommMethod"/>); its panels live in the system layout and point at
    /// it (<see cref="ISRTU.Driver"/>).
    /// </summary>
    [Serializable]
    public class ISDriver : ISObject
    {
        /// <summary>
        /// True when the driver runs.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// True when the driver is running and connected.
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// True when the driver cannot run without a comm method.
        /// </summary>
        public bool CommMethodRequired { get; set; }

        /// <summary>
        /// The communication libraries a comm method of this driver may use; null when the
        /// driver has no comm methods.
        /// </summary>
        public List<string> CommDLLs { get; set; }

        /// <summary>
        /// True when the driver reports messages that the message monitor can show.
        /// </summary>
        public bool HasMessages { get; set; }

        /// <summary>
        /// Comm methods can be added when the driver has libraries for them.
        /// </summary>
        public override bool CanAdd
        {
            get { return this.CommDLLs != null && this.CommDLLs.Count > 0; }
        }

        /// <summary>
        /// Whether the engine's messages are reported.
        /// </summary>
        public bool EngineMsgsEnabled { get; set; }

        /// <summary>
        /// Whether the driver's own messages are reported.
        /// </summary>
        public bool DriverMsgsEnabled { get; set; }

        /// <summary>
        /// Whether translation messages are reported.
        /// </summary>
        public bool TranslationMsgsEnabled { get; set; }

        /// <summary>
        /// Whether communication messages are reported.
        /// </summary>
        public bool CommMsgsEnabled { get; set; }

        /// <summary>
        /// Whether the messages go to the debug output.
        /// </summary>
        public bool MsgsToOutputDebugEnabled { get; set; }

        /// <summary>
        /// Whether the messages are written to <see cref="OutputFilename"/>.
        /// </summary>
        public bool MsgsToFileEnabled { get; set; }

        /// <summary>
        /// Whether the message file is deleted when the driver starts.
        /// </summary>
        public bool DeleteAtStartup { get; set; }

        /// <summary>
        /// File the messages are written to.
        /// </summary>
        public string OutputFilename { get; set; }

        /// <summary>
        /// The RTUs of the project that this driver drives, in tree order.
        /// </summary>
        public List<ISRTU> RTUList
        {
            get
            {
                List<ISRTU> list = new List<ISRTU>();
                ISProject project = this.Project;
                if (project != null)
                {
                    this.CollectRTUs(project, list);
                }

                return list;
            }
        }

        /// <summary>
        /// Adds the RTUs under start whose driver is this one.
        /// </summary>
        private void CollectRTUs(ISObject start, List<ISRTU> list)
        {
            foreach (ISObject child in start)
            {
                ISRTU rtu = child as ISRTU;
                if (rtu != null)
                {
                    if (rtu.DriverID == this.ID)
                    {
                        list.Add(rtu);
                    }
                }
                else if (!(child is ISDriver))
                {
                    this.CollectRTUs(child, list);
                }
            }
        }
    }
}
