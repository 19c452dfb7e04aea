namespace CaldaVan.ClientManager
{
    /// <summary>
    /// How a screen change came about
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// An ordinary change to another screen
        /// </summary>
        Normal,
    }
}
