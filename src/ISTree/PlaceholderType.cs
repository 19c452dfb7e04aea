namespace CaldaVan.ISTree
{
    /// <summary>
    /// What a placeholder (folder) node holds.
    /// </summary>
    public enum PlaceholderType : byte
    {
        /// <summary>A group of ordinary nodes; adding a node to it adds one of its child type.</summary>
        Group = 0,

        /// <summary>A folder of files; adding to it creates a named sub-folder.</summary>
        Directory = 1,
    }
}
