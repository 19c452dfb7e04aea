/*
 * Lists the single-card tags stored in the main database, shows and edits the details of the
 * selected tag, and adds, deletes, admits, discharges and reassigns tags. Every database read and
 * write goes through Session. Queries carry a query ID, and results and row changes come back as
 * Session events. Those events are handed to the form's thread with BeginInvoke and routed to
 * OnRefresh, LoadData, RowAdded, RowUpdated and RowDeleted. Writes never touch the grid directly;
 * the grid changes only when the matching database event returns. The grid is the shared state:
 * each row's Tag holds the token Guid, and a name cell of "Unassigned" marks a free tag. The
 * Admitting flag puts the details panel into entry mode and locks the grid until Apply or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.UIFramework;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The Tag editor for Brineno tags.
    /// </summary>
    public partial class BrinenoTagEditForm : Form
    {
        /// <summary>
        /// Constructor for this class
        /// </summary>
        /// <param name="session">Current session</param>
        public BrinenoTagEditForm(SessionInfo session)
        {
            // Must run first, because every later line uses the controls it creates.
            InitializeComponent();
            // Shows month/day/year with a 12-hour time and AM/PM.
            admissionDatePicker.CustomFormat = "MM/dd/yyyy h:mm tt";
            Session = session;
            // These handlers may be called off the UI thread, so each one only queues work with
            // BeginInvoke. OnFormClosing removes them again.
            Session.DBTableData += OnDBTableData;
            Session.DBRowAdded += OnDBRowAdded;
            Session.DBRowUpdated += OnDBRowUpdated;
            Session.DBRowDeleted += OnDBRowDeleted;
            // The grid is still empty here, so only the no-selection case applies: Admit is
            // enabled and the detail fields are disabled.
            EnableControls();
            bool anyBrinenoLSReceivers = false; 
            foreach (ISDriver driver in Session.Project.Root_Drivers)
            {
                // Receivers whose driver type ends in ISBrinenoLSDriver decide whether the
                // download group is shown. Every driver whose type contains ISBrineno is offered
                // as an area.
                anyBrinenoLSReceivers |= driver.GetType().Name.EndsWith("ISBrinenoLSDriver");
                if (driver.GetType().Name.Contains("ISBrineno"))
                {
                    downloadAreaCombo.Items.Add(new ComboItem(driver.Name, driver.ID));
                }
            }
            // Preselecting the first area gives OnDownload a SelectedItem. If no driver matched,
            // the combo stays empty.
            if (downloadAreaCombo.Items.Count > 0)
            {
                downloadAreaCombo.SelectedIndex = 0;
            }
            downloadGroup.Visible = anyBrinenoLSReceivers;
        }

        // Enable/disable logic for controls
        private void EnableControls()
        {
            // False both when no row is selected and when the selected row is free. The detail
            // fields therefore open only for assigned tags, unless Admitting is set. Example: a
            // free row is selected and Admitting is false, so Admit is on and Discharge and
            // Reassign are off. After OnAdmit, the edits, Apply and Cancel turn on and Admit turns
            // off.
            bool tagSelected = tagGrid.SelectedRows.Count > 0 && (string)tagGrid.SelectedRows[0].Cells[1].Value != "Unassigned";
            lastNameEdit.Enabled = tagSelected || Admitting;
            firstNameEdit.Enabled = tagSelected || Admitting;
            middleNameEdit.Enabled = tagSelected || Admitting;
            roomEdit.Enabled = tagSelected || Admitting;
            assignedToCombo.Enabled = tagSelected || Admitting;
            // The admission date is never user-editable. It is only set by OnAdmit and LoadData;
            // OnReassign reads it to carry the date over to the new tag.
            admissionDatePicker.Enabled = false;
            descriptionEdit.Enabled = tagSelected || Admitting;
            loadPhotoButton.Enabled = tagSelected || Admitting;
            deletePhotoButton.Enabled = tagSelected || Admitting;
            applyButton.Enabled = tagSelected || Admitting;
            cancelButton.Enabled = tagSelected || Admitting;
            // Admit is offered whenever no assigned tag is selected, including when nothing is
            // selected at all.
            admitButton.Enabled = !tagSelected && !Admitting;
            dischargeButton.Enabled = tagSelected && !Admitting;
            reassignButton.Enabled = tagSelected && !Admitting;
            bool assignedTagSelected = tagGrid.SelectedRows.Count > 0 && (string)tagGrid.SelectedRows[0].Cells[1].Value != "Unassigned";
            downloadGroup.Enabled = assignedTagSelected && !Admitting;
            // The && chain checks for a selected row before reading cell 3. AddTagGridRow always
            // fills that cell with a bool, so the cast holds.
            resetAlarmButton.Enabled = tagGrid.SelectedRows.Count > 0 && (bool)tagGrid.SelectedRows[0].Cells[3].Value && !Admitting;
            // Locking the grid and the view buttons keeps the selected row, the tag being
            // admitted, fixed until OnApply or OnCancel clears Admitting.
            tagGrid.Enabled = !Admitting;
            allTags.Enabled = !Admitting;
            assignedTags.Enabled = !Admitting;
            unassignedTags.Enabled = !Admitting;
        }

        // Closes tag setup
        private void OnClose(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which removes the Session event handlers.
            Close();
        }

        // Tag grid row selected
        private void OnSelectedTagChanged(object sender, EventArgs e)
        {
            // The request is asynchronous; its answer comes back through OnDBTableData to
            // LoadData. When the selection is cleared, for example by Rows.Clear in OnRefresh, the
            // request goes out with Guid.Empty.
            RequestTagData(SelectedTagID);
        }

        /// <summary>
        /// The first grid load waits for Shown. Its results are delivered with BeginInvoke on this
        /// form, which needs the window handle to exist.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            RefreshTagGrid();
        }    

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
 	        // Without these removals the session would keep invoking handlers on a closed form.
 	        Session.DBTableData -= OnDBTableData;
            Session.DBRowAdded -= OnDBRowAdded;
            Session.DBRowUpdated -= OnDBRowUpdated;
            Session.DBRowDeleted -= OnDBRowDeleted;
        }

        // Refresh the grid of tags
        private void RefreshTagGrid()
        {
            // The filter matches the values OnAddTags writes (site_code 0, card_format 26). Tags
            // numbered 256 or higher are stored but not listed. The All/Assigned/Unassigned view
            // is not part of the SQL; OnRefresh applies it.
            string tagQuery = "SELECT token_id, card_number, name_first, name_last, room, low_battery FROM \"extra\".\"SingleCard\" WHERE card_number < 256 AND site_code = 0 AND card_format = 26 ORDER BY card_number ASC";
            // The query ID "DCAVTagEditLoad" is how OnDBTableData recognises this answer and sends
            // it to OnRefresh.
            Session.DBSQLQuery(Session.Project.MainDatabase.ID, "DCAVTagEditLoad", tagQuery, null, null, 0, UInt32.MaxValue);
        }

        // New table data
        public void OnDBTableData(object sender, DBTableArgs args)
        {
            // BeginInvoke queues the work on the form's thread and returns at once, so the
            // session's event thread never touches controls.
            if (args.QueryID == "DCAVTagEditLoad")
            {
                BeginInvoke(new OnRefreshDelegate(OnRefresh), args.QueryID, args.Table, args.Columns, args.Rows);
            }
            else if (args.QueryID == "DCAVTagDetailsLoad" && args.Rows.Count > 0)
            {
                // Only the first row is used. A detail query that returns no rows is ignored, and
                // the panel keeps showing what it had.
                BeginInvoke(new LoadDataDelegate(LoadData), args.Columns, args.Rows[0]);
            }
        }

        // Row added to database
        public void OnDBRowAdded(object sender, DBRowArgs args)
        {
            // The success message is shown on the first SingleCard add from this session after
            // OnAddTags, then the count is reset so the rest of the batch does not repeat it. The
            // count is read on the event's thread; the box is shown on the form's.
            if (args.SessionID == Session.SessionID && args.Table == "SingleCard" && AddedCardCount != 0)
            {
                BeginInvoke(new Action<string>(text => MessageBox.Show(text)), String.Format("{0} Tag(s) added successfully.", AddedCardCount));
                AddedCardCount = 0;
            }
            // AllPersonnel and CardToken rows are forwarded too, but RowAdded only acts on
            // SingleCard, so they change nothing on this form.
            switch (args.Table)
            {
                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                    BeginInvoke(new RowAddedDelegate(RowAdded), args.Table, args.Columns, args.Values);
                    break;
                default:
                    break;
            }
        }

        // Row updated in database
        public void OnDBRowUpdated(object sender, DBRowArgs args)
        {
            // As with additions, only SingleCard updates reach the grid; RowUpdated ignores the
            // other two tables.
            switch (args.Table)
            {
                case "CardToken":
                case "AllPersonnel":
                case "SingleCard":
                    BeginInvoke(new RowUpdatedDelegate(RowUpdated), args.Table, args.Columns, args.Values);
                    break;
                default:
                    break;
            }
        }

        // Row deleted from database
        public void OnDBRowDeleted(object sender, DBRowArgs args)
        {
            // RowDeleted likewise acts only on SingleCard; deletions from the other tables are
            // forwarded and then ignored.
            switch (args.Table)
            {
                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                    BeginInvoke(new RowDeletedDelegate(RowDeleted), args.Table, args.Columns, args.Values);
                    break;
                default:
                    break;
            }
        }

        // Get tag information from database
        public void GetTagData(List<ColumnInfo> columns, List<object> row,
            out Guid tagID, out UInt64 tagNumber, out string lastName, out string firstName, out string room, out bool lowBattery)
        {
            // These locals receive the detail fields that the grid does not show; the short
            // overload discards them.
            string middleName;
            int assignedTo;
            DateTime admissionDate;
            string description;
            byte[] photo;
            GetTagData(columns, row,
                out tagID, out tagNumber, out lastName, out firstName,
                out middleName, out room, out lowBattery, out assignedTo, out admissionDate,
                out description, out photo);
        }

        /// <summary>
        /// Every output starts at a default, and then each column is matched by name. A row may
        /// therefore have any subset of columns, in any order. Example: an update carrying only
        /// token_id and low_battery sets those two, and lastName stays empty and assignedTo stays
        /// 1. Unboxing needs the exact stored types (long, Int16, bool, DateTime, byte[]); any
        /// other type throws InvalidCastException.
        /// </summary>
        public void GetTagData(List<ColumnInfo> columns, List<object> row,
            out Guid tagID, out UInt64 tagNumber, out string lastName, out string firstName, out string middleName, out string room, out bool lowBattery,
            out int assignedTo, out DateTime admissionDate, out string description, out byte[] photo)
        {
            tagID = Guid.Empty;
            tagNumber = 0;
            lastName = String.Empty;
            firstName = String.Empty;
            middleName = String.Empty;
            room = String.Empty;
            lowBattery = false;
            assignedTo = 1;
            admissionDate = new DateTime(2000, 1, 1, 0, 0, 0);
            description = String.Empty;
            photo = null;
            for (int i = 0; i < columns.Count; i++)
            {
                switch (columns[i].Name)
                {
                    case "token_id":
                        // A value that is not a Guid gives Guid.Empty instead of throwing.
                        tagID = row[i] is Guid ? (Guid)row[i] : Guid.Empty;
                        break;
                    case "card_number":
                        // Unboxing must use the exact boxed type, so the value is first unboxed as
                        // long and then converted. A direct (UInt64) cast of a boxed long would
                        // throw.
                        tagNumber = (UInt64)((long)row[i]);
                        break;
                    case "name_last":
                        // The string columns use "as", so a value that is not a string becomes
                        // null rather than throwing.
                        lastName = row[i] as string;
                        break;
                    case "name_first":
                        firstName = row[i] as string;
                        break;
                    case "name_middle":
                        middleName = row[i] as String;
                        break;
                    case "room":
                        room = row[i] as string;
                        break;
                    case "low_battery":
                        lowBattery = (bool)row[i];
                        break;
                    case "assigned_to":
                        // This is stored as the assignedToCombo index: LoadData selects it and
                        // UnloadData writes SelectedIndex back.
                        assignedTo = (Int16)row[i];
                        break;
                    case "admission_date":
                        admissionDate = (DateTime)row[i];
                        break;
                    case "notes":
                        description = row[i] as string;
                        break;
                    case "photo":
                        photo = (byte[])row[i];
                        break;
                }
            }
        }

        // Add row to tag table
        public void AddTagGridRow(Guid tagID, UInt64 tagNumber, string firstName, string lastName, string room, bool lowBattery)
        {
            // Cloning RowTemplate gives the row the grid's default settings. CreateCells then
            // builds one cell per grid column, and the values below can only be set after that.
            DataGridViewRow row = tagGrid.RowTemplate.Clone() as DataGridViewRow;
            // The token Guid rides on the row. SelectedTagID, RowUpdated, RowDeleted and
            // OnReassign all read it back.
            row.Tag = tagID;
            row.CreateCells(tagGrid);
            row.Cells[0].Value = tagNumber;
            // Free tags keep the bare marker so that EnableControls, OnReassign and OnRefresh can
            // compare against it. Example: "Smith" and "Ann" give "Smith, Ann".
            row.Cells[1].Value = (lastName == "Unassigned") ? lastName : lastName + ", " + firstName;
            row.Cells[2].Value = room;
            row.Cells[3].Value = lowBattery;
            tagGrid.Rows.Add(row);
        }

        // Refresh list of tags
        public void OnRefresh(string queryID, string table, List<ColumnInfo> columns, List<List<object>> rows)
        {
            // Captured before Rows.Clear, because clearing drops the selection.
            Guid selectedTagID = SelectedTagID;
            tagGrid.Rows.Clear();
            int unassignedTagCount = 0;
            int selectedRow = -1;
            for (int i = 0; i < rows.Count; i++)
            {
                List<object> row = rows[i];
                Guid tagID;
                UInt64 tagNumber;
                string lastName;
                string firstName;
                string room;
                bool lowBattery;
                GetTagData(columns, row, out tagID, out tagNumber, out lastName, out firstName, out room, out lowBattery);
                bool isUnassigned = lastName == "Unassigned";
                // The view filter is applied here on the client; every refresh fetches the same
                // full list.
                if (allTags.Checked || (assignedTags.Checked && !isUnassigned) || (unassignedTags.Checked && isUnassigned))
                {
                    AddTagGridRow(tagID, tagNumber, firstName, lastName, room, lowBattery);
                    if (tagID == selectedTagID)
                        selectedRow = tagGrid.Rows.Count - 1;
                }
                // Counted over every fetched row, not just the visible ones. Example: 10 rows, 3
                // of them free, give the labels All (10), Assigned (7) and Unassigned (3).
                if (isUnassigned)
                    unassignedTagCount++;
            }
            // The previous selection is restored only if that tag is still visible under the
            // current view.
            if (selectedRow != -1)
                tagGrid.Rows[selectedRow].Selected = true;
            allTags.Text = String.Format("All ({0})", rows.Count);
            assignedTags.Text = String.Format("Assigned ({0})", (rows.Count - unassignedTagCount));
            unassignedTags.Text = String.Format("Unassigned ({0})", unassignedTagCount);
            EnableControls();
        }

        /// <summary>
        /// Check for presense of a column in a database operation
        /// </summary>
        /// <param name="columns">List of columns involved in db operation</param>
        /// <param name="columnName">the name of a specific column in a database table to look for</param>
        /// <returns></returns>
        public bool HasColumn(List<ColumnInfo> columns, string columnName)
        {
            // Exact, case-sensitive name match by a linear scan over the column list.
            foreach(ColumnInfo col in columns)
            {
                if (col.Name == columnName)
                    return true;
            }
            return false;
        }

        // A row was added to the database
        public void RowAdded(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == "SingleCard")
            {
                // Only add the row when the columns needed for the grid are present
                if ((HasColumn(columns, "token_id")) &&
                    (HasColumn(columns, "card_number")) &&
                    (HasColumn(columns, "name_last")))
                {

                    Guid tagID;
                    UInt64 tagNumber;
                    string lastName;
                    string firstName;
                    string room;
                    bool lowBattery;
                    GetTagData(columns, row, out tagID, out tagNumber, out lastName, out firstName, out room, out lowBattery);
                    // The row is appended at the end of the grid. Sort order, the view filter and
                    // the radio-button counts are applied again only by the next RefreshTagGrid.
                    AddTagGridRow(tagID, tagNumber, firstName, lastName, room, lowBattery);
                }
            }
        }

        // A row was updated in the database
        public void RowUpdated(string table, List<ColumnInfo> columns, List<object> row)
        {
            switch (table)
            {
                case "SingleCard":
                    Guid tagID;
                    UInt64 tagNumber;
                    string lastName;
                    string firstName;
                    string room;
                    bool lowBattery;

                    // GetTagData leaves missing columns at their defaults, so each cell below is
                    // written only when its column is in the update. Example: OnResetBatteryAlarm
                    // sends only token_id and low_battery, so the name and room cells stay
                    // untouched.
                    GetTagData(columns, row, out tagID, out tagNumber, out lastName, out firstName, out room, out lowBattery);
                    for (int i = 0; i < tagGrid.Rows.Count; i++)
                    {
                        // Rows whose Tag is null are skipped before the Guid cast.
                        if (tagGrid.Rows[i].Tag != null && tagID == (Guid)tagGrid.Rows[i].Tag)
                        {
                            if (HasColumn(columns, "name_last"))
                            {
                                tagGrid.Rows[i].Cells[1].Value = lastName == "Unassigned" ? "Unassigned" : lastName + ", " + firstName;
                            }
                            if (HasColumn(columns, "room"))
                            {
                                 tagGrid.Rows[i].Cells[2].Value = room;
                            }
                            if (HasColumn(columns, "low_battery"))
                            {
                                tagGrid.Rows[i].Cells[3].Value = lowBattery;
                            }
                            // A name change to or from "Unassigned", or a new battery flag,
                            // changes which buttons apply to the selected row.
                            EnableControls();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        // A row was deleted from the database
        public void RowDeleted(string table, List<ColumnInfo> columns, List<object> row)
        {
            switch (table)
            {
                case "SingleCard":
                    if (HasColumn(columns, "token_id"))
                    {
                        // Finds where token_id sits in the column list, then removes the first
                        // grid row whose Tag Guid matches the value at that position.
                        for (int col = 0; col < columns.Count; col++)
                        {
                            if (columns[col].Name == "token_id")
                            {
                                for (int tag = 0; tag < tagGrid.Rows.Count; tag++)
                                {
                                    if ((Guid)tagGrid.Rows[tag].Tag == (Guid)row[col])
                                    {
                                        tagGrid.Rows.RemoveAt(tag);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        // Reload Patient information for the selected tag
        public void RequestTagData(Guid tagID)
        {
            // card_number is not requested, because the details panel does not show the tag
            // number.
            List<string> selectList = new List<string>()
            {
                "token_id", "name_last", "name_first", "name_middle", "notes", "room", "assigned_to", "admission_date", "low_battery", "photo", "photo_id"
            };
            List<ColumnInfo> whereColumns = new List<ColumnInfo>()
            {
                new ColumnInfo("token_id", FieldType.UUID, 0, true, false, UpdateFlags.None)
             };
            List<object> whereValues = new List<object>()
            {
                tagID
            };
            // Answers tagged "DCAVTagDetailsLoad" go to LoadData. If the selection changes
            // quickly, several answers can be in flight at once.
            Session.DBLoadRequest(Session.Project.MainDatabase.ID, "DCAVTagDetailsLoad", "extra", "SingleCard", selectList, whereColumns, whereValues, 0, 0, UInt32.MaxValue);
        }

        /// <summary>
        /// Loads the currently selected tag information from the database
        /// </summary>
        /// <param name="columns">List of columns to load</param>
        /// <param name="row">Current row being loaded</param>
        public void LoadData(List<ColumnInfo> columns, List<object> row)
        {
            Guid tagID;
            UInt64 tagNumber;
            string lastName;
            string firstName;
            string middleName;
            string room;
            bool lowBattery;
            int assignedTo;
            DateTime admissionDate;
            string description;
            byte[] photoBytes;

            GetTagData(columns, row, out tagID, out tagNumber, out lastName, out firstName, out middleName, out room, out lowBattery, out assignedTo, out admissionDate, out description, out photoBytes);

            // Stale answers are dropped. Example: the user selects tag A and then tag B; if A's
            // answer arrives after that, it no longer matches and is ignored.
            if (tagID != SelectedTagID)
                return;

            // If the selected tag is not assigned to anyone, show defaults
            if (lastName == String.Empty || lastName == "Unassigned")
            {
                lastName = String.Empty;
                firstName = String.Empty;
                middleName = String.Empty;
                room = string.Empty;
                // Index 1 while admitting matches what OnAdmit preselects. Otherwise index 0 and a
                // fixed placeholder date are shown.
                assignedTo = Admitting ? 1 : 0;
                admissionDate = Admitting ? DateTime.Now : new DateTime(2000, 1, 1, 0, 0, 0);
                description = String.Empty;
                photoBytes = null;
            }
            lastNameEdit.Text = lastName;
            firstNameEdit.Text = firstName;
            middleNameEdit.Text = middleName;
            roomEdit.Text = room;
            // The value must be -1 or a valid index into the five designer items, or ComboBox
            // throws ArgumentOutOfRangeException.
            assignedToCombo.SelectedIndex = assignedTo;
            admissionDatePicker.Value = admissionDate;
            descriptionEdit.Text = description;
            Image photo = null;
            // Null or empty photo data leaves photo null, which clears the picture box.
            if (photoBytes != null && photoBytes.Length > 0)
            {
                using (MemoryStream photoStream = new MemoryStream(photoBytes))
                {
                    try
                    {
                        // A copy, which does not depend on the stream closed below.
                        using (Image streamed = Image.FromStream(photoStream))
                            photo = new Bitmap(streamed);
                    }
                    catch (Exception exc)
                    {
                        // An undecodable photo is only logged to the console, and the box is
                        // cleared.
                        Console.WriteLine("Invalid image for Brineno photo" + exc.ToString());
                    }
                }
            }
            photoPictureBox.Image = photo;
            EnableControls();
        }

        /// <summary>
        /// Update database store with tag information
        /// </summary>
        /// <param name="discharge"></param>
        public void UnloadData(bool discharge = false)
        {
            if (discharge)
            {
                // Discharging writes "Unassigned" as the last name, which is the marker every
                // other method tests. It also clears the names, room and notes, and sets
                // assigned_to to 0, the admission date to now, and the photo to null with an empty
                // photo ID.
                UnloadData(SelectedTagID, "Unassigned", String.Empty, String.Empty, String.Empty, 0, System.DateTime.Now, String.Empty, null, Guid.Empty);
            }
            else
            {
                byte[] photoData = null;
                Guid photoID = Guid.Empty;
                // The displayed image is re-encoded as JPEG on every save, and a new photo ID is
                // made each time, even when the photo did not change.
                if (photoPictureBox.Image != null)
                {
                    using (MemoryStream photoStream = new MemoryStream())
                    {
                        using (Bitmap photoBitmap = new Bitmap(photoPictureBox.Image))
                        {
                            photoBitmap.Save(photoStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                            photoData = photoStream.ToArray();
                            photoID = Guid.NewGuid();
                        }
                    }
                }
                // With nothing selected in the combo, SelectedIndex is -1, and -1 is stored.
                Int16 assignedTo = (Int16)assignedToCombo.SelectedIndex;
                UnloadData(SelectedTagID, lastNameEdit.Text, firstNameEdit.Text, middleNameEdit.Text, roomEdit.Text, assignedTo, admissionDatePicker.Value, 
                    descriptionEdit.Text, photoData, photoID);
            }
        }

        /// <summary>
        /// Perform the actual database operation
        /// </summary>
        /// <param name="tokenID"></param>
        /// <param name="lastName"></param>
        /// <param name="firstName"></param>
        /// <param name="middleName"></param>
        /// <param name="room"></param>
        /// <param name="assignedTo"></param>
        /// <param name="admissionDate"></param>
        /// <param name="description"></param>
        /// <param name="photo"></param>
        /// <param name="photoID"></param>
        public void UnloadData(Guid tokenID, string lastName, string firstName, string middleName, string room, 
            Int16 assignedTo, DateTime admissionDate, string description, byte[] photo, Guid photoID)
        {
              // Columns and values match by position. token_id comes first and identifies the row
              // to update. Any added column needs its value at the same position in the list
              // below.
              List<ColumnInfo> columns = new List<ColumnInfo>()
                {
                    new ColumnInfo("token_id", FieldType.UUID, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("name_last", FieldType.String, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("name_first", FieldType.String, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("name_middle", FieldType.String, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("room", FieldType.String, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("assigned_to", FieldType.Int16, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("admission_date", FieldType.DateTime, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("notes", FieldType.String, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("photo", FieldType.Json, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("photo_id", FieldType.UUID, 0, true, false, UpdateFlags.None)
                };
                List<object> values = new List<object>()
                {
                    tokenID, lastName, firstName, middleName, room, assignedTo, admissionDate,
                    description, photo, photoID
                };
                // Nothing on the form changes here; the grid follows when OnDBRowUpdated reports
                // the update and RowUpdated applies it.
                Session.DBUpdateRow(Session.Project.MainDatabase.ID, "extra", "SingleCard", columns, values);
        }

        /// <summary>
        /// Starts entry mode for the selected free tag. Setting Admitting makes EnableControls lock
        /// the grid, so the selected row stays the one OnApply writes to.
        /// </summary>
        private void OnAdmit(object sender, EventArgs e)
        {
            Admitting = true;
            assignedToCombo.SelectedIndex = 1;
            admissionDatePicker.Value = System.DateTime.Now;
            EnableControls();
        }

        private void OnDischarge(object sender, EventArgs e)
        {
            // Reads the selected row's cells. The Discharge button is only enabled when an
            // assigned row is selected, so a row is there.
            UInt64 tagNumber = (UInt64)tagGrid.SelectedRows[0].Cells[0].Value;
            string name = (string)tagGrid.SelectedRows[0].Cells[1].Value;
            string room = (string)tagGrid.SelectedRows[0].Cells[2].Value;
            if (MessageBox.Show(
                String.Format("Are you sure you want to unassign Tag #{0} for \r\n\r\nName: {1}\r\nRoom: {2}", 
                tagNumber, name, room),
                "Unassign Tag", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Writes the cleared values to the selected tag. The grid and detail fields change
                // only when the update event comes back.
                UnloadData(true);
                EnableControls();
            }
        }

        private void OnReassign(object sender, EventArgs e)
        {
            // Only rows present in the grid are collected, so the offered list depends on the
            // current view filter.
            List<UInt64> unassignedTags = new List<UInt64>();
            foreach (DataGridViewRow row in tagGrid.Rows)
            {
                if ((string)row.Cells[1].Value == "Unassigned")
                    unassignedTags.Add((UInt64)row.Cells[0].Value);
            }
            BrinenoTagReassignForm reassignForm = new BrinenoTagReassignForm(unassignedTags);
            if (reassignForm.ShowDialog(this) == DialogResult.OK)
            {
                if (MessageBox.Show("Are you sure?", "Reassign tag", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Text that is not a number throws FormatException, and a negative number
                    // throws OverflowException.
                    UInt64 tagNumber = Convert.ToUInt64(reassignForm.tagNumber.Text);
                    int newTagRow = -1;
                    for (int i = 0; i < tagGrid.Rows.Count; i++)
                    {
                        // The target must be in the grid and still free; otherwise the user gets
                        // the message below and nothing is written.
                        if (tagNumber == (UInt64)tagGrid.Rows[i].Cells[0].Value && tagGrid.Rows[i].Cells[1].Value.ToString() == "Unassigned")
                        {
                            newTagRow = i;
                            break;
                        }
                    }
                    if (newTagRow == -1)
                    {
                        MessageBox.Show(String.Format("Tag number {0} is not in the database or is currently assigned.", tagNumber));
                        return;
                    }
                    else
                    {
                        // The details are captured before the discharge, and the captured values
                        // are written to the new tag. That includes the admission date, so the
                        // original date carries over.
                        string lastName = lastNameEdit.Text;
                        string firstName = firstNameEdit.Text;
                        string middleName = middleNameEdit.Text;
                        string room = roomEdit.Text;
                        int assignedTo = assignedToCombo.SelectedIndex;
                        DateTime admissionDate = admissionDatePicker.Value;
                        string description = descriptionEdit.Text;
                        byte[] photoData = null;
                        Guid photoID = Guid.Empty;
                        if (photoPictureBox.Image != null)
                        {
                            using (MemoryStream photoStream = new MemoryStream())
                            {
                                using (Bitmap photoBitmap = new Bitmap(photoPictureBox.Image))
                                {
                                    // The photo is encoded once for the new tag, and the box is
                                    // cleared so it no longer shows the old tag's image.
                                    photoID = Guid.NewGuid();
                                    photoBitmap.Save(photoStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    photoData = photoStream.ToArray();
                                    photoPictureBox.Image = null;
                                }
                            }
                        }
                        // SelectedTagID still names the old tag here, so the old tag is cleared
                        // first and the captured details are then written to the new tag's Guid.
                        UnloadData(true);
                        UnloadData(
                            (Guid)tagGrid.Rows[newTagRow].Tag,
                            lastName,
                            firstName,
                            middleName,
                            room,
                            (short)assignedTo,
                            admissionDate,
                            description,
                            photoData,
                            photoID);
                    }
                }
            }
        }

        private void OnResetBatteryAlarm(object sender, EventArgs e)
        {
            // A partial update: RowUpdated sees only low_battery and token_id, so only the battery
            // cell changes.
            List<ColumnInfo> columns = new List<ColumnInfo>()
                {
                    new ColumnInfo("token_id", FieldType.UUID, 0, true, false, UpdateFlags.None),
                    new ColumnInfo("low_battery", FieldType.Bool, 0, true, false, UpdateFlags.None)
                };
            List<object> values = new List<object>()
                {
                    SelectedTagID,
                    false
                };
            Session.DBUpdateRow(Session.Project.MainDatabase.ID, "extra", "SingleCard", columns, values);
        }

        private void OnApply(object sender, EventArgs e)
        {
            // Last name and room are the two required fields, matching the "(Required)" labels;
            // Apply stops with a message when either is empty.
            if (lastNameEdit.Text == String.Empty || lastNameEdit.Text.Length == 0)
            {
                MessageBox.Show("Last Name is missing.");
                return;
            }
            if (roomEdit.Text == String.Empty || roomEdit.Text.Length == 0)
            {
                MessageBox.Show("Room must be filled in.");
                return;
            }
            // Admitting is cleared before the write, and EnableControls then unlocks the grid.
            // UnloadData writes to the selected row, which during admission is the free tag that
            // was selected.
            Admitting = false;
            UnloadData();
            EnableControls();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Admitting = false;
            // Reloading from the database throws away unsaved edits. With Admitting now false, a
            // free tag shows the defaults with combo index 0.
            RequestTagData(SelectedTagID);
            EnableControls();
        }

        private void OnLoadPhoto(object sender, EventArgs e)
        {
            // The dialog receives the current image.
            ImageCaptureForm capturePhotoForm = new ImageCaptureForm(photoPictureBox.Image);
            capturePhotoForm.ShowDialog(this);
            // The box takes whatever the dialog's Image holds afterwards; the dialog result is not
            // checked.
            photoPictureBox.Image = capturePhotoForm.Image;
        }

        private void OnDeletePhoto(object sender, EventArgs e)
        {
            photoPictureBox.Image = null;
        }

        private void OnAddTags(object sender, EventArgs e)
        {
            BrinenoAddTagsForm addTagsForm = new BrinenoAddTagsForm();
            if (addTagsForm.ShowDialog(this) == DialogResult.OK)
            {
                List<UInt64> values = new List<ulong>();
                // One of three modes: a single number, an inclusive range, or a comma-separated
                // list.
                if (addTagsForm.addOneTag.Checked)
                {
                    values.Add(Convert.ToUInt64(addTagsForm.singleTag.Text));
                }
                else if (addTagsForm.addTagRange.Checked)
                {
                    UInt64 fromNumber = Convert.ToUInt64(addTagsForm.from.Text);
                    UInt64 toNumber = Convert.ToUInt64(addTagsForm.to.Text);
                    // Inclusive at both ends. Example: from 5 to 8 gives 5, 6, 7 and 8. A start
                    // above the end adds nothing.
                    for (UInt64 num = fromNumber; num <= toNumber; num++)
                    {
                        values.Add(num);
                    }
                }
                else
                {
                    // Only the list mode skips duplicates and zero. Example: "3,3,0,7" gives 3 and
                    // 7. A piece that is not a number throws FormatException.
                    string[] valueList = addTagsForm.tagList.Text.Split(',');
                    foreach (string value in valueList)
                    {
                        UInt64 tagNumber = Convert.ToUInt64(value);
                        bool found = false;
                        foreach (UInt64 existingValue in values)
                        {
                            found |= existingValue == tagNumber;
                        }
                        if (!found && tagNumber > 0)
                        {
                            values.Add(tagNumber);
                        }
                    }
                }
                // All inserts go into one transaction. Each new row gets a new token Guid and the
                // values RefreshTagGrid filters on, with "Unassigned" as its last name.
                Session.DBStartTransaction();
                foreach (UInt64 value in values)
                {
                    Session.DBAddRow(Session.Project.MainDatabase.ID, "extra", "SingleCard", 
                        new ColumnInfo[]
                        {
                            new ColumnInfo("token_id", FieldType.UUID, 0, true, false, UpdateFlags.None),
                            new ColumnInfo("card_number", FieldType.Int64, 0, true, false, UpdateFlags.None),
                            new ColumnInfo("site_code", FieldType.Int64, 0, true, false, UpdateFlags.None),
                            new ColumnInfo("card_format", FieldType.Byte, 0, true, false, UpdateFlags.None),
                            new ColumnInfo("name_last", FieldType.String, 0, true, false, UpdateFlags.None)
                        },
                        new object[]
                        {
                            Guid.NewGuid(),
                            (Int64)value,
                            (Int64)0,
                            (Byte)26,
                            "Unassigned",
                        });
                }
                // Set before the transaction completes, so the count is already in place when
                // OnDBRowAdded reports the added rows.
                AddedCardCount = values.Count;
                Session.DBTransactionComplete();
            }
        }

        private void OnDeleteTag(object sender, EventArgs e)
        {
            // With nothing selected there is no row to read, so the method returns.
            if (tagGrid.SelectedRows.Count == 0)
                return;
            UInt64 tagNumber = (UInt64)tagGrid.SelectedRows[0].Cells[0].Value;
            string name = (string)tagGrid.SelectedRows[0].Cells[1].Value;
            string room = (string)tagGrid.SelectedRows[0].Cells[2].Value;
            if (MessageBox.Show(
                String.Format("Are you sure you want to Delete Tag #{0} for\r\n\r\nName: {1}\r\nRoom: {2}",
                tagNumber, name, room),
                "Unassign Tag", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Deletes by token Guid only. The grid row goes away when OnDBRowDeleted reports
                // the deletion and RowDeleted removes it.
                Session.DBDeleteRow(Session.Project.MainDatabase.ID, "extra", "SingleCard", 
                    new ColumnInfo[]
                    {
                        new ColumnInfo("token_id", FieldType.UUID, 0, true, false, UpdateFlags.None),
                    },
                    new object[]
                    {
                        SelectedTagID
                    });
            }
        }

        private void OnSelectedViewChanged(object sender, EventArgs e)
        {
            // Switching views raises CheckedChanged on both the button being unchecked and the one
            // being checked, so each switch sends the same query twice.
            RefreshTagGrid();
        }

        private void OnDownload(object sender, EventArgs e)
        {
            // The combo's ComboItem carries the driver ID as its Value, which is cast to uint
            // here. The download group is enabled only when an assigned tag is selected.
            uint brinenoLSReceiverID = (uint)((ComboItem)downloadAreaCombo.SelectedItem).Value;
            Session.DownloadCard(Guid.Empty, SelectedTagID, brinenoLSReceiverID);
        }

        /// <summary>
        /// Is a new tag holder being admitted?
        /// </summary>
        public bool Admitting { get; set; }

        /// <summary>
        /// Number of tags just added, reported once the database confirms them
        /// </summary>
        public int AddedCardCount { get; set; }

        /// <summary>
        /// Get the selected tag ID
        /// </summary>
        public Guid SelectedTagID
        {
            // Returns the Guid stored in the selected row's Tag by AddTagGridRow, or Guid.Empty
            // when no row is selected.
            get
            {
                if (tagGrid.SelectedRows.Count > 0)
                {
                    return (Guid)tagGrid.SelectedRows[0].Tag;        
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Get the session info.
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// These delegate types match the signatures of LoadData, OnRefresh, RowAdded, RowDeleted
        /// and RowUpdated, so the Session event handlers can pass those methods to BeginInvoke.
        /// </summary>
        public delegate void LoadDataDelegate(List<ColumnInfo> columns, List<object> row);
        public delegate void OnRefreshDelegate(string queryID, string table, List<ColumnInfo> columns, List<List<object>> rows);
        public delegate void RowAddedDelegate(string table, List<ColumnInfo> columns, List<object> row);
        public delegate void RowDeletedDelegate(string table, List<ColumnInfo> columns, List<object> row);
        public delegate void RowUpdatedDelegate(string table, List<ColumnInfo> columns, List<object> row);
    }
}
