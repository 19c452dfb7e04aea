using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Asks for the unassigned tag that a tag holder moves to.
    /// </summary>
    public class BrinenoTagReassignForm : Form
    {
        /// <summary>
        /// The tag number typed by the user.
        /// </summary>
        internal TextBox tagNumber;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BrinenoTagReassignForm(List<ulong> unassignedTags)
        {
            throw new NotImplementedException();
        }
    }
}
