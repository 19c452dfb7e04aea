using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A command for a database grid on a screen (row navigation, editing, filtering).
    /// </summary>
    [Serializable]
    public class DBGridMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty grid command.
        /// </summary>
        public DBGridMessage()
            : base(eMessageType.mtDBGrid)
        {
        }

        /// <summary>
        /// Creates a command for the given grid.
        /// </summary>
        public DBGridMessage(uint gridID, CommandType command, uint targetID)
            : this()
        {
            this.GridID = gridID;
            this.Command = command;
            this.TargetID = targetID;
        }

        /// <summary>
        /// The grid commands.
        /// </summary>
        public enum CommandType
        {
            /// <summary>Select the first row.</summary>
            FirstRow,

            /// <summary>Select the previous row.</summary>
            PrevRow,

            /// <summary>Select the next row.</summary>
            NextRow,

            /// <summary>Select the last row.</summary>
            LastRow,

            /// <summary>Add a row.</summary>
            Add,

            /// <summary>Edit the selected row.</summary>
            Edit,

            /// <summary>Delete the selected row.</summary>
            Delete,

            /// <summary>Cancel the edit.</summary>
            Cancel,

            /// <summary>Save the edit.</summary>
            Save,

            /// <summary>Search.</summary>
            Search,

            /// <summary>Modify the selected rows together.</summary>
            BulkModify,

            /// <summary>Drop the pending filter conditions.</summary>
            RemoveFilterActions,

            /// <summary>Choose the field (TargetID) to filter on.</summary>
            BeginFilter,

            /// <summary>Field equals the value node.</summary>
            FilterEqual,

            /// <summary>Field differs from the value node.</summary>
            FilterNotEqual,

            /// <summary>Field is greater than the value node.</summary>
            FilterGreaterThan,

            /// <summary>Field is less than the value node.</summary>
            FilterLessThan,

            /// <summary>Field is greater than or equal to the value node.</summary>
            FilterGreaterThanEqual,

            /// <summary>Field is less than or equal to the value node.</summary>
            FilterLessThanEqual,

            /// <summary>Field is not null.</summary>
            FilterNotNull,

            /// <summary>Field is null.</summary>
            FilterNull,

            /// <summary>Sort by the field (TargetID).</summary>
            OrderBy,

            /// <summary>Apply the gathered filter conditions.</summary>
            Filter,
        }

        /// <summary>
        /// The ID of the grid control the command is for.
        /// </summary>
        public uint GridID { get; set; }

        /// <summary>
        /// The command.
        /// </summary>
        public CommandType Command { get; set; }

        /// <summary>
        /// The node the command refers to (field or value), or 0.
        /// </summary>
        public uint TargetID { get; set; }
    }
}
