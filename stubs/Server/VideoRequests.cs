// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): takes the video view's error reports.
using CaldaVan.ISMessaging;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// The video requests: an ExceptionMessage (a client's video error) is logged.
    /// </summary>
    public class VideoRequests
    {
        /// <summary>
        /// Registers the handlers with the server.
        /// </summary>
        public VideoRequests(StandInServer server)
        {
            server.Handle<ExceptionMessage>((client, message) =>
            {
                StandInServer.Log(client, "exception from {0} ({1}, {2}): {3}", message.ComputerName, message.Application, message.Source, message.Text);
                if (!string.IsNullOrEmpty(message.StackTrace))
                {
                    StandInServer.Log(client, "stack trace: {0}", message.StackTrace);
                }
            });
        }
    }
}
