using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A popup screen or popup queue is to be shown
    /// </summary>
    public class PopupArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a popup and its position
        /// </summary>
        public PopupArgs(uint objectID, bool show, bool dialog, double left, double top)
        {
            this.ObjectID = objectID;
            this.Show = show;
            this.Dialog = dialog;
            this.Left = left;
            this.Top = top;
        }

        /// <summary>
        /// ID of the popup screen or popup queue
        /// </summary>
        public uint ObjectID { get; set; }

        /// <summary>
        /// True to show the popup, false to close it
        /// </summary>
        public bool Show { get; set; }

        /// <summary>
        /// Whether the popup has a dialog frame
        /// </summary>
        public bool Dialog { get; set; }

        /// <summary>
        /// Screen position of the popup's left edge
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Screen position of the popup's top edge
        /// </summary>
        public double Top { get; set; }
    }
}
