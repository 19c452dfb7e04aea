// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): what the starting project needs for the Live View.
using System.Collections.Generic;
using System.Windows;
using CaldaVan.ISTree;
using Color = System.Windows.Media.Color;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// Adds the Live View's screens: on "Main Screen" indicators of "Point 1" and "Point 2"
    /// (grey while low; red, flashing yellow, while high; a click opens the point's alarm) and
    /// buttons that show "Database Screen", open the pop-up screen "Popup 1" and the pop-up queue
    /// "Popup Queue 1", a list of the screens and the card activity of "Reader 1"; on "Database
    /// Screen" a grid of extra."AllPersonnel" with its field controls and buttons for its record
    /// commands; on "Video Screen" the video of "Camera 1".
    /// </summary>
    public static class LiveProject
    {
        /// <summary>
        /// Adds "Point 2" (its alarms require a report: it has operator instructions), the
        /// screens, the pop-up screen and queue, and sets the alarm queue layout to acknowledge
        /// in the dialog and then clear with the comment.
        /// </summary>
        public static void Add(ISProject project)
        {
            ISIOPoint point1 = project.FindChild<ISIOPoint>("Point 1", true);
            ISRTU panel = point1.FindParent<ISRTU>();
            ISIOPoint point2 = ProjectStore.Add(project, panel, new ISIOPoint
            {
                Name = "Point 2",
                HighQueueLabel = "High",
                LowQueueLabel = "Low",
                OperatorInstructions = "Send a guard to Point 2 and report what was found.",
            });

            ISIMLayout layout = project.FindChild<ISIMLayout>("Alarm Queue", true);
            layout.AckOperation = AckOperation.Ack;
            layout.ClearOperation = ClearOperation.ClearComment;
            layout.ResponseComments = new List<string> { "Checked on site, all in order.", "False alarm." };

            ISScreen main = project.FindChild<ISScreen>("Main Screen", true);
            ISScreen database = ProjectStore.Add(project, main.Parent, new ISScreen { Name = "Database Screen" });
            ISPopupScreen popup = ProjectStore.Add(project, project.Root_PopupScreens, new ISPopupScreen { Name = "Popup 1" });
            ISPopupQueue queue = ProjectStore.Add(project, project.Root_PopupQueues, new ISPopupQueue { Name = "Popup Queue 1", PopupX = 200, PopupY = 200 });

            AddLabel(project, main, "Main Screen", 20, 20, 300);
            AddIndicator(project, main, point1, 40, 70);
            AddIndicator(project, main, point2, 240, 70);
            AddButton(project, main, "Database Screen", 40, 180, Action(ActionType.ATScreenChange, database, null));
            ObjectState popupState = AddButton(project, main, "Open Popup", 240, 180, Action(ActionType.ATPopup, popup, null)).States[0];
            popupState.PopUpX = 300;
            popupState.PopUpY = 300;
            AddButton(project, main, "Open Popup Queue", 440, 180, Action(ActionType.ATPopup, queue, null));
            ProjectStore.Add(project, main, Place(new ISScreenListControl { Name = "Screen List" }, 660, 70, 200, 150));

            ISScreen video = ProjectStore.Add(project, main.Parent, new ISScreen { Name = "Video Screen" });
            AddLabel(project, video, "Video Screen", 20, 20, 300);
            ProjectStore.Add(project, video, Place(new ISVideoDisplay { Name = "Camera 1 Display", Camera = project.FindChild<ISGenProtoCamera>("Camera 1", true) }, 20, 60, 320, 240));
            AddButton(project, video, "Main Screen", 20, 320, Action(ActionType.ATScreenChange, main, null));

            AddLabel(project, popup, "Pop-up screen", 20, 20, 300);
            AddIndicator(project, popup, point1, 20, 60);
        }

        /// <summary>
        /// Fills "Database Screen": a grid of extra."AllPersonnel", field controls linked to it,
        /// and a button per record command (once the tables are described).
        /// </summary>
        public static void AddDatabaseScreen(ISProject project)
        {
            ISScreen screen = project.FindChild<ISScreen>("Database Screen", true);
            ISDBTable personnel = null;
            foreach (ISObject folder in project.MainDatabase)
            {
                foreach (ISObject child in folder)
                {
                    ISDBTable table = child as ISDBTable;
                    personnel = table != null && table.Schema == "extra" && table.Table == "AllPersonnel" ? table : personnel;
                }
            }

            if (screen == null || personnel == null || screen.Count > 0)
            {
                return;
            }

            AddLabel(project, screen, "Database Screen", 20, 20, 300);
            ISDBGridControl grid = Place(new ISDBGridControl { Name = "Personnel Grid", Table = personnel }, 20, 60, 480, 240);
            grid.DBFields = new List<DBField>
            {
                new DBField(personnel.GetField("name_first"), 120, true, null),
                new DBField(personnel.GetField("name_last"), 120, true, null),
                new DBField(personnel.GetField("notes"), 200, true, null),
            };
            ProjectStore.Add(project, screen, grid);

            int y = 60;
            foreach (string[] field in new[] { new[] { "First Name", "name_first" }, new[] { "Last Name", "name_last" }, new[] { "Notes", "notes" } })
            {
                AddLabel(project, screen, field[0], 520, y, 100);
                var control = Place(new ISDBFieldControl { Name = field[1], ControlType = DBControlType.TextBox }, 630, y, 220, 22);
                control.DBField = personnel.GetField(field[1]);
                ProjectStore.Add(project, screen, control);
                y += 30;
            }

            // The value that the Filter button looks for: FilterEqual takes a node's name.
            AddLabel(project, screen, "Filter value:", 520, 160, 100);
            AddLabel(project, screen, "Smith", 630, 160, 100);

            int x = 20;
            foreach (string[] command in new[]
            {
                new[] { "Previous", "PrevRow" },
                new[] { "Next", "NextRow" },
                new[] { "Add", "Add" },
                new[] { "Edit", "Edit" },
                new[] { "Save", "Save" },
                new[] { "Cancel", "Cancel" },
                new[] { "Delete", "Delete" },
                new[] { "Search", "Search" },
            })
            {
                AddButton(project, screen, command[0], x, 320, Action(ActionType.ATDBGrid, grid, command[1])).Width = 80;
                x += 90;
            }

            AddButton(project, screen, "Filter: Smith", 20, 370,
                Action(ActionType.ATDBGrid, grid, "RemoveFilterActions"),
                Action(ActionType.ATDBGrid, grid, "BeginFilter name_last"),
                Action(ActionType.ATDBGrid, grid, "FilterEqual Smith"),
                Action(ActionType.ATDBGrid, grid, "Filter"));
            AddButton(project, screen, "Show All", 200, 370,
                Action(ActionType.ATDBGrid, grid, "RemoveFilterActions"),
                Action(ActionType.ATDBGrid, grid, "Filter"));
            AddButton(project, screen, "Main Screen", 380, 370, Action(ActionType.ATScreenChange, project.FindChild<ISScreen>("Main Screen", true), null));
        }

        /// <summary>
        /// Adds to "Main Screen" the card activity control of "Reader 1": four cells, each drawn
        /// with the card data screen "Card Activity" (the holder's name and card number), once
        /// the tables are described and the card data screens' folder is there.
        /// </summary>
        public static void AddCardActivity(ISProject project)
        {
            ISScreen main = project.FindChild<ISScreen>("Main Screen", true);
            ISPlaceholder screens = project.FindChild<ISPlaceholder>("Card Data Screens", true);
            ISDBTable personnel = project.MainDatabase.FindChild<ISDBTable>("AllPersonnel", true);
            ISDBTable token = project.MainDatabase.FindChild<ISDBTable>("CardToken", true);
            if (main == null || screens == null || personnel == null || token == null || main.FindChild<ISCardActivityControl>("Card Activity", false) != null)
            {
                return;
            }

            var cell = ProjectStore.Add(project, screens, new ISCardDataScreen { Name = "Card Activity", Width = 160, Height = 70, BackgroundColor = Color.FromRgb(255, 255, 255) });
            TokensProject.AddDisplay(project, cell, 4, 8, 152, 24, personnel.GetField("name_first"), personnel.GetField("name_last"));
            TokensProject.AddDisplay(project, cell, 4, 38, 152, 24, token.GetField("card_number"));
            ProjectStore.Add(project, main, Place(new ISCardActivityControl
            {
                Name = "Card Activity",
                Screen = cell,
                Reader = project.FindChild<ISReader>("Reader 1", true),
            }, 40, 250, 640, 70));
        }

        /// <summary>
        /// An action of a screen object's state.
        /// </summary>
        private static ActionItem Action(ActionType action, ISObject target, string value)
        {
            return new ActionItem { Action = action, Target = target, Value = value };
        }

        /// <summary>
        /// An indicator of a point: state 0 "Normal" (grey), state 1 "High" (red, while the point
        /// is high; flashes to state 2, yellow). A click on it while high opens the point's alarm.
        /// </summary>
        private static void AddIndicator(ISProject project, ISObject screen, ISIOPoint point, double left, double top)
        {
            var indicator = Place(new ISScreenObject { Name = point.Name + " Indicator" }, left, top, 160, 60);
            ObjectState normal = indicator.States[0];
            normal.Name = "Normal";
            normal.Label = point.Name;
            var high = new ObjectState { Name = "High", Label = point.Name + " HIGH", InteriorColor = Color.FromRgb(255, 0, 0), FlashToState = 3, FlashRate = 500 };
            high.ActiveExpression.Add(new Expression { Target = point, Operator = "=", Value = "1" });
            high.ActionArrays[0].Add(Action(ActionType.ATAlarmQueueSelect, point, null));
            var flash = new ObjectState { Name = "Flash", Label = point.Name + " HIGH", InteriorColor = Color.FromRgb(255, 255, 0) };
            indicator.States = new List<ObjectState> { normal, high, flash };
            ProjectStore.Add(project, screen, indicator);
        }

        /// <summary>
        /// A raised button whose Mouse Up runs the actions.
        /// </summary>
        private static ISScreenObject AddButton(ISProject project, ISObject screen, string text, double left, double top, params ActionItem[] actions)
        {
            var button = Place(new ISScreenObject { Name = text }, left, top, 160, 40);
            ObjectState state = button.States[0];
            state.Name = "Button";
            state.Label = text;
            state.ActionArrays[1].AddRange(actions);
            button.States = button.States;
            return ProjectStore.Add(project, screen, button);
        }

        /// <summary>
        /// A text label without border or fill, left aligned.
        /// </summary>
        internal static void AddLabel(ISProject project, ISObject screen, string text, double left, double top, double width)
        {
            var label = Place(new ISScreenObject { Name = text }, left, top, width, 22);
            ObjectState state = label.States[0];
            state.Label = text;
            state.LabelHorizJust = HorizontalAlignment.Left;
            state.FillStyle = FillStyles.None;
            state.OutsideBorderWidth = 0;
            ProjectStore.Add(project, screen, label);
        }

        /// <summary>
        /// Sets a screen object's box.
        /// </summary>
        internal static T Place<T>(T node, double left, double top, double width, double height) where T : ISScreenObject
        {
            node.Left = left;
            node.Top = top;
            node.Width = width;
            node.Height = height;
            return node;
        }
    }
}
