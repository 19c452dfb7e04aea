using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.UIFramework;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISDBFieldControl: shows and edits one database field. The edit
    /// control is a ComboBox for combo fields, a PictureBox for photo fields, a three-state
    /// CheckBox for Boolean fields and a TextBox otherwise.
    /// </summary>
    public class DatabaseField : CustomControl
    {
        /// <summary>
        /// Marshals AddComboValues onto the control's thread.
        /// </summary>
        private delegate void AddComboValuesDelegate(List<List<object>> rows);

        /// <summary>
        /// Raised when the user changes the field's value.
        /// </summary>
        public event EventHandler<ValueChangedArgs> ValueChanged = delegate { };

        /// <summary>
        /// The screen object this control shows.
        /// </summary>
        public ISDBFieldControl FieldControl
        {
            get { return this.ScreenObject as ISDBFieldControl; }
        }

        /// <summary>
        /// The control that edits the value (a ComboBox for combo fields).
        /// </summary>
        public Control EditControl { get; private set; }

        /// <summary>
        /// Whether a photo field may be changed.
        /// </summary>
        public bool AllowPhotoEdit { get; private set; }

        /// <summary>
        /// Whether the user changed the value since it was last set or cleared.
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// The type of the field's values.
        /// </summary>
        private FieldType FieldType { get; set; }

        /// <summary>
        /// The photo shown by a photo field, as stored.
        /// </summary>
        private byte[] Photo { get; set; }

        /// <summary>
        /// While true, changes of the edit control are made by code and are not the user's.
        /// </summary>
        private bool Loading { get; set; }

        /// <summary>
        /// Query ID of the request for the values a combo field offers; null when none is
        /// pending.
        /// </summary>
        private string ComboQueryID { get; set; }

        /// <summary>
        /// Constructor: builds the edit control that suits the field.
        /// </summary>
        public DatabaseField(SessionInfo session, ISScreenObject screenObject, bool allowPhotoEdit) :
            base(session, screenObject)
        {
            this.AllowPhotoEdit = allowPhotoEdit;
            this.BackColor = SystemColors.Control;

            ISDBField field = this.FieldControl != null ? this.FieldControl.DBField : null;
            this.FieldType = field != null ? field.FieldType : FieldType.String;

            if (this.FieldControl != null && this.FieldControl.ControlType == DBControlType.ComboBox)
            {
                ComboBox comboBox = new ComboBox();
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                // Callers read Items[0] for a default, so a combo always holds an item.
                if (this.FieldType == FieldType.Boolean)
                {
                    comboBox.Items.Add(new ComboItem("No", false));
                    comboBox.Items.Add(new ComboItem("Yes", true));
                }
                else
                {
                    object defaultValue = DatabaseMessageBase.GetDefaultValue(this.FieldType);
                    comboBox.Items.Add(new ComboItem(FormatValue(defaultValue), defaultValue));
                }
                comboBox.SelectedIndexChanged += this.OnUserChange;
                this.EditControl = comboBox;
                this.HandleCreated += this.OnRequestComboValues;
            }
            else if (IsPhotoField(field))
            {
                PictureBox pictureBox = new PictureBox();
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                pictureBox.BorderStyle = BorderStyle.FixedSingle;
                pictureBox.DoubleClick += this.OnEditPhoto;
                this.EditControl = pictureBox;
            }
            else if (this.FieldType == FieldType.Boolean)
            {
                CheckBox checkBox = new CheckBox();
                // The third state is "no value": a cleared field, or no criterion when searching.
                checkBox.ThreeState = true;
                checkBox.CheckState = CheckState.Indeterminate;
                checkBox.Text = field != null ? field.Name : string.Empty;
                checkBox.CheckStateChanged += this.OnUserChange;
                this.EditControl = checkBox;
            }
            else
            {
                TextBox textBox = new TextBox();
                // A field drawn taller than two lines of text edits several lines.
                textBox.Multiline = screenObject.Height >= 2 * textBox.Font.Height + 8;
                if (textBox.Multiline)
                    textBox.ScrollBars = ScrollBars.Vertical;
                textBox.TextChanged += this.OnUserChange;
                this.EditControl = textBox;
            }

            this.EditControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.EditControl);
            if (field != null)
                this.ToolTip.SetToolTip(this.EditControl, field.Name);

            // Fields show the record read-only until the grid's add, edit or search enables them.
            this.SetEnabled(false);
        }

        /// <summary>
        /// Whether a field holds a photo: binary data (mapped to Json) named like a photo.
        /// </summary>
        private static bool IsPhotoField(ISDBField field)
        {
            if (field == null || field.FieldType != FieldType.Json || field.FieldName == null)
                return false;
            string name = field.FieldName.ToLowerInvariant();
            return name.Contains("photo") || name.Contains("image") || name.Contains("picture");
        }

        /// <summary>
        /// The text a value is shown as: dates to the second, binary data not at all.
        /// </summary>
        internal static string FormatValue(object value)
        {
            if (value == null || value is DBNull || value is byte[])
                return string.Empty;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
            if (value is bool)
                return (bool)value ? "Yes" : "No";
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns the value shown. A blank or unreadable entry is null, except that a blank text
        /// field is an empty string when not searching.
        /// </summary>
        public override object GetValue(bool searching = false)
        {
            if (this.EditControl is ComboBox)
            {
                ComboItem item = ((ComboBox)this.EditControl).SelectedItem as ComboItem;
                return item != null ? item.Value : null;
            }
            if (this.EditControl is PictureBox)
                return this.Photo;
            if (this.EditControl is CheckBox)
            {
                CheckBox checkBox = (CheckBox)this.EditControl;
                if (checkBox.CheckState == CheckState.Indeterminate)
                    return null;
                return checkBox.Checked;
            }
            return ParseValue(this.EditControl.Text, this.FieldType, searching);
        }

        /// <summary>
        /// Reads typed text as a value of the field's type; null when blank or unreadable.
        /// </summary>
        private static object ParseValue(string text, FieldType fieldType, bool searching)
        {
            if (string.IsNullOrWhiteSpace(text))
                return fieldType == FieldType.String && !searching ? string.Empty : null;
            text = text.Trim();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                switch (fieldType)
                {
                    case FieldType.Boolean:
                        return text == "1" || text.Equals("yes", StringComparison.OrdinalIgnoreCase) || bool.Parse(text);
                    case FieldType.Byte:
                        return byte.Parse(text, culture);
                    case FieldType.INT8:
                        return sbyte.Parse(text, culture);
                    case FieldType.Int16:
                        return short.Parse(text, culture);
                    case FieldType.UInt16:
                        return ushort.Parse(text, culture);
                    case FieldType.Int32:
                        return int.Parse(text, culture);
                    case FieldType.UINT32:
                        return uint.Parse(text, culture);
                    case FieldType.Int64:
                        return long.Parse(text, culture);
                    case FieldType.UInt64:
                        return ulong.Parse(text, culture);
                    case FieldType.Float:
                        return double.Parse(text, culture);
                    case FieldType.DateTime:
                        return DateTime.Parse(text, culture);
                    case FieldType.Time:
                    case FieldType.Duration:
                        return TimeSpan.Parse(text, culture);
                    case FieldType.Guid:
                        return new Guid(text);
                    default:
                        return text;
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a value (null or DBNull shows blank); not a change by the user.
        /// </summary>
        public override void SetValue(object value)
        {
            this.Loading = true;
            try
            {
                if (value is DBNull)
                    value = null;
                if (this.EditControl is ComboBox)
                {
                    ComboBox comboBox = (ComboBox)this.EditControl;
                    comboBox.SelectedIndex = value == null ? -1 : this.FindComboItem(value, true);
                }
                else if (this.EditControl is PictureBox)
                {
                    this.Photo = value as byte[];
                    this.ShowPhoto();
                }
                else if (this.EditControl is CheckBox)
                {
                    CheckBox checkBox = (CheckBox)this.EditControl;
                    if (value == null)
                        checkBox.CheckState = CheckState.Indeterminate;
                    else
                        checkBox.CheckState = Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? CheckState.Checked : CheckState.Unchecked;
                }
                else
                {
                    this.EditControl.Text = FormatValue(value);
                }
                this.Modified = false;
            }
            finally
            {
                this.Loading = false;
            }
        }

        /// <summary>
        /// Blanks the field (a new record, or search criteria to enter); not a change by the user.
        /// </summary>
        public void ClearValue()
        {
            this.SetValue(null);
        }

        /// <summary>
        /// Index of the combo item holding value; with add set, a missing value is appended.
        /// </summary>
        private int FindComboItem(object value, bool add)
        {
            ComboBox comboBox = (ComboBox)this.EditControl;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                ComboItem item = comboBox.Items[i] as ComboItem;
                if (item != null && item.Value != null && item.Value.Equals(value))
                    return i;
            }
            return add ? comboBox.Items.Add(new ComboItem(FormatValue(value), value)) : -1;
        }

        /// <summary>
        /// Shows Photo in the picture box; bytes that are not an image show nothing.
        /// </summary>
        private void ShowPhoto()
        {
            PictureBox pictureBox = (PictureBox)this.EditControl;
            Image old = pictureBox.Image;
            pictureBox.Image = null;
            if (old != null)
                old.Dispose();
            if (this.Photo == null || this.Photo.Length == 0)
                return;
            try
            {
                using (MemoryStream stream = new MemoryStream(this.Photo))
                using (Image image = Image.FromStream(stream))
                {
                    // A copy, so the image does not depend on the closed stream.
                    pictureBox.Image = new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                pictureBox.Image = null;
            }
        }

        /// <summary>
        /// A change of the edit control: marks the field modified and tells the listeners,
        /// unless code made the change.
        /// </summary>
        private void OnUserChange(object sender, EventArgs e)
        {
            if (this.Loading)
                return;
            this.Modified = true;
            this.ValueChanged(this, new ValueChangedArgs(this.FieldControl, this.GetValue()));
        }

        /// <summary>
        /// Double-click on an enabled photo field that may be edited: the image capture dialog
        /// takes or changes the photo, which is stored as PNG.
        /// </summary>
        private void OnEditPhoto(object sender, EventArgs e)
        {
            PictureBox pictureBox = (PictureBox)this.EditControl;
            if (!this.AllowPhotoEdit || !pictureBox.Enabled)
                return;
            using (ImageCaptureForm form = new ImageCaptureForm(pictureBox.Image))
            {
                form.ShowDialog(this.FindForm());
                Image image = form.Image;
                if (image == null || image == pictureBox.Image)
                    return;
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, ImageFormat.Png);
                    this.Photo = stream.ToArray();
                }
            }
            this.Loading = true;
            this.ShowPhoto();
            this.Loading = false;
            this.OnUserChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Once the control has a window, a combo field (other than Yes/No) asks the database for
        /// the values its column holds, so they can be chosen. Not on a design surface.
        /// </summary>
        private void OnRequestComboValues(object sender, EventArgs e)
        {
            ISDBField field = this.FieldControl != null ? this.FieldControl.DBField : null;
            if (this.FieldType == FieldType.Boolean || field == null || field.Parent == null || this.ComboQueryID != null ||
                this.Session == null || this.Session.Project == null || this.Session.Project.MainDatabase == null)
                return;
            for (Control parent = this.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is DesignPanel)
                    return;
            }

            ISDBTable table = field.Parent;
            string source = string.IsNullOrEmpty(table.Schema) ? QuoteName(table.Table) : QuoteName(table.Schema) + "." + QuoteName(table.Table);
            string column = QuoteName(field.FieldName);
            this.ComboQueryID = "DatabaseField" + this.ScreenObject.ID.ToString(CultureInfo.InvariantCulture);
            this.Session.DBTableData += this.OnComboValues;
            this.Session.DBSQLQuery(this.Session.Project.MainDatabase.ID, this.ComboQueryID,
                "SELECT DISTINCT " + column + " FROM " + source + " WHERE " + column + " IS NOT NULL ORDER BY 1");
        }

        /// <summary>
        /// A name quoted for SQL, e.g. card"format becomes "card""format".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Session.DBTableData handler: the answer to the combo values request.
        /// </summary>
        private void OnComboValues(object sender, DBTableArgs args)
        {
            if (args.QueryID != this.ComboQueryID || args.Rows == null)
                return;
            if (sender is SessionInfo)
                ((SessionInfo)sender).DBTableData -= this.OnComboValues;
            if (this.IsHandleCreated && !this.IsDisposed)
                this.BeginInvoke(new AddComboValuesDelegate(this.AddComboValues), args.Rows);
        }

        /// <summary>
        /// Adds the values of the first column of rows that the combo does not hold yet.
        /// </summary>
        private void AddComboValues(List<List<object>> rows)
        {
            if (!(this.EditControl is ComboBox))
                return;
            foreach (List<object> row in rows)
            {
                if (row != null && row.Count > 0 && row[0] != null && !(row[0] is DBNull))
                    this.FindComboItem(row[0], true);
            }
        }

        /// <summary>
        /// Stops listening for the combo values with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Session != null)
                this.Session.DBTableData -= this.OnComboValues;
            base.Dispose(disposing);
        }
    }
}
