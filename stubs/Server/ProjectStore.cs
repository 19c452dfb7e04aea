// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): keeps the project in <DataFolder>/project.bin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Npgsql;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Loads, creates and saves the project.
    /// </summary>
    public class ProjectStore
    {
        /// <summary>
        /// The schemas whose tables and views the main database node describes.
        /// </summary>
        private static readonly string[] Schemas = { "public", "extra", "history" };

        /// <summary>
        /// Creates the store for a data folder.
        /// </summary>
        public ProjectStore(string dataFolder, string connectionString)
        {
            this.DataFolder = dataFolder;
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// The folder of project.bin.
        /// </summary>
        public string DataFolder { get; private set; }

        /// <summary>
        /// The PostgreSQL connection string, to describe the tables.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// The path of the saved project.
        /// </summary>
        public string FileName
        {
            get { return Path.Combine(this.DataFolder, "project.bin"); }
        }

        /// <summary>
        /// Where the content of a file node (a report, a document) is kept.
        /// </summary>
        public string ContentPath(uint nodeID)
        {
            return Path.Combine(this.DataFolder, "files", nodeID.ToString());
        }

        /// <summary>
        /// The next free node ID of a project.
        /// </summary>
        public static uint NextID(ISProject project)
        {
            return MaxID(project) + 1;
        }

        /// <summary>
        /// Reads the saved project, or creates a new one when there is none. The main database
        /// node is filled from PostgreSQL while it has no tables.
        /// </summary>
        public ISProject Load()
        {
            ISProject project;
            bool changed = false;
            if (File.Exists(this.FileName))
            {
                using (FileStream stream = File.OpenRead(this.FileName))
                {
                    project = (ISProject)CreateFormatter().Deserialize(stream);
                }

                Console.WriteLine("Project read from {0}", this.FileName);
            }
            else
            {
                project = CreateProject();
                this.CopyStartingFiles(project);
                changed = true;
                Console.WriteLine("New project created");
            }

            if (project.MainDatabase != null && project.MainDatabase.Count == 0)
            {
                changed |= this.DescribeTables(project);

                // The card data screens, badge and enrollment reader of the Access
                // Management view's Tokens tab (stubs/Server/TokensProject.cs). They bind the
                // database fields, so they are added once the tables are described.
                TokensProject.Add(project);

                // The grid, field controls and record buttons of "Database Screen", and the
                // card activity control of "Main Screen".
                LiveProject.AddDatabaseScreen(project);
                LiveProject.AddCardActivity(project);
            }

            if (changed)
            {
                this.Save(project);
            }

            return project;
        }

        /// <summary>
        /// Writes the project to project.bin (through a temporary file).
        /// </summary>
        public void Save(ISProject project)
        {
            Directory.CreateDirectory(this.DataFolder);
            string temporary = this.FileName + ".tmp";
            using (FileStream stream = File.Create(temporary))
            {
                CreateFormatter().Serialize(stream, project);
            }

            if (File.Exists(this.FileName))
            {
                File.Delete(this.FileName);
            }

            File.Move(temporary, this.FileName);
        }

        /// <summary>
        /// The formatter for project.bin.
        /// </summary>
        private static BinaryFormatter CreateFormatter()
        {
            var formatter = new BinaryFormatter();
            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
            return formatter;
        }

        /// <summary>
        /// The highest ID in a subtree.
        /// </summary>
        private static uint MaxID(ISObject start)
        {
            uint max = start.ID;
            foreach (ISObject child in start)
            {
                max = Math.Max(max, MaxID(child));
            }

            return max;
        }

        /// <summary>
        /// Gives a node the next free ID and adds it under a parent.
        /// </summary>
        internal static T Add<T>(ISProject project, ISObject parent, T node) where T : ISObject
        {
            node.ID = NextID(project);
            parent.AddChild(node);
            return node;
        }

        /// <summary>
        /// A folder of the tree.
        /// </summary>
        private static ISPlaceholder Folder(string name, Type childType)
        {
            return new ISPlaceholder { Name = name, PlaceholderType = PlaceholderType.Group, ChildType = childType };
        }

        /// <summary>
        /// Creates the project with its root folders, the alarm queue layout, the main database
        /// node and the user "operator".
        /// </summary>
        private static ISProject CreateProject()
        {
            var project = new ISProject { ID = 1, Name = "Project" };
            project.Root_Setup = Add(project, project, new ISSetup { Name = "Setup" });
            project.Root_SystemLayout = Add(project, project, Folder("System Layout", typeof(ISSite)));
            // Screens live outside the system layout, which holds sites, areas and panels only.
            Add(project, Add(project, project, Folder("Screens", typeof(ISScreen))), new ISScreen { Name = "Main Screen" });
            project.Root_Drivers = Add(project, project, Folder("Drivers", typeof(ISDriver)));
            project.Root_PopupScreens = Add(project, project, Folder("Popup Screens", typeof(ISPlaceholder)));
            project.Root_PopupQueues = Add(project, project, Folder("Popup Queues", typeof(ISPopupQueue)));
            project.Root_ScheduledEvents = Add(project, project, Folder("Scheduled Events", typeof(ISPlaceholder)));
            project.Root_Documentation = Add(project, project, Folder("Documentation", typeof(ISDocument)));
            project.Root_Reports = Add(project, project, Folder("Reports", typeof(ISReport)));
            Add(project, project.Root_Reports, new ISReport { Name = "Activity.rdl" });
            project.Root_ApplicationReports = Add(project, project, Folder("Application Reports", typeof(ISReport)));
            // The Brineno view's Reports button lists the reports of this folder.
            Add(project, Add(project, project.Root_ApplicationReports, Folder("Brineno", typeof(ISReport))), new ISReport { Name = "Tags.rdl" });
            project.Root_ApplicationImages = Add(project, project, Folder("Application Images", typeof(ISImage)));
            project.Root_ProjectImages = Add(project, project, Folder("Project Images", typeof(ISImage)));
            project.Root_Badges = Add(project, project, Folder("Badges", typeof(ISBadge)));
            project.Root_UserLevels = Add(project, project, Folder("User Levels", typeof(ISUserLevel)));
            project.Root_AccessGroups = Add(project, project, Folder("Access Groups", typeof(ISAccessGroup)));
            project.Root_Holidays = Add(project, project, Folder("Holidays", typeof(ISHolidayGroup)));
            // The holiday groups start at index 1 (HolidaysAndTimeZonesTab reads Root_Holidays[1]).
            Add(project, project.Root_Holidays, Folder("Holiday Settings", null));
            Add(project, project.Root_Holidays, new ISHolidayGroup { Name = "Holidays" });
            project.Root_TimeZones = Add(project, project, Folder("Time Zones", null));

            ISPlaceholder layouts = Add(project, project, Folder("Alarm Queue Layouts", typeof(ISIMLayout)));
            ISIMLayout layout = Add(project, layouts, new ISIMLayout { Name = "Alarm Queue" });
            Add(project, project, Folder("Computers", typeof(ISComputer)));
            project.MainDatabase = Add(project, project, new ISDatabase { Name = "Main Database" });

            ISPlaceholder users = Add(project, project, Folder("Users", typeof(ISUser)));
            ISUser user = Add(project, users, new ISUser { Name = "operator" });
            foreach (UserViewOptions option in Enum.GetValues(typeof(UserViewOptions)))
            {
                user.ViewOptions.Add(option);
            }

            Add(project, user, new ISUserLogon
            {
                Name = "Any computer",
                ComputerID = 0,
                View = ViewTypeEnum.LiveView,
                TitleBarVisible = true,
                IMVisible = true,
                IMLayoutID = layout.ID,
            });

            // For the Activity, Scheduled Events and Documentation views: a site with
            // an area, a panel, a point and a reader (console: high/low "Point 1",
            // card "Reader 1" <number>); an event-type group with no event type yet; a
            // documentation folder with a document (its content: Files/Welcome.html) and one
            // closed to the operator.
            ISSite site = Add(project, project.Root_SystemLayout, new ISSite { Name = "Site 1" });
            ISArea area = Add(project, site, new ISArea { Name = "Area 1" });
            ISRTU panel = Add(project, area, new ISRTU { Name = "Panel 1" });
            Add(project, panel, new ISIOPoint { Name = "Point 1", HighQueueLabel = "High", LowQueueLabel = "Low" });
            Add(project, panel, new ISReader { Name = "Reader 1" });
            Add(project, project.Root_ScheduledEvents, Folder("Event Types", typeof(ISScheduledEvent)));
            ISPlaceholder manuals = Add(project, project.Root_Documentation, new ISPlaceholder { Name = "Manuals", PlaceholderType = PlaceholderType.Directory, ChildType = typeof(ISDocument) });
            Add(project, manuals, new ISDocument { Name = "Welcome.html" });
            // A document that needs a user level the operator does not hold ("Access Denied").
            ISUserLevel supervisor = Add(project, project.Root_UserLevels, new ISUserLevel { Name = "Supervisor" });
            Add(project, manuals, new ISDocument { Name = "Restricted.html", UserLevel = supervisor });

            // For the Video View: a site with an area holding the camera "Camera 1"
            // (online, so the stand-in camera shows it; console: offline/online "Camera 1") and
            // its input "Camera 1 Motion", linked to the camera, whose alarms the view lists.
            ISSite videoSite = Add(project, project.Root_SystemLayout, new ISSite { Name = "Video Site" });
            ISArea videoArea = Add(project, videoSite, new ISArea { Name = "Video Area" });
            ISGenProtoCamera camera = Add(project, videoArea, new ISGenProtoCamera { Name = "Camera 1", Online = true });
            Add(project, camera, new ISIOPoint { Name = "Camera 1 Motion", CameraOrSystemMonitorID = camera.ID, PreAlarmDuration = 10, PostAlarmDuration = 20 });

            // For the Design view: a badge that new badges are copied from, and a
            // user level for Replace All User Levels.
            Add(project, project.Root_Badges, new ISBadge { Name = "Badge 1" });
            Add(project, project.Root_UserLevels, new ISUserLevel { Name = "Level 1" });

            // For the Live View (stubs/Server/LiveProject.cs): "Point 2" under "Panel 1"
            // (its alarms require a report); on "Main Screen" indicators of both points (high:
            // red, flashing; a click opens the alarm) and buttons to "Database Screen" (its grid
            // is added once the tables are described), the pop-up screen "Popup 1" and the
            // pop-up queue "Popup Queue 1"; the layout acknowledges, then clears with a comment.
            LiveProject.Add(project);

            // For the Hardware Management view: the computer "localhost" that the
            // driver services run on (their Messages windows connect to it), and the enabled
            // driver "Driver 1" with a configured comm method and the online panel "Door Panel"
            // in "Hardware Site"/"Hardware Area" (console: offline/online "Door Panel"); "Panel 1"
            // has no driver, so it is an orphaned panel.
            Add(project, project.GetChild<ISPlaceholder>("Computers"), new ISComputer { Name = "localhost", ShutdownAction = ShutdownActions.LogoffWorkstation });
            ISDriver driver = Add(project, project.Root_Drivers, new ISDriver { Name = "Driver 1", IsEnabled = true, IsOnline = true, HasMessages = true, CommMethodRequired = true, CommDLLs = new List<string> { "TCP/IP", "Serial" } });
            Add(project, driver, new ISCommMethod { Name = "TCP/IP", Configured = true });
            ISArea hardwareArea = Add(project, Add(project, project.Root_SystemLayout, new ISSite { Name = "Hardware Site" }), new ISArea { Name = "Hardware Area" });
            ISRTU doorPanel = Add(project, hardwareArea, new ISRTU { Name = "Door Panel", DriverID = driver.ID, Online = true });
            // Pop-up screens live in groups (a click on a panel opens the one whose base object
            // it is): the group "Pop-ups" holds "Popup 1" and the status screen of "Door Panel".
            ISPlaceholder popups = Add(project, project.Root_PopupScreens, Folder("Pop-ups", typeof(ISPopupScreen)));
            popups.AddChild(project.FindChild<ISPopupScreen>("Popup 1", true));
            Add(project, popups, new ISPopupScreen { Name = "Door Panel Status", BaseObject = doorPanel });

            // A Brineno LS receiver, the area that the tag form downloads a tag to.
            Add(project, project.Root_Drivers, new ISBrinenoLSDriver { Name = "Brineno Receiver" });
            return project;
        }

        /// <summary>
        /// Gives the reports and documents of a new project the content of the file of the same
        /// name in the server's Files folder, where there is one.
        /// </summary>
        private void CopyStartingFiles(ISObject node)
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", node.Name ?? string.Empty);
            if ((node is ISReport || node is ISDocument) && File.Exists(shipped))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(this.ContentPath(node.ID)));
                File.Copy(shipped, this.ContentPath(node.ID), true);
            }

            foreach (ISObject child in node)
            {
                this.CopyStartingFiles(child);
            }
        }

        /// <summary>
        /// Adds a folder per schema to the main database node, with an ISDBTable per table or
        /// view and an ISDBField per column, read from information_schema. Returns false when
        /// the database cannot be reached.
        /// </summary>
        private bool DescribeTables(ISProject project)
        {
            var columns = new List<string[]>();
            var keys = new HashSet<string>();
            try
            {
                using (var connection = new NpgsqlConnection(this.ConnectionString))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand(
                        "SELECT c.table_schema, c.table_name, c.column_name, c.data_type, COALESCE(c.character_maximum_length, 0) " +
                        "FROM information_schema.columns c JOIN information_schema.tables t " +
                        "ON t.table_schema = c.table_schema AND t.table_name = c.table_name " +
                        "WHERE c.table_schema = ANY(@schemas) ORDER BY c.table_schema, c.table_name, c.ordinal_position", connection))
                    {
                        command.Parameters.AddWithValue("schemas", Schemas);
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                columns.Add(new[] { reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetInt32(4).ToString() });
                            }
                        }
                    }

                    using (var command = new NpgsqlCommand(
                        "SELECT k.table_schema, k.table_name, k.column_name FROM information_schema.table_constraints c " +
                        "JOIN information_schema.key_column_usage k ON k.constraint_schema = c.constraint_schema AND k.constraint_name = c.constraint_name " +
                        "WHERE c.constraint_type = 'PRIMARY KEY'", connection))
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            keys.Add(reader.GetString(0) + "." + reader.GetString(1) + "." + reader.GetString(2));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Database not described (it is tried again at the next start): {0}", e.Message);
                return false;
            }

            ISDatabase database = project.MainDatabase;
            var folders = new Dictionary<string, ISPlaceholder>();
            foreach (string schema in Schemas)
            {
                folders[schema] = Add(project, database, Folder(schema, typeof(ISDBTable)));
            }

            ISDBTable table = null;
            foreach (string[] column in columns)
            {
                if (table == null || table.Schema != column[0] || table.Table != column[1])
                {
                    table = Add(project, folders[column[0]], new ISDBTable { Name = column[1], Schema = column[0], Table = column[1] });
                }

                Add(project, table, new ISDBField
                {
                    Name = column[2],
                    FieldName = column[2],
                    FieldType = DatabaseRequests.MapType(column[3], null),
                    IsPrimaryKey = keys.Contains(column[0] + "." + column[1] + "." + column[2]),
                });
            }

            Console.WriteLine("Main database described: {0} columns", columns.Count);
            return true;
        }
    }
}
