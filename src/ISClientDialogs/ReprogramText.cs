namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// A text label that a reprogram would change.
    /// </summary>
    public class ReprogramText
    {
        /// <summary>
        /// Creates the entry for a label.
        /// </summary>
        public ReprogramText(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// The label text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Shows the label text.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
