using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// A stream over a TCP client socket that can look at the next byte without taking it, and
    /// reports a lost connection once.
    /// </summary>
    public class PeekableSocketClientStream : Stream
    {
        /// <summary>
        /// Marks that no byte is held back by Peek.
        /// </summary>
        private const int NoPeekedByte = -2;

        private int peekedByte = NoPeekedByte;

        private int connectionLossRaised;

        private volatile bool disposed;

        /// <summary>
        /// Creates an unconnected stream; call Connect.
        /// </summary>
        /// <param name="name">Name used in log lines.</param>
        /// <param name="connectionLoss">Called once when the connection is lost, or null.</param>
        /// <param name="outputDebug">Receives log lines, or null.</param>
        public PeekableSocketClientStream(string name, EventHandler<ErrorArgs> connectionLoss, EventHandler<LogMessageArgs> outputDebug)
        {
            this.Name = name;
            if (connectionLoss != null)
            {
                this.ConnectionLoss += connectionLoss;
            }

            if (outputDebug != null)
            {
                this.OutputDebug += outputDebug;
            }
        }

        /// <summary>
        /// Creates a stream over a socket that is already connected (for example one accepted by
        /// a listener). The stream owns the socket.
        /// </summary>
        public PeekableSocketClientStream(string name, Socket socket, EventHandler<ErrorArgs> connectionLoss, EventHandler<LogMessageArgs> outputDebug)
            : this(name, connectionLoss, outputDebug)
        {
            if (socket == null)
            {
                throw new ArgumentNullException("socket");
            }

            this.Socket = socket;
            this.NetworkStream = new NetworkStream(socket, true);
        }

        /// <summary>
        /// Raised once when a read finds the end of the stream or a read or write fails; raised
        /// on the thread that found it.
        /// </summary>
        public event EventHandler<ErrorArgs> ConnectionLoss;

        /// <summary>
        /// Receives log lines.
        /// </summary>
        public event EventHandler<LogMessageArgs> OutputDebug;

        /// <summary>
        /// The name used in log lines.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The connected socket, or null.
        /// </summary>
        public Socket Socket { get; private set; }

        /// <summary>
        /// The stream over the socket, or null before Connect.
        /// </summary>
        public NetworkStream NetworkStream { get; private set; }

        /// <summary>
        /// True while the socket is connected and no loss has been found.
        /// </summary>
        public bool Connected
        {
            get
            {
                Socket socket = this.Socket;
                return !this.disposed && socket != null && this.connectionLossRaised == 0 && socket.Connected;
            }
        }

        /// <summary>
        /// True while the stream can be read.
        /// </summary>
        public override bool CanRead
        {
            get { return !this.disposed && this.NetworkStream != null; }
        }

        /// <summary>
        /// False: a socket cannot seek.
        /// </summary>
        public override bool CanSeek
        {
            get { return false; }
        }

        /// <summary>
        /// True while the stream can be written.
        /// </summary>
        public override bool CanWrite
        {
            get { return !this.disposed && this.NetworkStream != null; }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Connects to the host within the timeout, trying each of its addresses of the given
        /// family. Returns true when connected.
        /// </summary>
        /// <param name="host">Host name or address.</param>
        /// <param name="port">TCP port (a negative value is read as an unsigned short).</param>
        /// <param name="noDelay">True to send small writes at once (no Nagle delay).</param>
        /// <param name="addressFamily">Address family of the socket.</param>
        /// <param name="socketType">Socket type.</param>
        /// <param name="protocolType">Protocol.</param>
        /// <param name="timeout">How long each connection attempt may take.</param>
        public bool Connect(string host, int port, bool noDelay, AddressFamily addressFamily, SocketType socketType,
            ProtocolType protocolType, TimeSpan timeout)
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.Name);
            }

            if (this.Socket != null)
            {
                return this.Connected;
            }

            if (port < 0 && port >= short.MinValue)
            {
                // A port above 32767 passed as a short arrives negative.
                port &= 0xFFFF;
            }

            IPAddress[] addresses;
            try
            {
                IPAddress address;
                addresses = IPAddress.TryParse(host, out address) ? new[] { address } : Dns.GetHostAddresses(host);
            }
            catch (SocketException e)
            {
                this.Log(string.Format("Cannot resolve {0}: {1}", host, e.Message));
                return false;
            }
            catch (ArgumentException e)
            {
                this.Log(string.Format("Cannot resolve {0}: {1}", host, e.Message));
                return false;
            }

            foreach (IPAddress address in addresses)
            {
                if (address.AddressFamily != addressFamily)
                {
                    continue;
                }

                var socket = new Socket(addressFamily, socketType, protocolType);
                try
                {
                    IAsyncResult result = socket.BeginConnect(address, port, null, null);
                    if (!result.AsyncWaitHandle.WaitOne(timeout))
                    {
                        this.Log(string.Format("Connection to {0}:{1} timed out", address, port));
                        socket.Close();
                        continue;
                    }

                    socket.EndConnect(result);
                    socket.NoDelay = noDelay;
                    this.Socket = socket;
                    this.NetworkStream = new NetworkStream(socket, true);
                    this.Log(string.Format("Connected to {0}:{1}", address, port));
                    return true;
                }
                catch (SocketException e)
                {
                    this.Log(string.Format("Connection to {0}:{1} failed: {2}", address, port, e.Message));
                    socket.Close();
                }
                catch (ObjectDisposedException)
                {
                    socket.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the next byte without taking it from the stream (waiting for it if needed), or
        /// -1 at the end of the stream.
        /// </summary>
        public int Peek()
        {
            if (this.peekedByte == NoPeekedByte)
            {
                var buffer = new byte[1];
                int read = this.ReadFromSocket(buffer, 0, 1);
                this.peekedByte = read == 0 ? -1 : buffer[0];
            }

            return this.peekedByte;
        }

        /// <summary>
        /// Reads up to count bytes; returns 0 at the end of the stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            if (this.peekedByte != NoPeekedByte)
            {
                int peeked = this.peekedByte;
                if (peeked == -1)
                {
                    return 0;
                }

                this.peekedByte = NoPeekedByte;
                buffer[offset] = (byte)peeked;
                return 1;
            }

            return this.ReadFromSocket(buffer, offset, count);
        }

        /// <summary>
        /// Writes the bytes to the socket.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            NetworkStream stream = this.GetStream();
            try
            {
                stream.Write(buffer, offset, count);
            }
            catch (IOException e)
            {
                this.OnConnectionLoss(e);
                throw;
            }
        }

        /// <summary>
        /// Nothing to flush: writes go straight to the socket.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Closes the socket.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                this.disposed = true;
                if (this.NetworkStream != null)
                {
                    this.NetworkStream.Dispose();
                }

                if (this.Socket != null)
                {
                    this.Socket.Close();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads from the socket, reporting the end of the stream or a failure as a lost
        /// connection.
        /// </summary>
        private int ReadFromSocket(byte[] buffer, int offset, int count)
        {
            NetworkStream stream = this.GetStream();
            int read;
            try
            {
                read = stream.Read(buffer, offset, count);
            }
            catch (IOException e)
            {
                this.OnConnectionLoss(e);
                throw;
            }

            if (read == 0)
            {
                this.OnConnectionLoss(new EndOfStreamException("The connection was closed by the remote host."));
            }

            return read;
        }

        /// <summary>
        /// Returns the network stream, or throws when there is none.
        /// </summary>
        private NetworkStream GetStream()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.Name);
            }

            NetworkStream stream = this.NetworkStream;
            if (stream == null)
            {
                throw new InvalidOperationException("The stream is not connected.");
            }

            return stream;
        }

        /// <summary>
        /// Raises ConnectionLoss the first time a loss is found, unless the stream was disposed.
        /// </summary>
        private void OnConnectionLoss(Exception e)
        {
            if (this.disposed || Interlocked.Exchange(ref this.connectionLossRaised, 1) != 0)
            {
                return;
            }

            this.Log("Connection lost: " + e.Message);
            EventHandler<ErrorArgs> handler = this.ConnectionLoss;
            if (handler != null)
            {
                handler(this, new ErrorArgs("Connection lost: " + this.Name, e));
            }
        }

        /// <summary>
        /// Sends a log line to OutputDebug.
        /// </summary>
        private void Log(string text)
        {
            EventHandler<LogMessageArgs> handler = this.OutputDebug;
            if (handler != null)
            {
                handler(this, new LogMessageArgs(this.Name + ": " + text));
            }
        }
    }
}
