using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// Layout of the incident manager (the alarm queue and its acknowledge dialog).
    /// </summary>
    [Serializable]
    public class ISIMLayout : ISObject
    {
        /// <summary>
        /// Creates a layout with the usual button texts and no preset comments.
        /// </summary>
        public ISIMLayout()
        {
            this.ResponseComments = new List<string>();
            this.AckButtonText = "Acknowledge";
            this.ClearButtonText = "Clear";
        }

        /// <summary>
        /// Preset comments the operator can pick in the alarm dialog.
        /// </summary>
        public List<string> ResponseComments { get; set; }

        /// <summary>
        /// Text of the acknowledge button.
        /// </summary>
        public string AckButtonText { get; set; }

        /// <summary>
        /// Text of the clear button.
        /// </summary>
        public string ClearButtonText { get; set; }

        /// <summary>
        /// What the acknowledge button does.
        /// </summary>
        public AckOperation AckOperation { get; set; }

        /// <summary>
        /// What the clear button does.
        /// </summary>
        public ClearOperation ClearOperation { get; set; }
    }
}
