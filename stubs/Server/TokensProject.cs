// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): what the starting project needs for the Access Management view's Tokens tab.
using System;
using System.Collections.Generic;
using System.Windows;
using CaldaVan.ISTree;
using Color = System.Windows.Media.Color;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Adds the card data screens (personnel and vehicle), a badge with a front and a back, and a
    /// panel with an enrollment reader that this computer uses as its card-add reader. The screens
    /// bind the main database node's fields, so this runs once the tables are described.
    /// </summary>
    public static class TokensProject
    {
        /// <summary>
        /// Adds the Tokens tab's part of the starting project (once: when there is no card data
        /// screen yet).
        /// </summary>
        public static void Add(ISProject project)
        {
            ISDBTable personnel = FindTable(project, "AllPersonnel");
            ISDBTable token = FindTable(project, "CardToken");
            ISDBTable vehicle = FindTable(project, "AllVehicle");
            if (personnel == null || token == null || vehicle == null || project.FindChild<ISCardDataScreen>("Personnel", true) != null)
            {
                return;
            }

            // VehiclePage asks the main database for the fields of the table node "Vehicle".
            vehicle.Name = "Vehicle";

            ISPlaceholder screens = ProjectStore.Add(project, project, new ISPlaceholder { Name = "Card Data Screens", PlaceholderType = PlaceholderType.Group, ChildType = typeof(ISCardDataScreen) });
            var screen = ProjectStore.Add(project, screens, new ISCardDataScreen { Name = "Personnel", Width = 500, Height = 440 });
            int y = 10;
            foreach (string[] field in new[]
            {
                new[] { "First Name", "name_first" },
                new[] { "Last Name", "name_last" },
                new[] { "Middle Name", "name_middle" },
                new[] { "Notes", "notes" },
            })
            {
                LiveProject.AddLabel(project, screen, field[0], 10, y, 105);
                AddField(project, screen, personnel.GetField(field[1]), 120, y, 220, 22);
                y += 30;
            }

            AddField(project, screen, personnel.GetField("photo"), 360, 10, 120, 140);
            y += 10;
            foreach (string[] field in new[]
            {
                new[] { "Card Number", "card_number" },
                new[] { "Site Code", "site_code" },
                new[] { "Card Format", "card_format" },
                new[] { "Expires", "deactivate_date" },
            })
            {
                LiveProject.AddLabel(project, screen, field[0], 10, y, 105);
                // The card format is chosen among the formats on record ("***" when searching).
                AddField(project, screen, token.GetField(field[1]), 120, y, 220, 22, field[1] == "card_format" ? DBControlType.ComboBox : DBControlType.TextBox);
                y += 30;
            }

            var vehicleScreen = ProjectStore.Add(project, screens, new ISCardDataScreen { Name = "Vehicle", Width = 500, Height = 265 });
            LiveProject.AddLabel(project, vehicleScreen, "Make", 10, 10, 105);
            AddField(project, vehicleScreen, vehicle.GetField("make"), 120, 10, 220, 22);
            LiveProject.AddLabel(project, vehicleScreen, "Model", 10, 40, 105);
            AddField(project, vehicleScreen, vehicle.GetField("model"), 120, 40, 220, 22);

            ISBadge badge = ProjectStore.Add(project, project.Root_Badges, new ISBadge { Name = "Standard Badge" });
            ISBadgeLayout front = ProjectStore.Add(project, badge, new ISBadgeLayout { Name = "Front" });
            AddDisplay(project, front, 56, 20, 100, 120, personnel.GetField("photo"));
            AddDisplay(project, front, 6, 160, 200, 30, personnel.GetField("name_first"), personnel.GetField("name_last"));
            AddDisplay(project, front, 6, 200, 200, 30, token.GetField("card_number"));
            ISBadgeLayout back = ProjectStore.Add(project, badge, new ISBadgeLayout { Name = "Back" });
            LiveProject.AddLabel(project, back, "If found, please return.", 6, 20, 200);
            AddDisplay(project, back, 6, 60, 200, 30, token.GetField("card_number"));

            ISSite site = project.Root_SystemLayout.FindChild<ISSite>("Site 1", false) ?? ProjectStore.Add(project, project.Root_SystemLayout, new ISSite { Name = "Site 1" });
            ISArea area = site.FindChild<ISArea>("Area 1", false) ?? ProjectStore.Add(project, site, new ISArea { Name = "Area 1" });
            ISAccessPanelRTU panel = ProjectStore.Add(project, area, new ISAccessPanelRTU { Name = "Access Panel 1" });
            ISReader enrollment = ProjectStore.Add(project, panel, new ISReader { Name = "Enrollment Reader" });
            ProjectStore.Add(project, panel, new ISReader { Name = "Front Door Reader" });

            // The panel's access entries (under a folder of its own) and global time
            // zones (one panel type with one time zone), and a holiday, for the Access Sets and
            // Holidays & Time Zones tabs. Every download starts as required.
            ISPlaceholder entries = ProjectStore.Add(project, panel, new ISPlaceholder { Name = "Access Entries", PlaceholderType = PlaceholderType.Group, ChildType = typeof(ISAccessEntry) });
            ProjectStore.Add(project, entries, new ISAccessEntry { Name = "Front Door" });
            ProjectStore.Add(project, entries, new ISAccessEntry { Name = "Back Door" });
            panel.AccessEntryParent = entries;
            panel.DownloadAccessEntriesRequired = true;
            panel.DownloadTimeZonesRequired = true;
            panel.DownloadHolidaysRequired = true;
            project.Root_Setup.GlobalTimeZones = true;
            ISPlaceholder panelType = ProjectStore.Add(project, project.Root_TimeZones, new ISPlaceholder { Name = "Access Panel", PlaceholderType = PlaceholderType.Group, ChildType = typeof(ISTimeZone) });
            var hours = new ISTimeZone { Name = "Business Hours" };
            hours.Intervals.Add(new TimeZoneInterval { Days = "Mon-Fri", Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(17) });
            ProjectStore.Add(project, panelType, hours);
            ProjectStore.Add(project, project.Root_Holidays[1], new ISHoliday { Name = "New Year", Date = new DateTime(2027, 1, 1) });
            // A user level that the operator holds, first in the list: AccessSetForm gives a new set
            // the first level, and a set of a level the user does not hold is not shown.
            var operators = new ISUserLevel { Name = "Operators", ID = ProjectStore.NextID(project) };
            project.Root_UserLevels.AddChild(operators, 0);
            project.FindChild<ISUser>("operator", true).UserLevels.Add(operators.ID);

            // The client logs on with its machine name; the stand-in runs on the same machine.
            ISObject computers = project.FindChild<ISPlaceholder>("Computers", false) ?? (ISObject)project;
            ProjectStore.Add(project, computers, new ISComputer
            {
                Name = Environment.MachineName,
                ShutdownAction = ShutdownActions.LogoffWorkstation,
                CardAddReaderID = enrollment.ID,
            });
        }

        /// <summary>
        /// The main database node's table of that name, or null.
        /// </summary>
        private static ISDBTable FindTable(ISProject project, string table)
        {
            if (project.MainDatabase == null)
            {
                return null;
            }

            foreach (ISObject folder in project.MainDatabase)
            {
                foreach (ISObject child in folder)
                {
                    ISDBTable node = child as ISDBTable;
                    if (node != null && node.Table == table)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// An edit field of a database field.
        /// </summary>
        private static void AddField(ISProject project, ISObject screen, ISDBField field, double left, double top, double width, double height, DBControlType type = DBControlType.TextBox)
        {
            var control = LiveProject.Place(new ISDBFieldControl { Name = field.FieldName, ControlType = type, CanBulkModify = true }, left, top, width, height);
            control.DBField = field;
            ProjectStore.Add(project, screen, control);
        }

        /// <summary>
        /// A display of database fields' values (text, or a picture for a photo).
        /// </summary>
        internal static void AddDisplay(ISProject project, ISObject layout, double left, double top, double width, double height, params ISDBField[] fields)
        {
            var display = LiveProject.Place(new ISDBFieldDisplay { Name = fields[0].FieldName }, left, top, width, height);
            var sources = new List<SourceField>();
            foreach (ISDBField field in fields)
            {
                sources.Add(new SourceField(field));
            }

            display.SourceFields = sources;
            ObjectState state = display.States[0];
            state.FillStyle = FillStyles.None;
            state.OutsideBorderWidth = 0;
            state.LabelColor = Color.FromRgb(0, 0, 0);
            ProjectStore.Add(project, layout, display);
        }
    }
}
