using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One problem found by a node's Validate().
    /// </summary>
    [Serializable]
    public class ValidationError
    {
        /// <summary>
        /// Creates an error with its message.
        /// </summary>
        public ValidationError(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// The message shown to the user.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The message.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
