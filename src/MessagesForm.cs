/*
 * Shows one driver's output messages, streamed over TCP from the computer that currently hosts it,
 * and lets the user choose which message kinds the driver service emits and where it writes them.
 * When the form is shown it asks the session which computer runs the driver, and the reply handler
 * opens a socket to that computer on port 9602, wraps it in a MessageStream and sends a connect
 * message. Received output reaches the capped text box through BeginInvoke. Connect and Disconnect
 * lock the Driver object, so the UI side and the reader side never rebuild and tear down the
 * streams at once. A five-second timer asks again while no stream exists, and closing sets a flag
 * that stops all further output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net;
using System.Net.Sockets;
using System.IO;

using CaldaVan.CommonUtil;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public partial class MessagesForm : Form
    {
        private SessionInfo Session { get; set; }
        private ISDriver Driver { get; set; }
        private ISComputer Computer { get; set; }
        /// <summary>
        /// Null whenever there is no open socket; Connect treats a non-null value as already
        /// connected and skips the attempt.
        /// </summary>
        private PeekableSocketClientStream SocketStream { get; set; }
        /// <summary>
        /// Null means no active connection; OnTick and the MessageReceived loop test this to decide
        /// whether to query again or keep reading.
        /// </summary>
        private MessageStream MessageStream { get; set; }
        private bool ClosingForm { get; set; }
        /// <summary>
        /// Horizontal room beside the output box, measured once so OnResize can keep it constant.
        /// </summary>
        private int OutputWidthDelta { get; set; }
        /// <summary>
        /// True only while the constructor loads the checkboxes, so their change handlers do not
        /// save anything.
        /// </summary>
        private bool Initializing { get; set; }

        public MessagesForm(SessionInfo session, ISDriver driver)
        {
            InitializeComponent();

            ClosingForm = false;

            Driver = driver;
            Session = session;
            Text = Driver.Name + " Messages";

            // Initialize driver service fields
            Initializing = true;
            // Setting Checked raises CheckedChanged, which calls UpdateDriverService; the
            // Initializing flag keeps these calls from saving values that were just read from the
            // driver.
            engineCheckBox.Checked = Driver.EngineMsgsEnabled;
            driverCheckBox.Checked = Driver.DriverMsgsEnabled;
            translationCheckBox.Checked = Driver.TranslationMsgsEnabled;
            commCheckBox.Checked = Driver.CommMsgsEnabled;
            outputDebugCheckBox.Checked = Driver.MsgsToOutputDebugEnabled;
            fileCheckBox.Checked = Driver.MsgsToFileEnabled;
            filenameTextBox.Text = Driver.OutputFilename;
            deleteAtStartupCheckBox.Checked = Driver.DeleteAtStartup;
            Initializing = false;

            // With the designer sizes, 784 minus 588 gives 196.
            OutputWidthDelta = flowLayoutPanel.Size.Width - outputTextBox.Size.Width;
        }

        /// <summary>
        /// The handler is attached before the query is sent, so the reply cannot arrive unhandled.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            // Request the current driver service instance
            Session.DriverQueryResponse += new EventHandler<MessageArgs>(OnDriverQueryResponse);
            OutputText(string.Format("Requesting current DriverService instance for [{0}] {1}...", Driver.ID, Driver.Name));
            Session.DriverQuery(Driver.ID);
        }

        private void OnDriverQueryResponse(object sender, MessageArgs e)
        {
            DriverQueryMessage message = e.Message as DriverQueryMessage;
            // A reply that reports the driver offline, or that concerns a different driver ID,
            // goes to the else branch.
            if (message.Online && message.DriverID == Driver.ID)
            {
                // Make sure we still have a connection
                Computer = Session.Project.FindNode<ISComputer>(message.ComputerID);
                // Null when the reported computer ID is not found in the session's project tree.
                if (Computer != null)
                {
                    OutputText(string.Format("Current DriverService instance for [{0}] {1} is [{2}] {3}.",
                        Driver.ID, Driver.Name, Computer.ID, Computer.Name));

                    Connect();
                }
                else
                {
                    OutputText(string.Format("Invalid computer ID: [{0}]", message.ComputerID));
                }
            }
            else
            {
                OutputText(string.Format("[{0}] {1} is not online.", Driver.ID, Driver.Name));
            }
        }

        public void Connect()
        {
            // The lock is shared with Disconnect, so a teardown from the reader side cannot
            // overlap a connection attempt.
            lock (Driver)
            {
                if (Driver.IsEnabled)
                {
                    // if we're already connected, then don't attempt another connection
                    if (SocketStream == null)
                    {
                        string host = Computer.Name;
                        // The port is fixed; only the host comes from the query reply.
                        short port = 9602;
                        OutputText(String.Format("Attempting connection to {0} on port {1}...", host, port));
                        SocketStream = new PeekableSocketClientStream(Driver.Name + " Messages", null, null);
                        // IPv4 TCP with a three-second connect timeout.
                        if (SocketStream.Connect(host, port, true, AddressFamily.InterNetwork, SocketType.Stream,
                            ProtocolType.Tcp, new TimeSpan(0, 0, 3)))
                        {
                            // start the message handler
                            MessageStream = new CaldaVan.CommonUtil.MessageStream(Driver.Name + " Messages",
                                MessageReceived, SocketStream, null, this);
                            // These events are subscribed here and removed in Disconnect, so a
                            // read failure or a stopped reader leads to a teardown.
                            MessageStream.ReadMessageError += new EventHandler<ErrorArgs>(OnReadMessageError);
                            MessageStream.ReadMessagesStopped += new EventHandler<EventArgs>(OnReadMessagesStopped);

                            // send a connect message
                            MessageStream.SendMessage(new ConnectMessage(String.Format("[{0}] {1}", Driver.ID, Dns.GetHostName()),
                                (byte)eClientType.ctMessages, ProductInfo.Current.Version));

                            OutputText("Connection successful");
                        }
                        else
                        {
                            OutputText("Connection failed");
                            if (SocketStream != null)
                            {
                                // Disposing and clearing the failed stream lets the next query
                                // reply, for example one prompted by the timer, pass the null
                                // check and try again.
                                SocketStream.Dispose();
                                SocketStream = null;
                            }
                        }
                    }
                }
                else
                {
                    OutputText("Driver is disabled.");
                }
            }
        }

        public void Disconnect()
        {
            OutputText("Disconnect");

            // The reader thread and the UI thread can both disconnect; the lock that Connect
            // takes keeps them from using the streams while the other disposes them.
            lock (Driver)
            {
                Computer = null;
                // A disconnect message is sent only over a socket that is still connected;
                // otherwise the streams are simply disposed.
                if (SocketStream != null && SocketStream.Connected)
                {
                    MessageStream.SendMessage(new DisconnectMessage());
                }

                if (MessageStream != null)
                {
                    // Handlers are removed before disposal so the stream raises no more callbacks
                    // into this form. A new delegate instance still removes the handler, because
                    // delegates compare equal when their target and method match.
                    MessageStream.MessageReceived -= new EventHandler<EventArgs>(MessageReceived);
                    MessageStream.ReadMessageError -= new EventHandler<ErrorArgs>(OnReadMessageError);
                    MessageStream.ReadMessagesStopped -= new EventHandler<EventArgs>(OnReadMessagesStopped);
                    MessageStream.Dispose();
                    MessageStream = null;
                }
                if (SocketStream != null)
                {
                    SocketStream.Dispose();
                    SocketStream = null;
                }
            }
        }

        /// <summary>
        /// Each option handler below copies its control's value into the driver and saves it
        /// through UpdateDriverService.
        /// </summary>
        private void OnEngineChanged(object sender, EventArgs e)
        {
            Driver.EngineMsgsEnabled = engineCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnDriverChanged(object sender, EventArgs e)
        {
            Driver.DriverMsgsEnabled = driverCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnTranslationChanged(object sender, EventArgs e)
        {
            Driver.TranslationMsgsEnabled = translationCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnCommChanged(object sender, EventArgs e)
        {
            Driver.CommMsgsEnabled = commCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnOutputDebugChanged(object sender, EventArgs e)
        {
            Driver.MsgsToOutputDebugEnabled = outputDebugCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnFileChanged(object sender, EventArgs e)
        {
            Driver.MsgsToFileEnabled = fileCheckBox.Checked;
            UpdateDriverService();
        }

        private void OnDeleteAtStartupChanged(object sender, EventArgs e)
        {
            Driver.DeleteAtStartup = deleteAtStartupCheckBox.Checked;
            UpdateDriverService();
        }

        /// <summary>
        /// This runs on Leave, so the filename is saved each time focus leaves the box, even when
        /// the text is unchanged.
        /// </summary>
        private void OnFilenameChanged(object sender, EventArgs e)
        {
            Driver.OutputFilename = filenameTextBox.Text;
            UpdateDriverService();
        }

        private void OnClear(object sender, EventArgs e)
        {
            outputTextBox.Text = "";
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Set before Disconnect so that its messages, and any late reader callbacks, no longer
            // post text to a closing form. Later driver query replies no longer reach it either.
            ClosingForm = true;
            Session.DriverQueryResponse -= new EventHandler<MessageArgs>(OnDriverQueryResponse);
            Disconnect();
        }

        /// <summary>
        /// Saving is skipped while the constructor loads the controls.
        /// </summary>
        private void UpdateDriverService()
        {
            if (!Initializing)
            {
                Session.SaveChanges(Driver);
            }
        }

        /// <summary>
        /// Drains every queued message in one call and gathers all driver output lines, so each
        /// batch makes a single OutputText post. Other message types are read and dropped.
        /// </summary>
        private void MessageReceived(object sender, EventArgs args)
        {
            string output = String.Empty;
            try
            {
                // Checked on every pass because Disconnect, possibly run from another handler,
                // sets it to null.
                while (MessageStream != null)
                {
                    MessageBase msg = MessageStream.GetMessage();
                    // A null message means the queue is empty for now.
                    if (msg == null) break;

                    switch (msg.Type)
                    {
                        case (short)eMessageType.mtDriverOutput:
                            DriverOutputMessage driverOutputMessage = msg as DriverOutputMessage;
                            output += driverOutputMessage.Output + Environment.NewLine;
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // On failure, the exception text joins the output already gathered and the
                // connection is torn down; the gathered lines are still shown.
                output += e.ToString();
                Disconnect();
            }

            if (output != String.Empty) OutputText(output);
        }

        void OnConnectionLoss(object sender, ErrorArgs args)
        {
            OutputText(String.Format("Connection Loss: {0}", args.Exception));
            Disconnect();
        }

        /// <summary>
        /// After the reader stops, MessageStream is null, so the timer's next tick queries again
        /// and a reply reconnects.
        /// </summary>
        private void OnReadMessagesStopped(object sender, EventArgs args)
        {
            OutputText("Connection Loss (MessageStream.ReadMessages): Thread has stopped reading messages.");
            Disconnect();
        }

        private void OnReadMessageError(object sender, ErrorArgs args)
        {
            OutputText(String.Format("Error reading message: {0}", args.Exception));
            // Only end of stream counts as a lost connection; other read errors are logged and the
            // connection is kept.
            if (args.Exception is EndOfStreamException)
            {
                OutputText("Connection Loss: Read message stream closed.");
                Disconnect();
            }
        }

        public void OutputText(string output)
        {
            if (!ClosingForm)
            {
                string s = output;
                // Adds a line break unless the text already ends with one. For example,
                // "Connection failed" gains a NewLine, while a MessageReceived batch, which ends
                // with NewLine, is left as is.
                if (output.Substring(output.Length - Environment.NewLine.Length) != Environment.NewLine)
                {
                    s += Environment.NewLine;
                }
                // BeginInvoke queues the append on the UI thread and returns without waiting.
                outputTextBox.BeginInvoke(new OutputTextDelegate(AddOutputText), s);
            }
        }

        /// <summary>
        /// Delegate is required because this may be called from the MessageReceived thread.
        /// </summary>
        public delegate void OutputTextDelegate(string output);

        /// <summary>
        /// Should only be called by the main thread.
        /// </summary>
        private void AddOutputText(string output)
        {
            lock (outputTextBox)
            {
                int totalLength = outputTextBox.Text.Length + output.Length;

                // The box holds at most 32768 characters.
                if (totalLength <= 32768)
                {
                    outputTextBox.AppendText(output);
                }
                else
                {
                    // Example: with 32000 characters held and 1000 arriving, the total is 33000,
                    // so the search starts at index 768. Text through the first line break at or
                    // after that index is dropped, and the new output is appended.
                    outputTextBox.SuspendLayout();
                    // toss out the first set of flags plus extra in the text; when the new output
                    // alone passes the cap, none of the old text is kept
                    int index = outputTextBox.Text.IndexOf(Environment.NewLine, Math.Min(totalLength - 32768, outputTextBox.Text.Length));
                    outputTextBox.Text = (index == -1 ? string.Empty : outputTextBox.Text.Substring(index + Environment.NewLine.Length)) + output;
                    // Assigning Text moves the caret to the start, so the caret is put back at the
                    // end and scrolled into view.
                    outputTextBox.SelectionStart = outputTextBox.Text.Length;
                    outputTextBox.ScrollToCaret();
                    outputTextBox.ResumeLayout();
                }
            }
        }

        private void OutputDebug(object sender, LogMessageArgs args)
        {
        }

        private void OnResize(object sender, EventArgs e)
        {
            // Example: if the panel grows to 1000 wide, the box becomes 804 wide; its height
            // follows the panel.
            outputTextBox.Size = new Size(flowLayoutPanel.Width - OutputWidthDelta, flowLayoutPanel.Height);
        }

        /// <summary>
        /// used to patch the possibility of an interim interruption or a lost packet
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // Queries again on each tick, every five seconds as the designer sets it, while no
            // stream exists and the driver is enabled. If replies keep saying offline, the request
            // line is printed on each tick.
            if (MessageStream == null && Driver.IsEnabled)
            {
                // Request the current driver service instance
                OutputText(string.Format("Requesting current DriverService instance for [{0}] {1}...", Driver.ID, Driver.Name));
                Session.DriverQuery(Driver.ID);
            }
        }
    }
}
