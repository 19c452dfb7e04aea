// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): serves the content of the project's files (reports, documents) and tells the clients
// to show or print a report.
using System;
using System.Collections.Generic;
using System.IO;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Answers FileRequestMessage with the content kept at ProjectStore.ContentPath, and runs the
    /// console command "report".
    /// </summary>
    public class FileRequests
    {
        /// <summary>
        /// Registers the file request with the server.
        /// </summary>
        public FileRequests(StandInServer server)
        {
            server.Handle<FileRequestMessage>((client, request) => client.Send(FileData(server, request.NodeID)));
        }

        /// <summary>
        /// The content of a file node; without content when the server keeps none.
        /// </summary>
        public static FileDataMessage FileData(StandInServer server, uint nodeID)
        {
            string path = server.Store.ContentPath(nodeID);
            return new FileDataMessage { NodeID = nodeID, Content = File.Exists(path) ? File.ReadAllBytes(path) : null };
        }

        /// <summary>
        /// report &lt;report&gt; [print]: every client shows the report in a pop-up window, or
        /// prints it. The report's file goes first, so that a client has it when the notice
        /// arrives.
        /// </summary>
        public static void Report(StandInServer server, List<string> args)
        {
            bool print = args.Count > 1 && string.Equals(args[args.Count - 1], "print", StringComparison.OrdinalIgnoreCase);
            string name = string.Join(" ", args.GetRange(0, print ? args.Count - 1 : args.Count));
            ISReport report = name.Length == 0 ? null : server.FindNode<ISReport>(name) ?? server.FindNode<ISReport>(name + ".rdl");
            if (report == null)
            {
                Console.WriteLine("No report \"{0}\".", name);
                return;
            }

            server.Broadcast(FileData(server, report.ID));
            server.Broadcast(new ReportMessage { ReportID = report.ID, Print = print });
            Console.WriteLine("Report {0} \"{1}\" {2}", report.ID, report.Name, print ? "printed" : "shown");
        }
    }
}
