using System;
using System.Diagnostics;
using CaldaVan.CommonUtil;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The connection of this client to the server
    /// </summary>
    public class ISClientManager : IDisposable
    {
        /// <summary>
        /// Creates a manager for the server at host and port; Connect opens the connection
        /// </summary>
        public ISClientManager(string host, int port)
        {
            this.Host = host;
            this.Port = port;
        }

        /// <summary>
        /// Raised when the connection to the server is lost
        /// </summary>
        public event EventHandler<ErrorArgs> ConnectionLoss;

        /// <summary>
        /// Host name or address of the server
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// TCP port of the server
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Whether the connection to the server is open
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// Opens the connection to the server; throws when it cannot be opened
        /// </summary>
        public void Connect()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs the user on and returns the session once the project is loaded; throws when the
        /// server refuses the logon
        /// </summary>
        public SessionInfo Logon(string userName, string password)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes the connection to the server
        /// </summary>
        public void Disconnect()
        {
            this.Connected = false;
        }

        /// <summary>
        /// Writes a debug line
        /// </summary>
        public void OutputDebug(string caption, string text)
        {
            Trace.WriteLine(caption + text);
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        public void Dispose()
        {
            if (this.Connected)
                this.Disconnect();
        }
    }
}
