using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A text shown while the mouse rests on a screen object.
    /// </summary>
    [Serializable]
    public class ISHoverText : ISObject
    {
        /// <summary>
        /// Creates an empty hover text.
        /// </summary>
        public ISHoverText()
        {
            this.Text = string.Empty;
        }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text { get; set; }
    }
}
