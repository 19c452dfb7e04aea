using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISScreenListControl.
    /// </summary>
    public class ScreenList : CustomControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenList(SessionInfo session, ISScreenObject screenObject) :
            base(session, screenObject)
        {
        }
    }
}
