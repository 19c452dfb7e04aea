// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): the Design view's tree requests, applied to the project and told to every client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Answers the design tree's requests: the driver, panel and comm-method lists behind Add
    /// Node, adds of those types, copies, auto-create, files, users, database tables and columns
    /// (created and altered on PostgreSQL), user levels, custom actions, reprogramming,
    /// properties and edit requests. A refused request is answered with an informational message.
    /// </summary>
    public class DesignRequests
    {
        /// <summary>
        /// The driver types that can be added, with the comm method types each takes.
        /// </summary>
        private static readonly Dictionary<string, string[]> DriverTypes = new Dictionary<string, string[]>
        {
            { "CaldaVan Access Driver", new[] { "TCP/IP", "Serial" } },
            { "CaldaVan I/O Driver", new[] { "Serial" } },
        };

        /// <summary>
        /// The panel types that can be added under an area for any driver.
        /// </summary>
        private static readonly RTUInfo[] RTUTypes =
        {
            new RTUInfo(typeof(ISAccessPanelRTU).FullName, "CaldaVan", "Access Panel"),
            new RTUInfo(typeof(ISRTU).FullName, "CaldaVan", "I/O Panel"),
        };

        /// <summary>
        /// The node that Add Node creates under a node that is not a folder.
        /// </summary>
        private static readonly Dictionary<Type, Type> ChildTypes = new Dictionary<Type, Type>
        {
            { typeof(ISSite), typeof(ISArea) },
            { typeof(ISScreen), typeof(ISScreenObject) },
            { typeof(ISRTU), typeof(ISIOPoint) },
            { typeof(ISAccessPanelRTU), typeof(ISIOPoint) },
            { typeof(ISHolidayGroup), typeof(ISHoliday) },
        };

        /// <summary>
        /// The file node types that a file folder can hold.
        /// </summary>
        private static readonly Type[] FileTypes = { typeof(ISImage), typeof(ISSound), typeof(ISReport), typeof(ISDocument) };

        /// <summary>
        /// Registers the requests with the server.
        /// </summary>
        public DesignRequests(StandInServer server)
        {
            this.Server = server;
            server.Handle<EditRequestMessage>(this.EditRequest);
            server.Handle<AddRTUMessage>(this.AddRTU);
            server.Handle<AddDriverMessage>(this.AddDriver);
            server.Handle<AddCommMethodMessage>(this.AddCommMethod);
            server.Handle<AutoCreateMessage>(this.AutoCreate);
            server.Handle<AddCopyMessage>(this.AddCopy);
            server.Handle<AddFileMessage>(this.AddFile);
            server.Handle<AddUserMessage>(this.AddUser);
            server.Handle<AddDBTableMessage>(this.AddDBTable);
            server.Handle<AddDBColumnMessage>(this.AddDBColumn);
            server.Handle<DeleteDBColumnMessage>(this.DeleteDBColumn);
            server.Handle<ReplaceAllUserLevelsMessage>(this.ReplaceAllUserLevels);
            server.Handle<CustomActionMessage>(this.CustomAction);
            server.Handle<SetPropertyMessage>(this.SetProperty);
            server.Handle<ReprogramMessage>(this.Reprogram);
        }

        /// <summary>
        /// The server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Answers an Add Node without a template whose parent takes drivers, comm methods or
        /// panels with the list of types to choose from; true when answered so. Runs under the
        /// server's lock.
        /// </summary>
        public bool OfferChoices(ClientConnection client, AddNodeMessage request, ISObject parent)
        {
            ISPlaceholder folder = parent as ISPlaceholder;
            ISDriver driver = parent as ISDriver;
            if (request.Template != null || parent == null)
            {
                return false;
            }

            if (folder != null && folder.ChildType == typeof(ISDriver))
            {
                client.Send(new DriverListMessage { ParentID = parent.ID, DriverList = DriverTypes.Keys.ToList() });
            }
            else if (driver != null)
            {
                if (driver.CommDLLs == null || driver.CommDLLs.Count == 0)
                {
                    Refuse(client, string.Format("{0} takes no comm methods.", driver.Name));
                }
                else
                {
                    client.Send(new CommMethodListMessage { ParentID = parent.ID, CommMethodList = new List<string>(driver.CommDLLs) });
                }
            }
            else if (parent is ISArea || this.Server.Project.FindNode<ISDriver>(request.LinkID) != null)
            {
                // From the tree (no driver named) a new panel gets the project's first driver.
                driver = this.Server.Project.FindNode<ISDriver>(request.LinkID) ?? NodesUnder<ISDriver>(this.Server.Project.Root_Drivers).FirstOrDefault();
                if (driver == null)
                {
                    Refuse(client, "Please add a driver first: a panel needs one.");
                }
                else
                {
                    client.Send(new RTUListMessage { ParentID = parent.ID, DriverID = driver.ID, RTUList = RTUTypes.ToList() });
                }
            }
            else
            {
                return false;
            }

            StandInServer.Log(client, "types to add under {0} offered", parent.ID);
            return true;
        }

        /// <summary>
        /// A new node for Add Node under a node that is not a folder, or null when it takes none.
        /// </summary>
        public static ISObject NewChild(ISObject parent)
        {
            Type type;
            if (parent == null || !ChildTypes.TryGetValue(parent.GetType(), out type))
            {
                return null;
            }

            ISObject child = (ISObject)Activator.CreateInstance(type);
            child.Name = "New " + type.Name.Substring(2);
            return child;
        }

        /// <summary>
        /// The nodes of type T under a node (depth first).
        /// </summary>
        private static IEnumerable<T> NodesUnder<T>(ISObject start) where T : ISObject
        {
            foreach (ISObject child in start)
            {
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T node in NodesUnder<T>(child))
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Tells the client why its request was refused.
        /// </summary>
        private static void Refuse(ClientConnection client, string text)
        {
            StandInServer.Log(client, "refused: {0}", text);
            client.Send(new InformationalMessage { Text = text });
        }

        /// <summary>
        /// The name itself when no child of parent has it, else the name followed by the first
        /// free number.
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
        /// Adds a copy of node (new IDs for it and its subtree, a name unique under parent) and
        /// tells every client; returns the copy. Runs under the server's lock.
        /// </summary>
        private ISObject Add(ClientConnection client, ISObject parent, ISObject node)
        {
            ISObject copy = null;
            this.Server.ChangeProject(() =>
            {
                copy = this.Server.Project.Clone(node, true);
                copy.Name = UniqueName(parent, string.IsNullOrWhiteSpace(node.Name) ? "New " + node.GetType().Name.Substring(2) : node.Name.Trim());
                parent.AddChild(copy);
            });
            this.Server.Broadcast(new NodeNoticeMessage
            {
                Notice = NodeNotice.Added,
                Node = copy,
                NodeID = copy.ID,
                ParentID = parent.ID,
                Index = parent.Children.IndexOf(copy),
                SessionID = client.SessionID,
            });
            StandInServer.Log(client, "added {0} \"{1}\" as node {2} under {3}", copy.GetType().Name, copy.Name, copy.ID, parent.ID);
            return copy;
        }

        /// <summary>
        /// Tells every client that a node changed (the project is already saved).
        /// </summary>
        private void Changed(ClientConnection client, ISObject node)
        {
            this.Server.Broadcast(new NodeNoticeMessage
            {
                Notice = NodeNotice.Changed,
                Node = node,
                NodeID = node.ID,
                ParentID = node.Parent == null ? 0 : node.Parent.ID,
                SessionID = client.SessionID,
            });
        }

        /// <summary>
        /// Grants the edit of an existing node: the client opens its editor.
        /// </summary>
        private void EditRequest(ClientConnection client, EditRequestMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                if (this.Server.Project.FindNodeByID(request.NodeID) == null)
                {
                    Refuse(client, string.Format("Node {0} no longer exists.", request.NodeID));
                    return;
                }

                client.Send(new BeginEditMessage { NodeID = request.NodeID });
            }
        }

        /// <summary>
        /// Adds a panel of a listed type for a driver.
        /// </summary>
        private void AddRTU(ClientConnection client, AddRTUMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject parent = this.Server.Project.FindNodeByID(request.ParentID);
                ISDriver driver = this.Server.Project.FindNode<ISDriver>(request.DriverID);
                RTUInfo info = RTUTypes.FirstOrDefault(type => type.ClassName == request.ClassName);
                if (parent == null || driver == null || info == null)
                {
                    Refuse(client, "The panel cannot be added: its parent, driver or type is unknown.");
                    return;
                }

                ISRTU rtu = (ISRTU)Activator.CreateInstance(typeof(ISRTU).Assembly.GetType(info.ClassName));
                rtu.Name = request.DeviceName;
                rtu.DriverID = driver.ID;
                this.Add(client, parent, rtu);
                // The driver's panel list changed: the Hardware Management board shows it anew.
                this.Changed(client, driver);
            }
        }

        /// <summary>
        /// Adds a driver of a listed type, disabled, with the comm method types it takes.
        /// </summary>
        private void AddDriver(ClientConnection client, AddDriverMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject parent = this.Server.Project.FindNodeByID(request.ParentID);
                string[] commMethods;
                if (parent == null || request.DriverType == null || !DriverTypes.TryGetValue(request.DriverType, out commMethods))
                {
                    Refuse(client, string.Format("The driver type \"{0}\" is unknown.", request.DriverType));
                    return;
                }

                this.Add(client, parent, new ISDriver { Name = request.DriverType, CommDLLs = commMethods.ToList(), CommMethodRequired = true });
            }
        }

        /// <summary>
        /// Adds a comm method of a type that the driver takes.
        /// </summary>
        private void AddCommMethod(ClientConnection client, AddCommMethodMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISDriver driver = this.Server.Project.FindNode<ISDriver>(request.ParentID);
                if (driver == null || driver.CommDLLs == null || !driver.CommDLLs.Contains(request.CommMethodType))
                {
                    Refuse(client, string.Format("The comm method type \"{0}\" is unknown.", request.CommMethodType));
                    return;
                }

                this.Add(client, driver, new ISCommMethod { Name = request.CommMethodType });
            }
        }

        /// <summary>
        /// A point or panel dropped on a screen: a screen object for each point, labelled with
        /// the point, in rows of eight after the screen's objects.
        /// </summary>
        private void AutoCreate(ClientConnection client, AutoCreateMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISScreen screen = this.Server.Project.FindNode<ISScreen>(request.TargetID);
                ISObject source = this.Server.Project.FindNodeByID(request.SourceID);
                if (screen == null || source == null || !source.CanAutoCreateChildFor(screen))
                {
                    Refuse(client, "Nothing can be auto-created there.");
                    return;
                }

                List<ISIOPoint> points = NodesUnder<ISIOPoint>(source).ToList();
                if (source is ISIOPoint)
                {
                    points.Insert(0, (ISIOPoint)source);
                }

                int slot = screen.Count;
                foreach (ISIOPoint point in points)
                {
                    var screenObject = new ISScreenObject { Name = point.Name, Left = 20 + (slot % 8) * 130, Top = 20 + (slot / 8) * 60, Width = 120, Height = 40 };
                    screenObject.States[0].Name = "Normal";
                    screenObject.States[0].LabelObject = point;
                    this.Add(client, screen, screenObject);
                    slot++;
                }
            }
        }

        /// <summary>
        /// Adds a copy of a node under a node that can take it.
        /// </summary>
        private void AddCopy(ClientConnection client, AddCopyMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject parent = this.Server.Project.FindNodeByID(request.NewParentID);
                ISObject source = this.Server.Project.FindNodeByID(request.SourceID);
                if (parent == null || source == null || !source.CanDelete || !parent.CanDrop(source))
                {
                    Refuse(client, "That node cannot be copied there.");
                    return;
                }

                this.Add(client, parent, source);
            }
        }

        /// <summary>
        /// Adds a file of the folder's type, keeping its content, or without content a folder
        /// for files of the same type.
        /// </summary>
        private void AddFile(ClientConnection client, AddFileMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISPlaceholder folder = this.Server.Project.FindNode<ISPlaceholder>(request.ParentID);
                string name = (request.Name ?? string.Empty).Trim();
                if (folder == null || !FileTypes.Contains(folder.ChildType) || name.Length == 0)
                {
                    Refuse(client, "Files cannot be added there.");
                    return;
                }

                if (folder.GetChild<ISObject>(name) != null)
                {
                    Refuse(client, string.Format("{0} already exists in this folder.", name));
                    return;
                }

                ISObject node = request.Content == null
                    ? new ISPlaceholder { PlaceholderType = PlaceholderType.Group, ChildType = folder.ChildType }
                    : (ISObject)Activator.CreateInstance(folder.ChildType);
                node.Name = name;
                ISObject added = null;
                this.Server.ChangeProject(() =>
                {
                    added = this.Server.Project.Clone(node, true);
                    if (request.Content != null)
                    {
                        string path = this.Server.Store.ContentPath(added.ID);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, request.Content);
                    }

                    folder.AddChild(added);
                });
                this.Server.Broadcast(new NodeNoticeMessage
                {
                    Notice = NodeNotice.Added,
                    Node = added,
                    NodeID = added.ID,
                    ParentID = folder.ID,
                    Index = folder.Children.IndexOf(added),
                    SessionID = client.SessionID,
                });
                StandInServer.Log(client, "added {0} \"{1}\" as node {2} ({3} bytes)", added.GetType().Name, name, added.ID, request.Content == null ? 0 : request.Content.Length);
            }
        }

        /// <summary>
        /// Adds a user copied from a template user (its view options and logons), named "New
        /// User".
        /// </summary>
        private void AddUser(ClientConnection client, AddUserMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISUser template = this.Server.Project.FindNode<ISUser>(request.TemplateID);
                if (template == null)
                {
                    Refuse(client, "The user to copy no longer exists.");
                    return;
                }

                ISUser user = (ISUser)this.Server.Project.Clone(template, false);
                user.Name = "New User";
                this.Add(client, template.Parent, user);
            }
        }

        /// <summary>
        /// CREATE TABLE "schema"."table" with a uuid key "id", then the table node (custom) with
        /// its field under the target folder.
        /// </summary>
        private void AddDBTable(ClientConnection client, AddDBTableMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject target = this.Server.Project.FindNodeByID(request.TargetID);
                if (target == null || !(target.Parent is ISDatabase))
                {
                    Refuse(client, "A table is added to a schema folder of the database.");
                    return;
                }

                string error = this.Execute(string.Format("CREATE TABLE {0}.{1} (id uuid PRIMARY KEY DEFAULT gen_random_uuid())", Quote(request.Schema), Quote(request.TableName)));
                if (error != null)
                {
                    Refuse(client, "The table was not created: " + error);
                    return;
                }

                var table = new ISDBTable
                {
                    Name = string.IsNullOrWhiteSpace(request.DisplayName) ? request.TableName : request.DisplayName,
                    Schema = request.Schema,
                    Table = request.TableName,
                    IsCustom = true,
                };
                table.AddChild(new ISDBField { Name = "id", FieldName = "id", FieldType = FieldType.Guid, IsPrimaryKey = true });
                this.Add(client, target, table);
            }
        }

        /// <summary>
        /// ALTER TABLE ... ADD COLUMN of the column's type, then the field node under the table.
        /// </summary>
        private void AddDBColumn(ClientConnection client, AddDBColumnMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISDBTable table = this.Server.Project.FindNode<ISDBTable>(request.TableID);
                if (table == null || table.GetField(request.FieldName) != null)
                {
                    Refuse(client, string.Format("The column \"{0}\" cannot be added: the table is unknown or has it.", request.FieldName));
                    return;
                }

                string error = this.Execute(string.Format(
                    "ALTER TABLE {0}.{1} ADD COLUMN {2} {3}",
                    Quote(request.Schema),
                    Quote(table.Table),
                    Quote(request.FieldName),
                    SqlType(request.FieldType, request.FieldSize, request.FieldPrecision)));
                if (error != null)
                {
                    Refuse(client, "The column was not added: " + error);
                    return;
                }

                this.Add(client, table, new ISDBField
                {
                    Name = string.IsNullOrWhiteSpace(request.DisplayName) ? request.FieldName : request.DisplayName,
                    FieldName = request.FieldName,
                    FieldType = request.FieldType,
                    IsCustom = true,
                });
            }
        }

        /// <summary>
        /// ALTER TABLE ... DROP COLUMN (in the table's own schema), then deletes the field node.
        /// Only a column added in the Design view (a custom field) is dropped.
        /// </summary>
        private void DeleteDBColumn(ClientConnection client, DeleteDBColumnMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISDBTable table = this.Server.Project.FindNode<ISDBTable>(request.TableID);
                ISDBField field = this.Server.Project.FindNode<ISDBField>(request.FieldID);
                if (table == null || field == null || field.Parent != table || !field.IsCustom)
                {
                    Refuse(client, "Only a column added in the Design view can be deleted.");
                    return;
                }

                string error = this.Execute(string.Format("ALTER TABLE {0}.{1} DROP COLUMN {2}", Quote(table.Schema ?? request.Schema), Quote(table.Table), Quote(field.FieldName)));
                if (error != null)
                {
                    Refuse(client, "The column was not deleted: " + error);
                    return;
                }

                this.Server.Broadcast(new NodeNoticeMessage { Notice = NodeNotice.Deleting, NodeID = field.ID, ParentID = table.ID, SessionID = client.SessionID });
                this.Server.ChangeProject(() => table.RemoveChild(field));
                this.Server.Broadcast(new NodeNoticeMessage { Notice = NodeNotice.Deleted, NodeID = field.ID, ParentID = table.ID, SessionID = client.SessionID });
            }
        }

        /// <summary>
        /// Gives the root and every node under it that has a user level the new one (none for 0).
        /// </summary>
        private void ReplaceAllUserLevels(ClientConnection client, ReplaceAllUserLevelsMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject root = this.Server.Project.FindNodeByID(request.RootID);
                ISUserLevel level = this.Server.Project.FindNode<ISUserLevel>(request.UserLevelID);
                if (root == null || (request.UserLevelID != 0 && level == null))
                {
                    Refuse(client, "The node or the user level no longer exists.");
                    return;
                }

                var changed = new List<ISObject>();
                this.Server.ChangeProject(() =>
                {
                    foreach (ISObject node in new[] { root }.Concat(NodesUnder<ISObject>(root)))
                    {
                        PropertyInfo property = node.GetType().GetProperty("UserLevel", typeof(ISUserLevel));
                        if (property != null && property.CanWrite && property.GetValue(node, null) != level)
                        {
                            property.SetValue(node, level, null);
                            changed.Add(node);
                        }
                    }
                });
                foreach (ISObject node in changed)
                {
                    this.Changed(client, node);
                }

                StandInServer.Log(client, "user level of {0} nodes under {1} set to {2}", changed.Count, root.ID, request.UserLevelID);
            }
        }

        /// <summary>
        /// Runs a node's custom action: "Download All" on a panel is answered as done, with no
        /// panel behind it.
        /// </summary>
        private void CustomAction(ClientConnection client, CustomActionMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISRTU rtu = this.Server.Project.FindNode<ISRTU>(request.NodeID);
                if (rtu == null || request.ActionName != "Download All")
                {
                    Refuse(client, string.Format("The action \"{0}\" is unknown here.", request.ActionName));
                    return;
                }

                this.Server.ChangeProject(() =>
                {
                    rtu.DownloadAccessEntriesRequired = rtu.DownloadCardsRequired = rtu.DownloadCompleteRequired = rtu.DownloadFirmwareRequired = false;
                    rtu.DownloadHolidaysRequired = rtu.DownloadSettingsRequired = rtu.DownloadTimeZonesRequired = false;
                });
                this.Changed(client, rtu);
                client.Send(new InformationalMessage { Text = string.Format("Download All: {0} is up to date.", rtu.Name) });
            }
        }

        /// <summary>
        /// Reprograms the points of a node (and of the nodes under it when asked): answered as
        /// done, with no panel behind them.
        /// </summary>
        private void Reprogram(ClientConnection client, ReprogramMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject node = this.Server.Project.FindNodeByID(request.NodeID);
                if (node == null || !node.CanReprogram)
                {
                    Refuse(client, "That node cannot be reprogrammed.");
                    return;
                }

                var points = new List<ISObject>();
                var labels = new List<string>();
                node.GetReprogramData(points, labels, request.IncludeChildren);
                client.Send(new InformationalMessage { Text = string.Format("{0}: {1} points and {2} text labels reprogrammed.", node.Name, points.Count, labels.Count) });
            }
        }

        /// <summary>
        /// Sets one writable property of a node (the value converted to its type).
        /// </summary>
        private void SetProperty(ClientConnection client, SetPropertyMessage request)
        {
            lock (this.Server.SyncRoot)
            {
                ISObject node = this.Server.Project.FindNodeByID(request.NodeID);
                PropertyInfo property = node == null || request.PropertyName == null ? null : node.GetType().GetProperty(request.PropertyName);
                if (property == null || !property.CanWrite || property.Name == "ID")
                {
                    Refuse(client, string.Format("The property \"{0}\" cannot be set.", request.PropertyName));
                    return;
                }

                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = request.Value == null || type.IsInstanceOfType(request.Value) ? request.Value
                    : type.IsEnum ? Enum.ToObject(type, request.Value) : Convert.ChangeType(request.Value, type);
                this.Server.ChangeProject(() => property.SetValue(node, value, null));
                this.Changed(client, node);
            }
        }

        /// <summary>
        /// Runs one SQL command; returns the database's error message, or null.
        /// </summary>
        private string Execute(string sql)
        {
            try
            {
                using (var connection = new NpgsqlConnection(this.Server.Database.ConnectionString))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand(sql, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }

                Console.WriteLine("SQL: {0}", sql);
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Double-quotes an identifier.
        /// </summary>
        private static string Quote(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The PostgreSQL type of a column: text of the size (no limit for 0), numbers with the
        /// precision as digits after the point.
        /// </summary>
        private static string SqlType(FieldType type, int size, int precision)
        {
            switch (type)
            {
                case FieldType.String:
                    return size > 0 ? "varchar(" + size + ")" : "text";
                case FieldType.Boolean:
                    return "boolean";
                case FieldType.Byte:
                case FieldType.INT8:
                case FieldType.Int16:
                    return "smallint";
                case FieldType.UInt16:
                case FieldType.Int32:
                    return "integer";
                case FieldType.UINT32:
                case FieldType.Int64:
                    return "bigint";
                case FieldType.UInt64:
                    return "numeric(20)";
                case FieldType.Float:
                    return precision > 0 ? string.Format("numeric({0}, {1})", size > precision ? size : 18, precision) : "double precision";
                case FieldType.DateTime:
                    return "timestamp";
                case FieldType.Time:
                    return "time";
                case FieldType.Duration:
                    return "interval";
                case FieldType.Guid:
                    return "uuid";
                default:
                    return "jsonb";
            }
        }
    }
}
