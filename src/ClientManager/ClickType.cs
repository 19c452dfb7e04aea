namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The kind of mouse action on a live screen object that is reported to the server
    /// </summary>
    public enum ClickType
    {
        /// <summary>
        /// The mouse button went down on the object
        /// </summary>
        Normal,

        /// <summary>
        /// The mouse button was released over the object
        /// </summary>
        Release,

        /// <summary>
        /// The mouse moved onto the object
        /// </summary>
        MouseMove,

        /// <summary>
        /// The mouse moved off the object
        /// </summary>
        MouseMoveAway,
    }
}
