using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// Runs the server stand-in (stubs/Server) on a free port with a new data folder for a test
    /// class; PostgreSQL must be running as db/start leaves it.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            this.DataFolder = Path.Combine(Path.GetTempPath(), "caldavan-test-" + Guid.NewGuid().ToString("N"));
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
            string server = Path.Combine(root, "stubs", "Server", "bin", "Release", "net48", "Server.exe");
            var start = new ProcessStartInfo("mono", "\"" + server + "\" --Port " + this.Port + " --DataFolder \"" + this.DataFolder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            this.Process = Process.Start(start);
            this.Process.OutputDataReceived += (sender, e) =>
            {
                Console.WriteLine("server: " + e.Data);
                lock (this.Output)
                {
                    this.Output.Add(e.Data);
                }
            };
            this.Process.BeginOutputReadLine();
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", this.Port))
                    {
                        break;
                    }
                }
                catch (SocketException)
                {
                    if (attempt > 100 || this.Process.HasExited)
                    {
                        throw new InvalidOperationException("The server stand-in did not start.");
                    }

                    Thread.Sleep(200);
                }
            }
        }

        public int Port { get; }

        /// <summary>
        /// The lines that the stand-in has written so far (lock it to read)
        /// </summary>
        public List<string> Output { get; } = new List<string>();

        public string DataFolder { get; }

        public Process Process { get; }

        /// <summary>
        /// Settings of a client of this server
        /// </summary>
        public ClientSettings Settings()
        {
            return new ClientSettings { Host = "127.0.0.1", Port = this.Port };
        }

        /// <summary>
        /// Logs the README's user on through a new client manager
        /// </summary>
        public SessionInfo Logon()
        {
            var manager = new ISClientManager("127.0.0.1", this.Port);
            manager.Connect();
            return manager.Logon("operator", "caldavan");
        }

        /// <summary>
        /// Types a panel event at the stand-in's console
        /// </summary>
        public void Type(string line)
        {
            this.Process.StandardInput.WriteLine(line);
        }

        public void Dispose()
        {
            if (!this.Process.HasExited)
            {
                this.Process.Kill();
                this.Process.WaitForExit(5000);
            }

            Directory.Delete(this.DataFolder, true);
        }
    }
}
