// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): lines typed at the console stand in for what the panels report.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Reads the console and turns each line into what a panel would report.
    /// </summary>
    /// <remarks>
    /// Commands (a point, reader or panel is named by its node ID or its name, compared without
    /// regard to case; put a name with spaces in double quotes, except as the last argument):
    /// <code>
    ///   high &lt;point&gt;                          the I/O point's input goes high (StateSetMessage)
    ///   low &lt;point&gt;                           the I/O point's input goes low (StateSetMessage)
    ///   card &lt;reader&gt; &lt;card number&gt; [site code]  a card is read at the reader (CardReadMessage)
    ///   online &lt;panel&gt;                        the panel (ISRTU) goes online (its node's Online changes:
    ///                                         NodeNoticeMessage Changed)
    ///   offline &lt;panel&gt;                       the panel goes offline (NodeNoticeMessage Changed)
    ///   report &lt;report&gt; [print]              every client shows the report in a pop-up (or prints it)
    ///   action &lt;action&gt; [target] [value]     every client carries out a screen action (ActionType)
    ///   help                                  lists the commands
    ///   quit                                  stops the server
    /// </code>
    /// To add a command, add an entry to the table in the constructor.
    /// </remarks>
    public class PanelConsole
    {
        /// <summary>
        /// The commands by name: usage text and handler (which gets the arguments).
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<string, Action<List<string>>>> commands =
            new Dictionary<string, KeyValuePair<string, Action<List<string>>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates the console for a server.
        /// </summary>
        public PanelConsole(StandInServer server)
        {
            this.Server = server;
            this.Add("high", "high <point>", args => this.PointState(args, true));
            this.Add("low", "low <point>", args => this.PointState(args, false));
            this.Add("card", "card <reader> <card number> [site code]", this.CardRead);
            this.Add("online", "online <panel>", args => this.PanelState(args, true));
            this.Add("offline", "offline <panel>", args => this.PanelState(args, false));
            this.Add("report", "report <report> [print]", args => FileRequests.Report(this.Server, args));
            this.Add("action", "action <action> [target] [value]", args => this.Server.Live.Action(args));
            this.Add("help", "help", args => this.PrintUsage());
        }

        /// <summary>
        /// The server whose clients are told.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Prints the usage line.
        /// </summary>
        public void PrintUsage()
        {
            var usage = new StringBuilder("Panel events: ");
            foreach (KeyValuePair<string, Action<List<string>>> command in this.commands.Values)
            {
                usage.Append(command.Key).Append(" | ");
            }

            Console.WriteLine(usage.Append("quit").ToString());
        }

        /// <summary>
        /// Reads lines until "quit". At the end of the input (none attached) the server runs on
        /// until it is stopped.
        /// </summary>
        public void Run()
        {
            this.PrintUsage();
            while (true)
            {
                string line = Console.ReadLine();
                if (line == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }

                List<string> words = Split(line);
                if (words.Count == 0)
                {
                    continue;
                }

                string name = words[0];
                words.RemoveAt(0);
                if (string.Equals(name, "quit", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                KeyValuePair<string, Action<List<string>>> command;
                if (!this.commands.TryGetValue(name, out command))
                {
                    Console.WriteLine("Unknown command \"{0}\".", name);
                    this.PrintUsage();
                    continue;
                }

                try
                {
                    command.Value(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0} failed: {1}", name, e.Message);
                }
            }
        }

        /// <summary>
        /// Splits a line into words; double quotes keep spaces in a word.
        /// </summary>
        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }

                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }

            if (any)
            {
                words.Add(word.ToString());
            }

            return words;
        }

        /// <summary>
        /// Adds a command to the table.
        /// </summary>
        private void Add(string name, string usage, Action<List<string>> handler)
        {
            this.commands[name] = new KeyValuePair<string, Action<List<string>>>(usage, handler);
        }

        /// <summary>
        /// The node of type T named by the arguments (all of them, joined by spaces), or null
        /// after printing an error.
        /// </summary>
        private T Find<T>(List<string> args, string what) where T : ISObject
        {
            string name = string.Join(" ", args);
            T node = name.Length == 0 ? null : this.Server.FindNode<T>(name);
            if (node == null)
            {
                Console.WriteLine("No {0} \"{1}\".", what, name);
            }

            return node;
        }

        /// <summary>
        /// high / low: the point's input changes.
        /// </summary>
        private void PointState(List<string> args, bool high)
        {
            ISIOPoint point = this.Find<ISIOPoint>(args, "point");
            if (point == null)
            {
                return;
            }

            this.Server.Broadcast(new StateSetMessage { Time = DateTime.UtcNow, PointId = point.ID, State = high, SetType = StateSetMessage.StateType.Limit });
            this.Server.Live.PointChanged(point, high);
            Console.WriteLine("Point {0} \"{1}\" {2}", point.ID, point.Name, high ? "high" : "low");
        }

        /// <summary>
        /// online / offline: the panel's state changes.
        /// </summary>
        private void PanelState(List<string> args, bool online)
        {
            ISRTU panel = this.Find<ISRTU>(args, "panel");
            if (panel == null)
            {
                return;
            }

            // The project's copy changes too, so clients are told of the node as of any change;
            // a StateSetMessage carries an I/O point only.
            this.Server.ChangeProject(() => panel.Online = online);
            this.Server.Broadcast(new NodeNoticeMessage
            {
                Notice = NodeNotice.Changed,
                Node = panel,
                NodeID = panel.ID,
                ParentID = panel.Parent == null ? 0 : panel.Parent.ID,
            });
            this.Server.Live.PointChanged(panel, online);
            Console.WriteLine("Panel {0} \"{1}\" {2}", panel.ID, panel.Name, online ? "online" : "offline");
        }

        /// <summary>
        /// card: a card is read at a reader: granted when the database holds the card, else
        /// denied as not in the database; a card not on record, a deactivated card and a
        /// Brineno tag raise an alarm on the reader that carries the card.
        /// </summary>
        private void CardRead(List<string> args)
        {
            uint cardNumber;
            uint siteCode = 0;
            if (args.Count < 2 || args.Count > 3 || !uint.TryParse(args[1], out cardNumber) || (args.Count == 3 && !uint.TryParse(args[2], out siteCode)))
            {
                Console.WriteLine("Usage: card <reader> <card number> [site code] (quote a reader name with spaces)");
                return;
            }

            ISReader reader = this.Find<ISReader>(args.GetRange(0, 1), "reader");
            if (reader == null)
            {
                return;
            }

            var read = new CardReadMessage
            {
                Time = DateTime.UtcNow,
                ReaderID = reader.ID,
                CardNumber = cardNumber,
                SiteCode = siteCode,
                Format = 26,
                ReadType = CardReadType.Denied,
                IsValidRead = false,
                NotInDatabase = true,
                TokenID = Guid.Empty,
                CardholderName = string.Empty,
                StatusText = "Not in database",
            };
            // A card on record is granted with its token; every read joins the history.
            string alarmStatus = TokensCardReads.Complete(this.Server, read, reader);
            this.Server.Broadcast(read);
            Console.WriteLine("Card {0} (site {1}) read at reader {2} \"{3}\"", cardNumber, siteCode, reader.ID, reader.Name);
            if (alarmStatus != null)
            {
                this.Server.Live.CardAlarm(reader, alarmStatus, string.Format("{0} (C:{1} S:{2} F:{3})",
                    string.IsNullOrEmpty(read.CardholderName) ? "Unknown" : read.CardholderName, cardNumber, siteCode, read.Format));
            }
        }
    }
}
