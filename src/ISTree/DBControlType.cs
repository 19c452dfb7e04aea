namespace CaldaVan.ISTree
{
    /// <summary>
    /// The kind of input control a database field control shows.
    /// </summary>
    public enum DBControlType : byte
    {
        /// <summary>A text box.</summary>
        TextBox = 0,

        /// <summary>A combo box of choices.</summary>
        ComboBox = 1,
    }
}
