using System;
using System.Windows.Forms;
using CaldaVan.ClientManager;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Offline update of the server's licence, opened from the About box.
    /// </summary>
    public class OfflineUpdateForm : Form
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OfflineUpdateForm(SessionInfo session)
        {
            throw new NotImplementedException();
        }
    }
}
