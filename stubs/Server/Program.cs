// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): it lets the desktop client run. It listens on 127.0.0.1, keeps the project in a data
// folder, logs users on, applies tree requests, runs database requests on PostgreSQL, answers the
// licence as unlicensed, and takes panel events typed at its console (see PanelConsole).
using System;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Starts the server stand-in.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: Server.exe [--Port 8740] [--DataFolder data] [--ConnectionString "..."]
        /// [--UserPassword.name password]
        /// </summary>
        public static int Main(string[] args)
        {
            StandInServer server;
            try
            {
                server = new StandInServer(new Settings(args));
                server.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Server stand-in cannot start: " + e.Message);
                return 1;
            }

            new PanelConsole(server).Run();
            server.Stop();
            return 0;
        }
    }
}
