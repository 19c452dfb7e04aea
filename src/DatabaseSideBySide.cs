using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISDBSideBySideControl.
    /// </summary>
    public class DatabaseSideBySide : CustomControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DatabaseSideBySide(SessionInfo session, ISScreenObject screenObject) :
            base(session, screenObject)
        {
        }
    }
}
