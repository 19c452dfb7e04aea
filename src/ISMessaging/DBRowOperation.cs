namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// What a DBRowMessage does to its row.
    /// </summary>
    public enum DBRowOperation
    {
        /// <summary>Insert the row</summary>
        Add,

        /// <summary>Update the row found by its key columns</summary>
        Update,

        /// <summary>Delete the row found by its key columns</summary>
        Delete,
    }
}
