namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// What a NodeNoticeMessage tells.
    /// </summary>
    public enum NodeNotice
    {
        /// <summary>A node was added</summary>
        Added,

        /// <summary>A node changed</summary>
        Changed,

        /// <summary>A node is about to be deleted</summary>
        Deleting,

        /// <summary>A node was deleted</summary>
        Deleted,

        /// <summary>A node moved to another parent</summary>
        Moved,
    }
}
