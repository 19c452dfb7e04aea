// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): the Live View's requests and notices: alarms, screen object states and actions, and
// the rows of the database grids on screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Keeps the alarm list and the states of the points and screen objects, and answers the
    /// Live View's requests.
    /// </summary>
    /// <remarks>
    /// Alarms: every I/O point (ISIOPoint) alarms when it goes high, as a panel reports an input
    /// in alarm; the point keeps one alarm in the list until it is cleared. A reader alarms on
    /// each card read that the panel reports in alarm. Every alarm must be
    /// acknowledged before it is cleared; it requires a report (a comment) when its point has
    /// operator instructions, which ask the operator to act on it. Each alarm is told to every
    /// client and recorded in history."Activity" (event type 2, which the Video view lists);
    /// acknowledging and clearing, from any client, are told to every client.
    /// </remarks>
    public class LiveRequests
    {
        /// <summary>
        /// Alarm IDs start here, above the node IDs, because the alarm queue looks a target up
        /// by alarm ID before it looks it up by point ID.
        /// </summary>
        private const uint FirstAlarmID = 1000000;

        /// <summary>
        /// The alarms, in queue order (guarded by the server's lock).
        /// </summary>
        private readonly List<AlarmData> alarms = new List<AlarmData>();

        /// <summary>
        /// The ID of the next alarm.
        /// </summary>
        private uint nextAlarmID = FirstAlarmID;

        /// <summary>
        /// Registers the handlers with the server. The saved project may hold the states of an
        /// earlier run: every point starts low.
        /// </summary>
        public LiveRequests(StandInServer server)
        {
            this.Server = server;
            this.Points = new PointStates(null);
            lock (server.SyncRoot)
            {
                this.Points.Apply(server.Project, new List<ISScreenObject>());
            }

            server.Handle<AckAlarmMessage>(this.Ack);
            server.Handle<ClearAlarmMessage>(this.Clear);
            server.Handle<ObjectClickedMessage>(this.ObjectClicked);
            server.Handle<PopupClosedMessage>((client, message) => StandInServer.Log(client, "popup {0} closed", message.PopupID));
            server.Handle<DBGridDataRequestMessage>(this.GridData);
        }

        /// <summary>
        /// The server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Which nodes are high; the states of the project's screen objects follow them.
        /// </summary>
        public PointStates Points { get; private set; }

        /// <summary>
        /// A copy of the alarm list, for a logon reply.
        /// </summary>
        public List<AlarmData> GetAlarms()
        {
            lock (this.Server.SyncRoot)
            {
                return new List<AlarmData>(this.alarms);
            }
        }

        /// <summary>
        /// A point (or a panel) went high or low: the project's screen objects take their new
        /// states, and a point going high raises its alarm.
        /// </summary>
        public void PointChanged(ISObject node, bool high)
        {
            AlarmData alarm = null;
            lock (this.Server.SyncRoot)
            {
                this.Points.Set(this.Server.Project, node.ID, high);
                ISIOPoint point = node as ISIOPoint;
                if (!high || point == null || this.alarms.Exists(a => a.PointID == point.ID))
                {
                    return;
                }

                alarm = this.AddAlarm(point, string.IsNullOrEmpty(point.HighQueueLabel) ? "high" : point.HighQueueLabel, null);
            }

            this.RecordAlarm(node, alarm);
        }

        /// <summary>
        /// A card read that the panel reports in alarm (not on record, deactivated, a Brineno
        /// tag): one alarm per read, on the reader, carrying the card as "name (C:card S:site
        /// F:format)".
        /// </summary>
        public void CardAlarm(ISReader reader, string status, string card)
        {
            AlarmData alarm;
            lock (this.Server.SyncRoot)
            {
                alarm = this.AddAlarm(reader, status, card);
            }

            this.RecordAlarm(reader, alarm);
        }

        /// <summary>
        /// The console's "action &lt;action&gt; [target] [value]": every client carries out the
        /// action (e.g. "action AlarmQueueSelectFirst", "action ScreenChange \"Main Screen\"").
        /// </summary>
        public void Action(List<string> args)
        {
            ActionType action;
            if (args.Count == 0 || !(Enum.TryParse(args[0], true, out action) || Enum.TryParse("AT" + args[0], true, out action)))
            {
                Console.WriteLine("Usage: action <action> [target] [value]; actions: {0}", string.Join(", ", Enum.GetNames(typeof(ActionType))));
                return;
            }

            // The target is looked up as the node type that the action needs, so a screen is found
            // before a button of the same name.
            ISObject target = args.Count < 2 ? null
                : action == ActionType.ATScreenChange ? this.Server.FindNode<ISScreen>(args[1])
                : action == ActionType.ATDBGrid ? this.Server.FindNode<ISDBGridControl>(args[1])
                : action == ActionType.ATPopup ? (ISObject)this.Server.FindNode<ISPopupScreen>(args[1]) ?? this.Server.FindNode<ISPopupQueue>(args[1])
                : this.Server.FindNode<ISObject>(args[1]);
            if (args.Count > 1 && target == null)
            {
                Console.WriteLine("No node \"{0}\".", args[1]);
                return;
            }

            this.Run(null, null, action, target, args.Count > 2 ? string.Join(" ", args.GetRange(2, args.Count - 2)) : null);
            Console.WriteLine("Action {0} sent", action);
        }

        /// <summary>
        /// Acknowledges an alarm (with the comments, when given) at every client.
        /// </summary>
        private void Ack(ClientConnection client, AckAlarmMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                AlarmData alarm = this.alarms.Find(a => a.AlarmID == request.AlarmID);
                if (alarm == null)
                {
                    StandInServer.Log(client, "no alarm {0} to acknowledge", request.AlarmID);
                    return;
                }

                alarm.Acked = true;
                if (!string.IsNullOrWhiteSpace(request.Comments))
                {
                    alarm.Comments = request.Comments;
                }

                this.Server.Broadcast(new AlarmStatusMessage { AlarmID = alarm.AlarmID, Acked = true, Cleared = false, Comments = alarm.Comments });
                StandInServer.Log(client, "alarm {0} acknowledged", alarm.AlarmID);
            }
        }

        /// <summary>
        /// Clears an acknowledged alarm (one that requires a report: with a comment) at every
        /// client.
        /// </summary>
        private void Clear(ClientConnection client, ClearAlarmMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                AlarmData alarm = this.alarms.Find(a => a.AlarmID == request.AlarmID);
                if (alarm == null)
                {
                    StandInServer.Log(client, "no alarm {0} to clear", request.AlarmID);
                    return;
                }

                if (!string.IsNullOrWhiteSpace(request.Comments))
                {
                    alarm.Comments = request.Comments;
                }

                if ((alarm.AckRequired && !alarm.Acked) || (alarm.ReportRequired && string.IsNullOrWhiteSpace(alarm.Comments)))
                {
                    StandInServer.Log(client, "clear of alarm {0} refused: not acknowledged or no report", alarm.AlarmID);
                    return;
                }

                this.alarms.Remove(alarm);
                this.Server.Broadcast(new AlarmStatusMessage { AlarmID = alarm.AlarmID, Acked = alarm.Acked, Cleared = true, Comments = alarm.Comments });
                StandInServer.Log(client, "alarm {0} cleared", alarm.AlarmID);
            }
        }

        /// <summary>
        /// Runs the actions of the clicked object's current state for the mouse action (Mouse
        /// Down, Mouse Up, Mouse Enter, Mouse Leave) at the client that clicked.
        /// </summary>
        private void ObjectClicked(ClientConnection client, ObjectClickedMessage request)
        {
            int trigger = request.ClickType == ClickType.Normal ? 0 : request.ClickType == ClickType.Release ? 1 : request.ClickType == ClickType.MouseMove ? 4 : 5;
            ObjectState state;
            var actions = new List<ActionItem>();
            lock (this.Server.SyncRoot)
            {
                ISScreenObject screenObject = this.Server.Project.FindNode<ISScreenObject>(request.ObjectID);
                if (screenObject == null || screenObject.States.Count == 0)
                {
                    return;
                }

                state = screenObject.States[screenObject.CurrentState < screenObject.States.Count ? screenObject.CurrentState : 0];
                if (state.ActionArrays != null && trigger < state.ActionArrays.Count && state.ActionArrays[trigger] != null)
                {
                    actions.AddRange(state.ActionArrays[trigger]);
                }
            }

            foreach (ActionItem item in actions)
            {
                if (item != null)
                {
                    this.Run(client, state, item.Action, item.Target, item.Value);
                }
            }
        }

        /// <summary>
        /// Carries out an action at a client (null: every client): a screen change, a popup, a
        /// grid command, or an alarm queue action.
        /// </summary>
        private void Run(ClientConnection client, ObjectState state, ActionType action, ISObject target, string value)
        {
            MessageBase notice = null;
            switch (action)
            {
                case ActionType.ATNone:
                    break;
                case ActionType.ATScreenChange:
                    if (target is ISScreen && !(target is ISPopupScreen))
                    {
                        notice = new ScreenChangeMessage { ScreenID = target.ID, ChangeType = ChangeType.Normal };
                    }

                    break;
                case ActionType.ATPopup:
                    ISPopupQueue queue = target as ISPopupQueue;
                    if (target is ISPopupScreen || queue != null)
                    {
                        notice = new PopupMessage
                        {
                            ObjectID = target.ID,
                            Show = true,
                            Dialog = true,
                            // A popup queue has a place of its own; a popup screen opens where
                            // the state says.
                            Left = queue != null ? queue.PopupX : state != null ? state.PopUpX : 0,
                            Top = queue != null ? queue.PopupY : state != null ? state.PopUpY : 0,
                        };
                    }

                    break;
                case ActionType.ATDBGrid:
                    notice = this.GridCommand(target as ISDBGridControl, value);
                    break;
                default:
                    notice = new ExecuteActionMessage { Action = action, TargetID = target == null ? uint.MaxValue : target.ID };
                    break;
            }

            if (notice == null)
            {
                if (action != ActionType.ATNone)
                {
                    Console.WriteLine("Action {0} on \"{1}\" ({2}) does not apply", action, target == null ? null : target.Name, value);
                }
            }
            else if (client == null)
            {
                this.Server.Broadcast(notice);
            }
            else
            {
                client.Send(notice);
            }
        }

        /// <summary>
        /// The grid command that an action's value names ("NextRow", "BeginFilter name_last"),
        /// or null.
        /// </summary>
        private DBGridMessage GridCommand(ISDBGridControl grid, string value)
        {
            string[] words = (value ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
            DBGridMessage.CommandType command;
            if (grid == null || !Enum.TryParse(words[0], true, out command))
            {
                return null;
            }

            ISObject node = null;
            if (words.Length > 1)
            {
                string name = words[1].Trim().Trim('"');
                lock (this.Server.SyncRoot)
                {
                    ISDBTable table = grid.Table;
                    node = (table == null ? null : table.GetField(name)) ?? this.Server.FindNode<ISObject>(name);
                }

                if (node == null)
                {
                    return null;
                }
            }

            return new DBGridMessage(grid.ID, command, node == null ? 0 : node.ID);
        }

        /// <summary>
        /// Answers the rows of a grid's table, in the grid's columns, that meet the conditions;
        /// the answer's QueryID is the grid's ID.
        /// </summary>
        private void GridData(ClientConnection client, DBGridDataRequestMessage request)
        {
            string queryID = request.GridID.ToString(CultureInfo.InvariantCulture);
            var sql = new StringBuilder("SELECT ");
            var parameterColumns = new List<ColumnInfo>();
            var parameterValues = new List<object>();
            lock (this.Server.SyncRoot)
            {
                ISDBGridControl grid = this.Server.Project.FindNode<ISDBGridControl>(request.GridID);
                ISDBTable table = grid == null ? null : grid.Table;
                List<ColumnInfo> columns = grid == null ? null : grid.GetColumns();
                if (table == null || columns.Count == 0)
                {
                    client.Send(new DBErrorMessage { QueryID = queryID, Error = "The grid " + request.GridID + " shows no table." });
                    return;
                }

                for (int i = 0; i < columns.Count; i++)
                {
                    sql.Append(i == 0 ? string.Empty : ", ").Append(Quote(columns[i].Name));
                }

                sql.Append(" FROM ").Append(string.IsNullOrEmpty(table.Schema) ? string.Empty : Quote(table.Schema) + ".").Append(Quote(table.Table));
                int count = request.FilterFields == null ? 0 : request.FilterFields.Count;
                string conjunction = " WHERE ";
                for (int i = 0; i < count; i++)
                {
                    ISDBField field = table.GetField(request.FilterFields[i]);
                    if (field == null)
                    {
                        continue;
                    }

                    sql.Append(conjunction);
                    conjunction = " AND ";
                    sql.Append(Condition(field, request.FilterCommands[i], request.FilterValues[i], parameterColumns, parameterValues));
                }

                // The rows come in the order of their values, so Next and Previous keep to it.
                sql.Append(" ORDER BY ");
                for (int i = 0; i < columns.Count; i++)
                {
                    sql.Append(i == 0 ? string.Empty : ", ").Append(i + 1);
                }
            }

            this.Server.Database.Query(client, new DBSQLQueryMessage
            {
                DatabaseID = this.Server.Project.MainDatabase.ID,
                QueryID = queryID,
                Sql = sql.ToString(),
                ParameterColumns = parameterColumns,
                ParameterValues = parameterValues,
            });
        }

        /// <summary>
        /// One condition of a grid's rows: the field compared with a value (as a parameter) by a
        /// Filter* command. A text value is compared with a number field as a number, and with
        /// any other field as text.
        /// </summary>
        private static string Condition(ISDBField field, DBGridMessage.CommandType command, object value, List<ColumnInfo> parameterColumns, List<object> parameterValues)
        {
            string column = Quote(field.FieldName);
            if (command == DBGridMessage.CommandType.FilterNull || command == DBGridMessage.CommandType.FilterNotNull || value == null)
            {
                return column + (command == DBGridMessage.CommandType.FilterNotNull || command == DBGridMessage.CommandType.FilterNotEqual ? " IS NOT NULL" : " IS NULL");
            }

            string text = value as string;
            decimal number;
            if (text != null && field.IsNumeric && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                value = number;
            }
            else if (text != null && !field.IsAlpha)
            {
                column += "::text";
            }

            string name = "p" + parameterColumns.Count;
            parameterColumns.Add(new ColumnInfo(name, field.FieldType));
            parameterValues.Add(value);
            string comparison;
            switch (command)
            {
                case DBGridMessage.CommandType.FilterNotEqual:
                    comparison = " <> ";
                    break;
                case DBGridMessage.CommandType.FilterGreaterThan:
                    comparison = " > ";
                    break;
                case DBGridMessage.CommandType.FilterLessThan:
                    comparison = " < ";
                    break;
                case DBGridMessage.CommandType.FilterGreaterThanEqual:
                    comparison = " >= ";
                    break;
                case DBGridMessage.CommandType.FilterLessThanEqual:
                    comparison = " <= ";
                    break;
                default:
                    comparison = " = ";
                    break;
            }

            return column + comparison + "@" + name;
        }

        /// <summary>
        /// Double-quotes an identifier.
        /// </summary>
        private static string Quote(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Adds an alarm of a point to the list and tells every client (under the server's lock).
        /// </summary>
        private AlarmData AddAlarm(ISIOPoint point, string label, string card)
        {
            var alarm = new AlarmData
            {
                AlarmID = this.nextAlarmID++,
                PointID = point.ID,
                Description = point.Name + " " + label,
                Card = card,
                AckRequired = true,
                ReportRequired = !string.IsNullOrEmpty(point.OperatorInstructions),
            };
            this.alarms.Add(alarm);
            this.Server.Broadcast(new AlarmChangeMessage { Alarm = alarm, BringToFront = true });
            return alarm;
        }

        /// <summary>
        /// Logs an alarm and records it in history."Activity" (event type 2).
        /// </summary>
        private void RecordAlarm(ISObject point, AlarmData alarm)
        {
            Console.WriteLine("Alarm {0}: {1}{2}", alarm.AlarmID, alarm.Description, alarm.Card == null ? null : " " + alarm.Card);
            try
            {
                using (var connection = new NpgsqlConnection(this.Server.Settings.ConnectionString))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand(
                        "INSERT INTO history.\"Activity\" (\"time\", event_type_id, rtu_name, point_id, point_name, state, status) VALUES (@time, 2, @rtu, @point, @name, true, @status)", connection))
                    {
                        ISRTU rtu = point.RTUParent;
                        command.Parameters.AddWithValue("time", DateTime.Now);
                        command.Parameters.AddWithValue("rtu", rtu == null ? (object)DBNull.Value : rtu.Name);
                        command.Parameters.AddWithValue("point", (int)point.ID);
                        command.Parameters.AddWithValue("name", point.Name ?? string.Empty);
                        command.Parameters.AddWithValue("status", alarm.Description);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Alarm {0} not recorded: {1}", alarm.AlarmID, e.Message);
            }
        }
    }
}
