// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): the drivers' service. It answers DriverQuery and, on the drivers' message port,
// sends each connected Messages window the messages of its driver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Stands in for the driver services: an enabled driver runs on the computer "localhost";
    /// what the server receives and does for a driver (its panels, points, readers and comm
    /// methods) becomes that driver's messages, kept (the last 100) and sent to the Messages
    /// windows connected to it on the message port.
    /// </summary>
    public class HardwareRequests
    {
        /// <summary>
        /// The drivers' message port, which MessagesForm connects to.
        /// </summary>
        public const int MessagePort = 9602;

        /// <summary>
        /// The name of the computer node that the driver services run on.
        /// </summary>
        public const string ServiceComputer = "localhost";

        /// <summary>
        /// The connected Messages windows, by driver ID; guarded by itself.
        /// </summary>
        private readonly List<KeyValuePair<uint, MessageStream>> monitors = new List<KeyValuePair<uint, MessageStream>>();

        /// <summary>
        /// The last messages of each driver, by driver ID; guarded by monitors.
        /// </summary>
        private readonly Dictionary<uint, List<string>> messages = new Dictionary<uint, List<string>>();

        private TcpListener listener;

        /// <summary>
        /// Registers the requests with the server.
        /// </summary>
        public HardwareRequests(StandInServer server)
        {
            this.Server = server;
            server.Handle<DriverQueryMessage>(this.DriverQuery);
        }

        /// <summary>
        /// The server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Turns a message that the server sends its clients into a message of the driver it
        /// concerns, if any.
        /// </summary>
        public void OnBroadcast(MessageBase message)
        {
            var notice = message as NodeNoticeMessage;
            var stateSet = message as StateSetMessage;
            var cardRead = message as CardReadMessage;
            lock (this.Server.SyncRoot)
            {
                if (notice != null)
                {
                    ISObject node = this.Server.Project.FindNodeByID(notice.NodeID) ?? notice.Node;
                    ISDriver driver = node as ISDriver ?? (node is ISRTU ? ((ISRTU)node).Driver : node == null ? null : node.Parent as ISDriver);
                    if (driver != null && notice.Notice != NodeNotice.Deleted)
                    {
                        this.Tell(driver.ID, string.Format("{0} {1}", notice.Notice, Describe(node)));
                    }
                }
                else if (stateSet != null || cardRead != null)
                {
                    ISIOPoint point = this.Server.Project.FindNode<ISIOPoint>(stateSet != null ? stateSet.PointId : cardRead.ReaderID);
                    ISDriver driver = point == null || point.RTUParent == null ? null : point.RTUParent.Driver;
                    if (driver != null)
                    {
                        this.Tell(driver.ID, stateSet != null
                            ? string.Format("Received: point \"{0}\" of \"{1}\" {2}", point.Name, point.RTUParent.Name, stateSet.State ? "high" : "low")
                            : string.Format("Received: card {0} read at reader \"{1}\" of \"{2}\" ({3})", cardRead.CardNumber, point.Name, point.RTUParent.Name, cardRead.ReadType));
                    }
                }
            }
        }

        /// <summary>
        /// A node as its messages name it, with the state that the board shows.
        /// </summary>
        private static string Describe(ISObject node)
        {
            var driver = node as ISDriver;
            var rtu = node as ISRTU;
            if (driver != null)
            {
                return string.Format("driver \"{0}\": {1}", driver.Name, driver.IsEnabled ? "enabled" : "disabled");
            }

            if (rtu != null)
            {
                return string.Format("panel \"{0}\": {1}{2}", rtu.Name, rtu.Online ? "online" : "offline", rtu.Virtual ? ", virtual" : string.Empty);
            }

            return string.Format("{0} \"{1}\"", node.GetType().Name.Substring(2), node.Name);
        }

        /// <summary>
        /// Answers whether a driver is online: it is when enabled, on the computer "localhost",
        /// whose message port then listens.
        /// </summary>
        private void DriverQuery(ClientConnection client, DriverQueryMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISDriver driver = this.Server.Project.FindNode<ISDriver>(request.DriverID);
                ISComputer computer = this.Server.Project.FindChild<ISComputer>(ServiceComputer, true);
                bool online = driver != null && driver.IsEnabled && computer != null && this.Listen();
                client.Send(new DriverQueryMessage { DriverID = request.DriverID, Online = online, ComputerID = online ? computer.ID : 0 });
                StandInServer.Log(client, "driver {0} {1}", request.DriverID, online ? "online on " + ServiceComputer : "not online");
            }
        }

        /// <summary>
        /// Starts listening on the message port (once); false when the port is taken.
        /// </summary>
        private bool Listen()
        {
            if (this.listener != null)
            {
                return true;
            }

            var listener = new TcpListener(IPAddress.Loopback, MessagePort);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.WriteLine("The drivers' message port {0} cannot be opened: {1}", MessagePort, e.Message);
                return false;
            }

            this.listener = listener;
            new Thread(this.AcceptMonitors) { IsBackground = true, Name = "Driver messages" }.Start();
            Console.WriteLine("Drivers' messages on 127.0.0.1:{0}", MessagePort);
            return true;
        }

        /// <summary>
        /// Accepts Messages windows; each names its driver in its ConnectMessage.
        /// </summary>
        private void AcceptMonitors()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = this.listener.AcceptSocket();
                }
                catch (SocketException)
                {
                    return;
                }

                MessageStream monitor = null;
                var stream = new PeekableSocketClientStream("Messages", socket, (sender, e) => this.Forget(monitor), null);
                monitor = new MessageStream("Messages", (sender, e) => this.OnMonitorMessage((MessageStream)sender), stream, null, null);
                monitor.ReadMessagesStopped += (sender, e) => this.Forget(monitor);
            }
        }

        /// <summary>
        /// Answers ConnectMessage ("[driver ID] host": the driver's messages so far follow) and
        /// DisconnectMessage.
        /// </summary>
        private void OnMonitorMessage(MessageStream monitor)
        {
            MessageBase message;
            while ((message = monitor.GetMessage()) != null)
            {
                var connect = message as ConnectMessage;
                Match id = connect == null ? null : Regex.Match(connect.ClientName ?? string.Empty, @"^\[(\d+)\]");
                if (message is DisconnectMessage)
                {
                    this.Forget(monitor);
                }
                else if (id != null && id.Success)
                {
                    uint driverID = uint.Parse(id.Groups[1].Value);
                    lock (this.Server.SyncRoot)
                    {
                        ISDriver driver = this.Server.Project.FindNode<ISDriver>(driverID);
                        lock (this.monitors)
                        {
                            this.monitors.Add(new KeyValuePair<uint, MessageStream>(driverID, monitor));
                        }

                        Console.WriteLine("Messages window \"{0}\" connected", connect.ClientName);
                        this.Tell(driverID, string.Format("Messages window connected to driver \"{0}\"", driver == null ? "?" : driver.Name), monitor);
                    }
                }
            }
        }

        /// <summary>
        /// Drops a Messages window (once).
        /// </summary>
        private void Forget(MessageStream monitor)
        {
            lock (this.monitors)
            {
                if (this.monitors.RemoveAll(pair => pair.Value == monitor) == 0)
                {
                    return;
                }
            }

            Console.WriteLine("Messages window disconnected");
            monitor.Dispose();
        }

        /// <summary>
        /// Keeps a message of a driver and sends it to the driver's Messages windows; a new
        /// window (first) gets the kept messages too.
        /// </summary>
        private void Tell(uint driverID, string text, MessageStream newMonitor = null)
        {
            lock (this.monitors)
            {
                List<string> kept;
                if (!this.messages.TryGetValue(driverID, out kept))
                {
                    this.messages[driverID] = kept = new List<string>();
                }

                kept.Add(string.Format("{0:HH:mm:ss} {1}", DateTime.Now, text));
                kept.RemoveRange(0, Math.Max(0, kept.Count - 100));
                if (newMonitor != null)
                {
                    newMonitor.SendMessage(new DriverOutputMessage(string.Join(Environment.NewLine, kept)));
                }

                foreach (KeyValuePair<uint, MessageStream> monitor in this.monitors.Where(pair => pair.Key == driverID && pair.Value != newMonitor))
                {
                    monitor.Value.SendMessage(new DriverOutputMessage(kept[kept.Count - 1]));
                }
            }
        }
    }
}
