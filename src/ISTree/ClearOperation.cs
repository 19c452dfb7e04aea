namespace CaldaVan.ISTree
{
    /// <summary>
    /// What the clear button of the alarm dialog does.
    /// </summary>
    public enum ClearOperation
    {
        /// <summary>Nothing.</summary>
        Ignore,

        /// <summary>Clears; the dialog stays open.</summary>
        Clear,

        /// <summary>Clears with the comment and closes the dialog.</summary>
        ClearComment,
    }
}
