using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A workstation running the client; its name is the computer's host name.
    /// </summary>
    [Serializable]
    public class ISComputer : ISObject
    {
        /// <summary>
        /// What the program does when the connection to the server is lost.
        /// </summary>
        public ShutdownActions ShutdownAction { get; set; }

        /// <summary>
        /// ID of the reader used at this computer to enrol new cards; 0 = none.
        /// </summary>
        public uint CardAddReaderID { get; set; }

        /// <summary>
        /// The reader used at this computer to enrol new cards, or null.
        /// </summary>
        public ISReader CardAddReader
        {
            get { return this.ResolveNode<ISReader>(this.CardAddReaderID); }
            set { this.CardAddReaderID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// ID of the sound played while an alarm that needs acknowledging is in the queue.
        /// </summary>
        public uint AckRequiredAlarmInQueueID { get; set; }

        /// <summary>
        /// The sound played while an alarm that needs acknowledging is in the queue, or null.
        /// </summary>
        public ISSound AckRequiredAlarmInQueue
        {
            get { return this.ResolveNode<ISSound>(this.AckRequiredAlarmInQueueID); }
            set { this.AckRequiredAlarmInQueueID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// ID of the sound played when an alarm of higher priority enters the queue.
        /// </summary>
        public uint HigherPriorityAlarmInQueueID { get; set; }

        /// <summary>
        /// The sound played when an alarm of higher priority enters the queue, or null.
        /// </summary>
        public ISSound HigherPriorityAlarmInQueue
        {
            get { return this.ResolveNode<ISSound>(this.HigherPriorityAlarmInQueueID); }
            set { this.HigherPriorityAlarmInQueueID = value != null ? value.ID : 0; }
        }
    }
}
