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

        /// <summary>Show the target screen in the live view.</summary>
        ATScreenChange,

        /// <summary>Open the target popup screen or popup queue (at the state's PopUpX, PopUpY).</summary>
        ATPopup,

        /// <summary>
        /// A record command for the target database grid control: Value is the command's name
        /// (DBGridMessage.CommandType, e.g. "NextRow"), followed, for the commands that name a
        /// node (BeginFilter, the Filter* comparisons, OrderBy), by a space and the node's ID or
        /// name (a field of the grid's table is found first).
        /// </summary>
        ATDBGrid,
    }
}
