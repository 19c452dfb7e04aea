using CaldaVan.ClientManager;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A top-level tab of the access management view.
    /// </summary>
    public interface IAccessManagementPage
    {
        /// <summary>
        /// Called at every logon with the new session.
        /// </summary>
        void Init(ISDesignView designView, SessionInfo session);

        /// <summary>
        /// Called when the user logs off or exits.
        /// </summary>
        void OnLogoff();

        /// <summary>
        /// Called when a node was added to the project.
        /// </summary>
        void OnNodeAdded(uint objectID);

        /// <summary>
        /// Called when a node changed, and on a refresh.
        /// </summary>
        void OnNodeChanged(object sender, RefreshArgs args);

        /// <summary>
        /// Called when a node is about to be deleted.
        /// </summary>
        void OnNodeDeleting(uint objectID);

        /// <summary>
        /// Called when a node was deleted.
        /// </summary>
        void OnNodeDeleted(uint objectID);
    }
}
