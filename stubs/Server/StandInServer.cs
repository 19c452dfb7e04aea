// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): accepts the clients, logs them on and applies their tree requests to the project.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// The server: listens on 127.0.0.1, keeps the clients and the project, and answers the
    /// requests. Tree requests and notices run under one lock, so every client sees them in the
    /// same order.
    /// </summary>
    public class StandInServer
    {
        /// <summary>
        /// Guards the project and the client list.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// The connected clients.
        /// </summary>
        private readonly List<ClientConnection> clients = new List<ClientConnection>();

        private TcpListener listener;

        private int clientCount;

        /// <summary>
        /// The handlers of the message types registered with Handle.
        /// </summary>
        private readonly Dictionary<Type, Action<ClientConnection, MessageBase>> handlers =
            new Dictionary<Type, Action<ClientConnection, MessageBase>>();

        /// <summary>
        /// Creates the server with its settings and loads (or creates) the project.
        /// </summary>
        public StandInServer(Settings settings)
        {
            this.Settings = settings;
            this.Store = new ProjectStore(settings.DataFolder, settings.ConnectionString);
            this.Project = this.Store.Load();
            this.Database = new DatabaseRequests(this, settings.ConnectionString);
            // Each feature's requests are registered by its class here, through Handle.
            this.Design = new DesignRequests(this);
            new FileRequests(this);
            new VideoRequests(this);
            new BrinenoRequests(this);
            this.Live = new LiveRequests(this);
            new AccessRequests(this);
            this.Hardware = new HardwareRequests(this);
        }

        /// <summary>
        /// Handles the requests of a message type that the dispatch below does not name.
        /// </summary>
        public void Handle<T>(Action<ClientConnection, T> handler) where T : MessageBase
        {
            this.handlers[typeof(T)] = (client, message) => handler(client, (T)message);
        }

        /// <summary>
        /// The settings.
        /// </summary>
        public Settings Settings { get; private set; }

        /// <summary>
        /// Where the project is saved.
        /// </summary>
        public ProjectStore Store { get; private set; }

        /// <summary>
        /// The project.
        /// </summary>
        public ISProject Project { get; private set; }

        /// <summary>
        /// The lock that guards the project and the client list.
        /// </summary>
        public object SyncRoot
        {
            get { return this.sync; }
        }

        /// <summary>
        /// Runs the database requests.
        /// </summary>
        public DatabaseRequests Database { get; private set; }

        /// <summary>
        /// Runs the design tree's requests; offers the types behind Add Node.
        /// </summary>
        public DesignRequests Design { get; private set; }

        /// <summary>
        /// Keeps the alarms and the states of points and screen objects; runs screen actions.
        /// </summary>
        public LiveRequests Live { get; private set; }

        /// <summary>
        /// Answers DriverQuery and sends the drivers' messages to their Messages windows.
        /// </summary>
        public HardwareRequests Hardware { get; private set; }

        /// <summary>
        /// Starts listening; clients are accepted on a background thread.
        /// </summary>
        public void Start()
        {
            this.listener = new TcpListener(IPAddress.Loopback, this.Settings.Port);
            this.listener.Start();
            var thread = new Thread(this.AcceptClients);
            thread.IsBackground = true;
            thread.Name = "Accept";
            thread.Start();
            Console.WriteLine("Listening on 127.0.0.1:{0}, project in {1}", this.Settings.Port, this.Store.FileName);
        }

        /// <summary>
        /// Stops listening and drops the clients.
        /// </summary>
        public void Stop()
        {
            this.listener.Stop();
            lock (this.sync)
            {
                foreach (ClientConnection client in this.clients.ToArray())
                {
                    this.Forget(client, "server stopping");
                }
            }
        }

        /// <summary>
        /// Writes a console line about a client.
        /// </summary>
        public static void Log(ClientConnection client, string format, params object[] args)
        {
            Console.WriteLine("{0:HH:mm:ss} {1}: {2}", DateTime.Now, client, string.Format(format, args));
        }

        /// <summary>
        /// Sends a message to every logged-on client.
        /// </summary>
        public void Broadcast(MessageBase message)
        {
            this.Broadcast(message, null);
        }

        /// <summary>
        /// Sends a message to every logged-on client but one (null: to all).
        /// </summary>
        public void Broadcast(MessageBase message, ClientConnection except)
        {
            lock (this.sync)
            {
                this.Hardware?.OnBroadcast(message);
                foreach (ClientConnection client in this.clients.ToArray())
                {
                    if (client.LoggedOn && client != except)
                    {
                        client.Send(message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs an action on the project under the lock and saves the project afterwards.
        /// </summary>
        public void ChangeProject(Action action)
        {
            lock (this.sync)
            {
                action();
                this.Store.Save(this.Project);
            }
        }

        /// <summary>
        /// Finds a node of type T by ID or by name (case-insensitive, anywhere in the project), or
        /// null.
        /// </summary>
        public T FindNode<T>(string nameOrID) where T : ISObject
        {
            lock (this.sync)
            {
                uint id;
                T node = uint.TryParse(nameOrID, out id) ? this.Project.FindNode<T>(id) : null;
                return node ?? this.Project.FindChild<T>(nameOrID, true);
            }
        }

        /// <summary>
        /// Accepts clients until the listener stops.
        /// </summary>
        private void AcceptClients()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = this.listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }

                var client = new ClientConnection(Interlocked.Increment(ref this.clientCount), socket.RemoteEndPoint.ToString());
                socket.NoDelay = true;
                var stream = new PeekableSocketClientStream(client.Name, socket, (sender, e) => this.Forget(client, "connection lost"), null);
                lock (this.sync)
                {
                    this.clients.Add(client);
                    client.Messages = new MessageStream(client.Name, (sender, e) => this.OnMessageReceived(client, (MessageStream)sender), stream, null, null);
                    client.Messages.ReadMessagesStopped += (sender, e) => this.Forget(client, "connection lost");
                }

                Log(client, "connected");
            }
        }

        /// <summary>
        /// Drops a client (once).
        /// </summary>
        private void Forget(ClientConnection client, string why)
        {
            lock (this.sync)
            {
                if (!this.clients.Remove(client))
                {
                    return;
                }
            }

            Log(client, "gone ({0})", why);
            client.DropTransaction();
            client.Messages.Dispose();
        }

        /// <summary>
        /// Takes the client's received messages (on its reading thread) and answers them.
        /// </summary>
        private void OnMessageReceived(ClientConnection client, MessageStream messages)
        {
            // The stream is the sender: its first message can arrive before client.Messages is set.
            MessageBase message;
            while ((message = messages.GetMessage()) != null)
            {
                try
                {
                    this.Handle(client, message);
                }
                catch (Exception e)
                {
                    Log(client, "{0} failed: {1}", message.GetType().Name, e);
                }
            }
        }

        /// <summary>
        /// Answers one request.
        /// </summary>
        private void Handle(ClientConnection client, MessageBase message)
        {
            if (message is ConnectMessage)
            {
                var connect = (ConnectMessage)message;
                Log(client, "connect as \"{0}\" (type {1}, version {2})", connect.ClientName, connect.ClientType, connect.Version);
                return;
            }

            if (message is LogonMessage)
            {
                this.Logon(client, (LogonMessage)message);
                return;
            }

            if (message is DisconnectMessage)
            {
                this.Forget(client, "disconnect");
                return;
            }

            if (!client.LoggedOn)
            {
                Log(client, "{0} ignored: not logged on", message.GetType().Name);
                return;
            }

            Log(client, "{0}", message.GetType().Name);
            if (message is ChangeNodeMessage)
            {
                this.ChangeNode(client, (ChangeNodeMessage)message);
            }
            else if (message is AddNodeMessage)
            {
                this.AddNode(client, (AddNodeMessage)message);
            }
            else if (message is DeleteNodeMessage)
            {
                this.DeleteNode(client, (DeleteNodeMessage)message);
            }
            else if (message is MoveNodeMessage)
            {
                this.MoveNode(client, (MoveNodeMessage)message);
            }
            else if (message is DBLoadRequestMessage)
            {
                this.Database.Load(client, (DBLoadRequestMessage)message);
            }
            else if (message is DBSQLQueryMessage)
            {
                this.Database.Query(client, (DBSQLQueryMessage)message);
            }
            else if (message is DBRowMessage)
            {
                this.Database.Row(client, (DBRowMessage)message);
            }
            else if (message is DBTransactionMessage)
            {
                this.Database.Transaction(client, (DBTransactionMessage)message);
            }
            else if (message is GetVersionInfoMessage)
            {
                client.Send(VersionInfo());
            }
            else if (message is LicenseUpdateMessage)
            {
                // Stands in for the licence server, which always refuses.
                client.Send(new InformationalMessage { Text = "The licence update was refused." });
            }
            else if (this.handlers.ContainsKey(message.GetType()))
            {
                this.handlers[message.GetType()](client, message);
            }
            else
            {
                Log(client, "{0} not handled by the stand-in", message.GetType().Name);
            }
        }

        /// <summary>
        /// Checks the user name and password; on success answers with the session and the whole
        /// project, creating the computer's node at its first logon.
        /// </summary>
        private void Logon(ClientConnection client, LogonMessage logon)
        {
            lock (this.sync)
            {
                ISUser user = string.IsNullOrEmpty(logon.UserName) ? null : this.Project.FindChild<ISUser>(logon.UserName, true);
                string password = user == null ? null : this.Settings.GetPassword(user.Name);
                if (user == null || password == null || password != (logon.Password ?? string.Empty))
                {
                    Log(client, "logon of \"{0}\" at \"{1}\" refused", logon.UserName, logon.ComputerName);
                    client.Send(new LogonReplyMessage { Success = false, Error = "Invalid user name or password." });
                    return;
                }

                string computerName = string.IsNullOrEmpty(logon.ComputerName) ? "Computer" : logon.ComputerName;
                ISComputer computer = this.Project.FindChild<ISComputer>(computerName, true);
                if (computer == null)
                {
                    computer = new ISComputer { Name = computerName, ShutdownAction = ShutdownActions.LogoffWorkstation };
                    ISObject folder = this.Project.FindChild<ISPlaceholder>("Computers", false) ?? (ISObject)this.Project;
                    ISComputer added = computer;
                    this.ChangeProject(() =>
                    {
                        added.ID = ProjectStore.NextID(this.Project);
                        folder.AddChild(added);
                    });
                    this.Broadcast(
                        new NodeNoticeMessage
                        {
                            Notice = NodeNotice.Added,
                            Node = computer,
                            NodeID = computer.ID,
                            ParentID = folder.ID,
                            Index = folder.Children.IndexOf(computer),
                        },
                        client);
                    Log(client, "computer \"{0}\" added as node {1}", computer.Name, computer.ID);
                }

                client.SessionID = Guid.NewGuid();
                client.User = user;
                client.Send(new LogonReplyMessage
                {
                    Success = true,
                    SessionID = client.SessionID,
                    Project = this.Project,
                    UserID = user.ID,
                    ComputerID = computer.ID,
                    LicenseInfo = new LicenseInfoMessage { LicenseValid = false },
                    Alarms = this.Live.GetAlarms(),
                    HighNodes = this.Live.Points.HighNodes,
                });
                client.LoggedOn = true;
                Log(client, "logon of \"{0}\" at \"{1}\", session {2}", user.Name, computer.Name, client.SessionID);
            }
        }

        /// <summary>
        /// Applies a changed node to the project and tells every client.
        /// </summary>
        private void ChangeNode(ClientConnection client, ChangeNodeMessage request)
        {
            lock (this.sync)
            {
                if (request.Node == null)
                {
                    // Save all: every change is saved as it is made, so the project is saved again.
                    this.ChangeProject(() => { });
                    return;
                }

                ISObject node = this.Project.FindNodeByID(request.Node.ID);
                if (node == null || node.GetType() != request.Node.GetType())
                {
                    Log(client, "change refused: no node {0} of that type", request.Node == null ? 0 : request.Node.ID);
                    return;
                }

                this.ChangeProject(() =>
                {
                    if (node is ISProject)
                    {
                        // The project node's root references stay this project's own.
                        node.Name = request.Node.Name;
                    }
                    else
                    {
                        node.Update(request.Node);
                    }
                });
                this.Broadcast(new NodeNoticeMessage
                {
                    Notice = NodeNotice.Changed,
                    Node = node,
                    NodeID = node.ID,
                    ParentID = node.Parent == null ? 0 : node.Parent.ID,
                    SessionID = client.SessionID,
                });
            }
        }

        /// <summary>
        /// Adds copies of the template (with new IDs, names unique among the siblings) and tells
        /// every client. Without a template, a new node of the folder's child type is added.
        /// </summary>
        private void AddNode(ClientConnection client, AddNodeMessage request)
        {
            lock (this.sync)
            {
                ISObject parent = this.Project.FindNodeByID(request.ParentID);
                if (this.Design.OfferChoices(client, request, parent))
                {
                    return;
                }

                ISObject template = request.Template ?? DesignRequests.NewChild(parent);
                if (template == null)
                {
                    ISPlaceholder folder = parent as ISPlaceholder;
                    if (folder != null && folder.ChildType != null && !folder.ChildType.IsAbstract)
                    {
                        template = (ISObject)Activator.CreateInstance(folder.ChildType);
                        template.Name = "New " + (folder.ChildType == typeof(ISPlaceholder) ? "Group" : folder.ChildType.Name.Substring(2));
                        if (parent == this.Project.Root_ScheduledEvents)
                        {
                            // A new event-type group holds event types.
                            ((ISPlaceholder)template).ChildType = typeof(ISScheduledEvent);
                        }
                    }
                }

                if (parent == null || template == null)
                {
                    Log(client, "add refused: no parent {0} or nothing to add", request.ParentID);
                    return;
                }

                for (int i = 0; i < Math.Max(1, request.Quantity); i++)
                {
                    ISObject copy = null;
                    this.ChangeProject(() =>
                    {
                        copy = this.Project.Clone(template, true);
                        copy.Name = UniqueName(parent, string.IsNullOrEmpty(template.Name) ? "New " + template.GetType().Name : template.Name);
                        parent.AddChild(copy);
                    });
                    this.Broadcast(new NodeNoticeMessage
                    {
                        Notice = NodeNotice.Added,
                        Node = copy,
                        NodeID = copy.ID,
                        ParentID = parent.ID,
                        Index = parent.Children.IndexOf(copy),
                        SessionID = client.SessionID,
                    });
                    Log(client, "added {0} \"{1}\" as node {2} under {3}", copy.GetType().Name, copy.Name, copy.ID, parent.ID);
                }
            }
        }

        /// <summary>
        /// Deletes a node (not the project nor a root folder) and tells every client.
        /// </summary>
        private void DeleteNode(ClientConnection client, DeleteNodeMessage request)
        {
            lock (this.sync)
            {
                ISObject node = this.Project.FindNodeByID(request.NodeID);
                if (node == null || !node.CanDelete)
                {
                    Log(client, "delete of node {0} refused", request.NodeID);
                    return;
                }

                ISObject parent = node.Parent;
                this.Broadcast(new NodeNoticeMessage { Notice = NodeNotice.Deleting, NodeID = node.ID, ParentID = parent.ID, SessionID = client.SessionID });
                this.ChangeProject(() => parent.RemoveChild(node));
                this.Broadcast(new NodeNoticeMessage { Notice = NodeNotice.Deleted, NodeID = node.ID, ParentID = parent.ID, SessionID = client.SessionID });
            }
        }

        /// <summary>
        /// Moves a node under a new parent and tells every client.
        /// </summary>
        private void MoveNode(ClientConnection client, MoveNodeMessage request)
        {
            lock (this.sync)
            {
                ISObject node = this.Project.FindNodeByID(request.NodeID);
                ISObject parent = this.Project.FindNodeByID(request.NewParentID);
                if (node == null || parent == null || !node.CanDelete || !parent.CanDrop(node))
                {
                    Log(client, "move of node {0} under {1} refused", request.NodeID, request.NewParentID);
                    return;
                }

                uint oldParentID = node.Parent.ID;
                this.ChangeProject(() => parent.AddChild(node));
                this.Broadcast(new NodeNoticeMessage
                {
                    Notice = NodeNotice.Moved,
                    Node = node,
                    NodeID = node.ID,
                    ParentID = parent.ID,
                    Index = parent.Children.IndexOf(node),
                    OldParentID = oldParentID,
                    SessionID = client.SessionID,
                });
            }
        }

        /// <summary>
        /// The name itself when no sibling has it, else the name followed by the first free
        /// number.
        /// </summary>
        private static string UniqueName(ISObject parent, string name)
        {
            string unique = name;
            for (int n = 2; parent.GetChild<ISObject>(unique) != null; n++)
            {
                unique = name + " " + n;
            }

            return unique;
        }

        /// <summary>
        /// The name, version and date of each assembly in the server's folder.
        /// </summary>
        private static VersionInfoMessage VersionInfo()
        {
            var reply = new VersionInfoMessage();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            var files = new List<string>(Directory.GetFiles(folder, "*.exe"));
            files.AddRange(Directory.GetFiles(folder, "*.dll"));
            files.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                try
                {
                    reply.VersionInfoList.Add(new VersionInfoMessage.VersionInfo
                    {
                        Filename = AssemblyName.GetAssemblyName(file).FullName,
                        Version = FileVersionInfo.GetVersionInfo(file).FileVersion ?? AssemblyName.GetAssemblyName(file).Version.ToString(),
                        Date = File.GetLastWriteTime(file),
                    });
                }
                catch (BadImageFormatException)
                {
                    // Not an assembly.
                }
            }

            return reply;
        }
    }
}
