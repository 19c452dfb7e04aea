namespace CaldaVan.ISTree
{
    /// <summary>
    /// What an action item does when its trigger fires.
    /// </summary>
    public enum ActionType
    {
        /// <summary>No action (an empty row).</summary>
        ATNone = 0,

        /// <summary>Select the alarm of the target point in the alarm queue and open it.</summary>
        ATAlarmQueueSelect,

        /// <summary>Select the first alarm in the queue and open it.</summary>
        ATAlarmQueueSelectFirst,

        /// <summary>Select the alarm of the target point in the alarm queue.</summary>
        ATAlarmQueuePoint,

        /// <summary>Acknowledge the alarm of the target point.</summary>
        ATAlarmQueueAck,

        /// <summary>Clear the alarm of the target point.</summary>
        ATAlarmQueueClear,

        /// <summary>Move the alarm queue selection up.</summary>
        ATAlarmQueueUp,

        /// <summary>Move the alarm queue selection down.</summary>
        ATAlarmQueueDown,

        /// <summary>Acknowledge every alarm in the queue.</summary>
        ATAlarmQueueAckAll,

        /// <summary>Clear every alarm in the queue.</summary>
        ATAlarmQueueClearAll,
    }
}
