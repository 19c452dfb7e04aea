using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using CaldaVan.ISMessaging;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// Sends and receives messages over a stream. Each message is written as a 4-byte
    /// little-endian length followed by the message in BinaryFormatter form. A background thread
    /// reads the messages into a queue and raises MessageReceived for each one.
    /// </summary>
    public class MessageStream : IDisposable
    {
        /// <summary>
        /// The largest message accepted, in bytes.
        /// </summary>
        public const int MaxMessageLength = 256 * 1024 * 1024;

        private readonly ConcurrentQueue<MessageBase> queue = new ConcurrentQueue<MessageBase>();

        private readonly object writeLock = new object();

        private readonly Thread readThread;

        private volatile bool disposed;

        /// <summary>
        /// Creates the message stream and starts reading.
        /// </summary>
        /// <param name="name">Name of the stream, used for the thread and log lines.</param>
        /// <param name="messageReceived">Called for each message read, or null.</param>
        /// <param name="stream">The stream to read and write (for example a
        /// PeekableSocketClientStream); disposing this object closes it.</param>
        /// <param name="outputDebug">Receives log lines, or null.</param>
        /// <param name="owner">When given, the events are raised on its thread through
        /// BeginInvoke; otherwise on the reading thread.</param>
        public MessageStream(string name, EventHandler<EventArgs> messageReceived, Stream stream,
            EventHandler<LogMessageArgs> outputDebug, ISynchronizeInvoke owner)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            this.Name = name;
            this.Stream = stream;
            this.Owner = owner;
            if (messageReceived != null)
            {
                this.MessageReceived += messageReceived;
            }

            if (outputDebug != null)
            {
                this.OutputDebug += outputDebug;
            }

            this.readThread = new Thread(this.ReadMessages);
            this.readThread.IsBackground = true;
            this.readThread.Name = name + " reader";
            this.readThread.Start();
        }

        /// <summary>
        /// Raised after each message is queued; take it with GetMessage.
        /// </summary>
        public event EventHandler<EventArgs> MessageReceived;

        /// <summary>
        /// Raised when a message cannot be read. An error reading a frame (the stream ended or
        /// failed, or a length out of range) stops reading; a message that cannot be deserialized is
        /// skipped.
        /// </summary>
        public event EventHandler<ErrorArgs> ReadMessageError;

        /// <summary>
        /// Raised when the reading thread stops, unless this object was disposed.
        /// </summary>
        public event EventHandler<EventArgs> ReadMessagesStopped;

        /// <summary>
        /// Receives log lines.
        /// </summary>
        public event EventHandler<LogMessageArgs> OutputDebug;

        /// <summary>
        /// The name of the stream.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The underlying stream.
        /// </summary>
        public Stream Stream { get; private set; }

        /// <summary>
        /// The object whose thread raises the events, or null.
        /// </summary>
        public ISynchronizeInvoke Owner { get; private set; }

        /// <summary>
        /// Takes the next received message from the queue, or returns null when it is empty.
        /// </summary>
        public MessageBase GetMessage()
        {
            MessageBase message;
            return this.queue.TryDequeue(out message) ? message : null;
        }

        /// <summary>
        /// Writes a message. Returns false when the stream is closed or the write fails.
        /// </summary>
        public bool SendMessage(MessageBase message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            byte[] frame;
            using (var buffer = new MemoryStream())
            {
                buffer.Write(new byte[4], 0, 4);
                CreateFormatter().Serialize(buffer, message);
                frame = buffer.ToArray();
            }

            int length = frame.Length - 4;
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
            frame[2] = (byte)(length >> 16);
            frame[3] = (byte)(length >> 24);

            lock (this.writeLock)
            {
                if (this.disposed)
                {
                    return false;
                }

                try
                {
                    this.Stream.Write(frame, 0, frame.Length);
                    this.Stream.Flush();
                    return true;
                }
                catch (IOException e)
                {
                    this.Log("Send failed: " + e.Message);
                    return false;
                }
                catch (ObjectDisposedException e)
                {
                    this.Log("Send failed: " + e.Message);
                    return false;
                }
                catch (InvalidOperationException e)
                {
                    this.Log("Send failed: " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Stops reading and closes the stream. No events are raised afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.Stream.Dispose();
        }

        /// <summary>
        /// Creates the formatter for messages; assembly versions need not match.
        /// </summary>
        private static BinaryFormatter CreateFormatter()
        {
            var formatter = new BinaryFormatter();
            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
            return formatter;
        }

        /// <summary>
        /// The reading thread: reads messages until the stream ends, fails or is disposed.
        /// </summary>
        private void ReadMessages()
        {
            try
            {
                while (!this.disposed)
                {
                    byte[] payload = this.ReadFrame();
                    MessageBase message;
                    try
                    {
                        using (var buffer = new MemoryStream(payload))
                        {
                            object value = CreateFormatter().Deserialize(buffer);
                            message = value as MessageBase;
                            if (message == null)
                            {
                                throw new InvalidDataException("Received an object that is not a message: " +
                                    (value == null ? "null" : value.GetType().FullName));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // One bad message is skipped; the length prefix keeps the stream in step.
                        if (this.disposed)
                        {
                            break;
                        }

                        this.Log("Cannot read message: " + e.Message);
                        this.Post(() => this.RaiseReadMessageError(e));
                        continue;
                    }

                    this.queue.Enqueue(message);
                    this.Post(this.RaiseMessageReceived);
                }
            }
            catch (Exception e)
            {
                if (!this.disposed)
                {
                    this.Log("Reading stopped: " + e.Message);
                    this.Post(() => this.RaiseReadMessageError(e));
                }
            }
            finally
            {
                if (!this.disposed)
                {
                    this.Post(this.RaiseReadMessagesStopped);
                }
            }
        }

        /// <summary>
        /// Reads one length-prefixed message body.
        /// </summary>
        private byte[] ReadFrame()
        {
            var header = new byte[4];
            this.ReadExactly(header, header.Length);
            int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
            if (length < 0 || length > MaxMessageLength)
            {
                throw new InvalidDataException(string.Format("Invalid message length {0}.", length));
            }

            var payload = new byte[length];
            this.ReadExactly(payload, length);
            return payload;
        }

        /// <summary>
        /// Fills the buffer from the stream, or throws EndOfStreamException when it ends first.
        /// </summary>
        private void ReadExactly(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = this.Stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("The message stream was closed.");
                }

                offset += read;
            }
        }

        /// <summary>
        /// Runs the action on the owner's thread when there is an owner, otherwise here.
        /// </summary>
        private void Post(Action action)
        {
            ISynchronizeInvoke owner = this.Owner;
            if (owner != null && owner.InvokeRequired)
            {
                try
                {
                    owner.BeginInvoke(action, null);
                }
                catch (InvalidOperationException)
                {
                    // The owner has no window (any more); there is nobody to tell.
                }

                return;
            }

            action();
        }

        /// <summary>
        /// Raises MessageReceived unless disposed.
        /// </summary>
        private void RaiseMessageReceived()
        {
            EventHandler<EventArgs> handler = this.MessageReceived;
            if (!this.disposed && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises ReadMessageError unless disposed.
        /// </summary>
        private void RaiseReadMessageError(Exception e)
        {
            EventHandler<ErrorArgs> handler = this.ReadMessageError;
            if (!this.disposed && handler != null)
            {
                handler(this, new ErrorArgs(e));
            }
        }

        /// <summary>
        /// Raises ReadMessagesStopped unless disposed.
        /// </summary>
        private void RaiseReadMessagesStopped()
        {
            EventHandler<EventArgs> handler = this.ReadMessagesStopped;
            if (!this.disposed && handler != null)
            {
                handler(this, EventArgs.Empty);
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
