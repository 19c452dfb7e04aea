using System;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A view of the main window: created hidden by DesktopClientForm, initialised at logon
    /// and shown or hidden by ViewChange.
    /// </summary>
    public interface IClientView
    {
        /// <summary>
        /// Shows or hides the view
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Called after logon with the new session
        /// </summary>
        void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler);

        /// <summary>
        /// Called when the user logs off or exits
        /// </summary>
        void OnLogoff();

        /// <summary>
        /// Returns false while the view holds changes that leaving it would lose
        /// </summary>
        bool ViewChangeAllowed();

        /// <summary>
        /// Called after the view is hidden
        /// </summary>
        void OnLeaveView();

        /// <summary>
        /// Called after the view is shown
        /// </summary>
        void OnEnterView();
    }
}
