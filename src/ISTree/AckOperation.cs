namespace CaldaVan.ISTree
{
    /// <summary>
    /// What the acknowledge button of the alarm dialog does. The order matters: every value
    /// after <see cref="AckComment"/> also clears the alarm.
    /// </summary>
    public enum AckOperation
    {
        /// <summary>Acknowledges; the dialog stays open.</summary>
        Ack,

        /// <summary>Acknowledges with the comment and closes the dialog.</summary>
        AckComment,

        /// <summary>Acknowledges and clears with the comment, and closes the dialog.</summary>
        AckCommentClear,
    }
}
