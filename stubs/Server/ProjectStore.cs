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
                changed = true;
                Console.WriteLine("New project created");
            }

            if (project.MainDatabase != null && project.MainDatabase.Count == 0)
            {
                changed |= this.DescribeTables(project);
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
        private static T Add<T>(ISProject project, ISObject parent, T node) where T : ISObject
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
            project.Root_ApplicationReports = Add(project, project, Folder("Application Reports", typeof(ISReport)));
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
            return project;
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
