using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.DesktopClient;
using CaldaVan.ISTree;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// Edits the public properties of an object in a property grid. A project node is edited as
    /// a clone, which OK sends with Session.SaveChanges and Cancel discards. Any other object (a
    /// dialog model) is edited in place: OK keeps the changes for the caller to read, Cancel
    /// puts the property values back as they were.
    /// </summary>
    public class PropertiesForm : Form
    {
        private readonly PropertyGrid grid;

        private readonly Dictionary<PropertyInfo, object> initialValues = new Dictionary<PropertyInfo, object>();

        /// <summary>
        /// Lets the property grid pick nodes by name for every node-typed property, and starts
        /// the shared custom colours white.
        /// </summary>
        static PropertiesForm()
        {
            DropBoxColor = SystemColors.Window;
            CustomColors = new int[16];
            for (int index = 0; index < CustomColors.Length; index++)
                CustomColors[index] = 0xFFFFFF;
            TypeDescriptor.AddAttributes(typeof(ISObject), new TypeConverterAttribute(typeof(NodeConverter)));
        }

        /// <summary>
        /// Creates the form for an object, placed over the owner.
        /// </summary>
        public PropertiesForm(SessionInfo session, object editObject, Form owner)
        {
            this.Session = session;
            ISObject node = editObject as ISObject;
            if (node != null)
            {
                this.EditObject = session.Project.Clone(node, false);
            }
            else
            {
                this.EditObject = editObject;
                foreach (PropertyInfo property in editObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                        this.initialValues[property] = property.GetValue(editObject, null);
                }
            }

            string title = node != null ? node.Name + " Properties" : Regex.Replace(editObject.GetType().Name, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
            this.Text = title;
            this.ClientSize = new Size(420, 520);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            if (owner != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point(owner.Left + (owner.Width - this.Width) / 2, owner.Top + (owner.Height - this.Height) / 2);
            }

            Panel header = new Panel { Dock = DockStyle.Top, Height = 44 };
            PictureBox icon = new PictureBox { Dock = DockStyle.Left, Width = 44, SizeMode = PictureBoxSizeMode.CenterImage };
            header.Controls.Add(new Label { Text = title, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(this.Font, FontStyle.Bold) });
            header.Controls.Add(icon);
            LoadIconArgs iconArgs = new LoadIconArgs(this.EditObject, node != null ? node.ImageKey : editObject.GetType().Name);
            EventHandler<LoadIconArgs> loadIcon = LoadIcon;
            if (loadIcon != null)
                loadIcon(this, iconArgs);
            icon.Image = iconArgs.Result;

            this.grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = this.EditObject };

            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += this.OnOK;
            cancel.Click += this.OnCancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            this.CancelButton = cancel;

            this.Controls.Add(this.grid);
            this.Controls.Add(header);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Invokes <see cref="OnRefresh"/>.
        /// </summary>
        public delegate void OnRefreshDelegate(ISObject obj);

        /// <summary>
        /// Invokes <see cref="RefreshButtons"/>.
        /// </summary>
        public delegate void RefreshButtonsDelegate();

        /// <summary>
        /// Raised when a form needs its icon; the host sets Result.
        /// </summary>
        public static event EventHandler<LoadIconArgs> LoadIcon;

        /// <summary>
        /// Background colour of the drop boxes.
        /// </summary>
        public static Color DropBoxColor { get; set; }

        /// <summary>
        /// The design view, told through FormClosed(Form) when a form closes.
        /// </summary>
        public static object ParentObject { get; set; }

        /// <summary>
        /// The custom colours shared by the colour dialogs.
        /// </summary>
        public static int[] CustomColors { get; set; }

        /// <summary>
        /// The session of the edited object.
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// The object edited: the clone of a node, or the dialog model itself.
        /// </summary>
        public object EditObject { get; private set; }

        /// <summary>
        /// Colours a button (for example Salmon when a download is needed).
        /// </summary>
        public static void SetButtonColor(Button button, Color color)
        {
            button.BackColor = color;
            button.UseVisualStyleBackColor = color == SystemColors.ButtonFace;
        }

        /// <summary>
        /// Shows again the values after a node under the edited one changed.
        /// </summary>
        public void OnRefresh(ISObject obj)
        {
            this.grid.Refresh();
        }

        /// <summary>
        /// Shows again the values after the edited node changed on the server.
        /// </summary>
        public void RefreshButtons()
        {
            this.grid.Refresh();
        }

        /// <summary>
        /// Sets the named property of the edited object (index for indexed properties, else
        /// null) and shows the new value. Unknown or read-only names are ignored.
        /// </summary>
        public void UpdateData(string key, object value, object[] index)
        {
            PropertyInfo property = this.EditObject.GetType().GetProperty(key);
            if (property == null || property.GetSetMethod() == null)
                return;

            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
                value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            property.SetValue(this.EditObject, value, index);
            this.grid.Refresh();
        }

        /// <summary>
        /// Puts back the values of a dialog model that was not confirmed, and tells the design
        /// view that the form closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                foreach (KeyValuePair<PropertyInfo, object> entry in this.initialValues)
                    entry.Key.SetValue(this.EditObject, entry.Value, null);
            }

            ISDesignView designView = ParentObject as ISDesignView;
            if (designView != null)
                designView.FormClosed(this);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Checks the edited object with its Validate() (a node's, or a dialog model's that has
        /// one): a refusal is shown and the form stays open. Otherwise a node's clone is sent, or
        /// a dialog model that acts by itself is given the session through its Apply(SessionInfo).
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            string refusal = Refusal(this.EditObject);
            if (refusal != null)
            {
                MessageBox.Show(this, refusal, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ISObject node = this.EditObject as ISObject;
            MethodInfo apply = this.EditObject.GetType().GetMethod("Apply", new[] { typeof(SessionInfo) });
            if (node != null)
                this.Session.SaveChanges(node);
            else if (apply != null)
                apply.Invoke(this.EditObject, new object[] { this.Session });
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The messages of the object's Validate(), one a line; null when it has none or is valid.
        /// </summary>
        private static string Refusal(object editObject)
        {
            MethodInfo validate = editObject.GetType().GetMethod("Validate", Type.EmptyTypes);
            IEnumerable errors = validate == null ? null : validate.Invoke(editObject, null) as IEnumerable;
            List<string> lines = new List<string>();
            if (errors != null)
            {
                foreach (object error in errors)
                    lines.Add(error.ToString());
            }

            return lines.Count == 0 ? null : string.Join(Environment.NewLine, lines);
        }

        private void OnCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
