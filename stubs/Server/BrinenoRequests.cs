// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): takes the Brineno tag downloads, which need a receiver, and answers them as done.
using CaldaVan.ISMessaging;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// The Brineno requests: a DownloadCardMessage is logged and answered as done.
    /// </summary>
    public class BrinenoRequests
    {
        /// <summary>
        /// Registers the handlers with the server.
        /// </summary>
        public BrinenoRequests(StandInServer server)
        {
            server.Handle<DownloadCardMessage>((client, message) =>
            {
                StandInServer.Log(client, "download of card {0} through receiver {1}", message.TokenID, message.ReceiverDriverID);
                client.Send(new InformationalMessage { Text = "Tag download complete." });
            });
        }
    }
}
