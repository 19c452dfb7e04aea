namespace CaldaVan.UIFramework
{
    /// <summary>
    /// The kind of editor control bound to a property.
    /// </summary>
    public enum UIControlType
    {
        /// <summary>A text box that takes a project node dragged from the tree.</summary>
        DropBox
    }
}
