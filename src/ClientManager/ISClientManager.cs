using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The connection of this client to the server
    /// </summary>
    public class ISClientManager : IDisposable
    {
        /// <summary>
        /// How long Logon waits for the server's answer
        /// </summary>
        private static readonly TimeSpan LogonTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Set when the logon reply arrives
        /// </summary>
        private readonly ManualResetEvent logonReplied = new ManualResetEvent(false);

        /// <summary>
        /// The server's answer to the last logon
        /// </summary>
        private LogonReplyMessage logonReply;

        /// <summary>
        /// Creates an unconnected client manager for a server
        /// </summary>
        public ISClientManager(string host, int port)
        {
            this.Host = host;
            this.Port = port;
        }

        /// <summary>
        /// Raised once when the connection to the server is lost (not after Disconnect)
        /// </summary>
        public event EventHandler<ErrorArgs> ConnectionLoss;

        /// <summary>
        /// Raised with each line that OutputDebug logs
        /// </summary>
        public event EventHandler<LogMessageArgs> DebugOutput;

        /// <summary>
        /// The server's host name or address
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// The server's TCP port
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// True while connected to the server
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// The session of the logged-on user, once Logon succeeded
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// The socket stream to the server
        /// </summary>
        private PeekableSocketClientStream SocketStream { get; set; }

        /// <summary>
        /// The messages to and from the server
        /// </summary>
        private MessageStream MessageStream { get; set; }

        /// <summary>
        /// Connects to the server; throws when it cannot be reached
        /// </summary>
        public void Connect()
        {
            var socketStream = new PeekableSocketClientStream("Server", this.OnConnectionLoss, null);
            if (!socketStream.Connect(this.Host, this.Port, true, AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp, TimeSpan.FromSeconds(10)))
            {
                socketStream.Dispose();
                throw new IOException("Could not connect to the server at " + this.Host + ":" + this.Port + ".");
            }

            this.SocketStream = socketStream;
            this.Connected = true;
            this.MessageStream = new MessageStream("Server", this.OnMessageReceived, socketStream, null, null);
            this.MessageStream.ReadMessagesStopped += this.OnReadMessagesStopped;
            this.SendMessage(new ConnectMessage(Environment.MachineName, (byte)eClientType.ctDesktopClient, ProductInfo.Current.Version));
        }

        /// <summary>
        /// Logs a user on at this computer and returns the loaded session; throws with the
        /// server's reason when the logon is refused
        /// </summary>
        public SessionInfo Logon(string userName, string password)
        {
            this.logonReplied.Reset();
            this.logonReply = null;
            this.SendMessage(new LogonMessage { UserName = userName, Password = password, ComputerName = Environment.MachineName });
            if (!this.logonReplied.WaitOne(LogonTimeout) || this.logonReply == null)
            {
                throw new TimeoutException("The server did not answer the logon.");
            }

            if (!this.logonReply.Success)
            {
                throw new UnauthorizedAccessException(this.logonReply.Error);
            }

            return this.Session;
        }

        /// <summary>
        /// Sends a message to the server; false when it could not be sent
        /// </summary>
        public bool SendMessage(MessageBase message)
        {
            return this.MessageStream != null && this.MessageStream.SendMessage(message);
        }

        /// <summary>
        /// Closes the connection without raising ConnectionLoss
        /// </summary>
        public void Disconnect()
        {
            if (!this.Connected)
            {
                return;
            }

            this.Connected = false;
            this.SendMessage(new DisconnectMessage());
            this.MessageStream.Dispose();
            this.SocketStream.Dispose();
        }

        /// <summary>
        /// Writes a debug line to Trace and to DebugOutput
        /// </summary>
        public void OutputDebug(string caption, string text)
        {
            Trace.WriteLine(caption + text);
            this.DebugOutput?.Invoke(this, new LogMessageArgs(caption + text));
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        public void Dispose()
        {
            if (this.Connected)
                this.Disconnect();
        }

        /// <summary>
        /// Takes the messages read; the logon reply creates the session, which then applies
        /// every later message in the order read
        /// </summary>
        private void OnMessageReceived(object sender, EventArgs e)
        {
            MessageBase message;
            while ((message = this.MessageStream.GetMessage()) != null)
            {
                var reply = message as LogonReplyMessage;
                if (reply != null)
                {
                    if (reply.Success)
                    {
                        this.Session = new SessionInfo(this, reply);
                    }

                    this.logonReply = reply;
                    this.logonReplied.Set();
                }
                else if (this.Session != null)
                {
                    try
                    {
                        this.Session.OnMessage(message);
                    }
                    catch (Exception ex)
                    {
                        // A handler's failure must not stop the reading thread.
                        this.OutputDebug("Message " + message.GetType().Name + ": ", ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The reader stopped: the server is gone
        /// </summary>
        private void OnReadMessagesStopped(object sender, EventArgs e)
        {
            this.OnConnectionLoss(sender, new ErrorArgs("The connection to the server was lost.", null));
        }

        /// <summary>
        /// Raises ConnectionLoss once, unless the connection was closed on purpose
        /// </summary>
        private void OnConnectionLoss(object sender, ErrorArgs e)
        {
            if (!this.Connected)
            {
                return;
            }

            this.Connected = false;
            this.logonReplied.Set();
            this.ConnectionLoss?.Invoke(this, e);
        }
    }
}
