using System;
using System.Drawing;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// Asks the host for the icon of a properties form.
    /// </summary>
    public class LoadIconArgs : EventArgs
    {
        /// <summary>
        /// Creates the request for the icon of the edited object.
        /// </summary>
        public LoadIconArgs(object editObject, string requestedKey)
        {
            this.EditObject = editObject;
            this.RequestedKey = requestedKey;
        }

        /// <summary>
        /// The object the form edits.
        /// </summary>
        public object EditObject { get; private set; }

        /// <summary>
        /// The image key asked for (the node's ImageKey, or the edited type's name).
        /// </summary>
        public string RequestedKey { get; private set; }

        /// <summary>
        /// The icon the host found, or null.
        /// </summary>
        public Image Result { get; set; }
    }
}
