/*
 * Previews and prints a card's badge. A combo of accessible badge types selects an ISBadge, and
 * ISDraw paints one of its layouts into a panel from the card's column values. Layout 0 is shown
 * for the front and layout 1 for the back. SetControlValues and ValueChanged merge incoming column
 * values into Draw's column and row lists. GetControlValues and GetDefaultValues supply badge_id
 * for the "CardToken" table. Printing uses the same paint path, with PrintPageIndex overriding the
 * front or back choice until the last page is printed. Badge tree-node notifications are passed to
 * the UI thread to keep the combo list current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public class TokenBadgePage : TabPage, ITokenManagementPage
    {
        public delegate void AddNodeDelegate(ISObject added);
        public delegate void DeleteNodeDelegate(ISObject deleted);
        public delegate void NodeChangedDelegate(ISObject changed);

        private System.ComponentModel.IContainer components = null;

        private Label typeLabel;
        private ComboBox typeCombo;
        private Panel badgePanel;
        private GroupBox functionGroup;
        private Button printButton;
        private Button viewBackButton;

        public SessionInfo Session { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public ISDatabase Database { get; set; }

        public Guid PersonnelID { get; set; }
        public Guid TokenID { get; set; }

        public bool ShowFront { get; set; }
        /// <summary>
        /// A value of -1 means no printing is under way, so painting follows ShowFront. Otherwise
        /// it is the layout index of the page being printed.
        /// </summary>
        private int PrintPageIndex { get; set; }

        private Dictionary<ISScreenObject, CustomControl> CustomControls { get; set; }

        /// <summary>
        /// Holds parallel Columns and Row lists whose values the badge elements draw.
        /// </summary>
        private ISDraw Draw { get; set; }

        public TokenBadgePage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Badge")
        {
            InitializeComponent();

            Session = session;
            OutputDebugHandler = outputDebugHandler;
            Database = Session.Project.MainDatabase;

            // Each badge is listed by its Name property.
            typeCombo.DisplayMember = "Name";
            // Only badge types the session may access are offered; when none are accessible,
            // nothing is selected and cards are saved without a badge type.
            foreach (ISBadge badge in Session.Project.Root_Badges)
            {
                if (Session.HasAccess(badge))
                {
                    typeCombo.Items.Add(badge);
                }
            }
            if (typeCombo.Items.Count > 0)
                typeCombo.SelectedIndex = 0;

            ShowFront = true;

            Draw = new ISDraw(Session, true);

            // Every invalidation of the panel repaints it through OnBadgePaint.
            badgePanel.Paint += new PaintEventHandler(OnBadgePaint);

            PrintPageIndex = -1;
        }

        /// <summary>
        /// The type combo stays enabled while tokens are being added, even when enabled is false.
        /// No other control is affected.
        /// </summary>
        public void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null)
        {
            typeCombo.Enabled = (enabled || addingTokens);
        }

        /// <summary>
        /// Only repaints, because the card values arrive separately through SetControlValues.
        /// </summary>
        public void OnTokenSelection(Guid personnelID, Guid tokenID)
        {
            badgePanel.Invalidate();
        }

        public void GetDatabaseColumns(string tableName, List<string> columns)
        {
            if (tableName == "CardToken")
            {
                columns.Add("badge_id");
            }
        }

        /// <summary>
        /// Each column is matched by name against Draw.Columns. A match overwrites the value in
        /// place, and a new name is appended to both lists so they stay aligned. Example: on empty
        /// lists, [badge_id, name] appends both, and a later [name] overwrites index 1. tableName
        /// is not consulted, so the same name from two tables shares one slot.
        /// </summary>
        public void SetControlValues(string tableName, List<ColumnInfo> columns, List<object> row)
        {
            for (int index = 0; index < columns.Count; ++index)
            {
                if (columns[index].Name == "badge_id")
                {
                    // badge_id is stored as a signed Int32 and reinterpreted as the unsigned node
                    // ID; an unknown ID, or none for a card saved without a badge type, falls
                    // back to the first listed badge type, if any.
                    ISObject badge = row[index] == null ? null : Session.Project.FindNodeByID((UInt32) (int) row[index]);
                    if (badge == null && typeCombo.Items.Count > 0)
                    {
                        badge = typeCombo.Items[0] as ISObject;
                    }
                    // Setting the selection raises SelectedIndexChanged, which repaints through
                    // OnTypeChanged.
                    typeCombo.SelectedItem = badge;
                }

                int matchIndex = -1;
                // The loop stops at the first name match.
                for (int drawColumn = 0; drawColumn < Draw.Columns.Count && matchIndex == -1; ++drawColumn)
                {
                    if (columns[index].Name == Draw.Columns[drawColumn].Name)
                    {
                        matchIndex = drawColumn;
                    }
                }

                if (matchIndex != -1)
                {
                    Draw.Row[matchIndex] = row[index];
                }
                else
                {
                    Draw.Columns.Add(columns[index]);
                    Draw.Row.Add(row[index]);
                }
            }

            badgePanel.Invalidate();
        }

        /// <summary>
        /// Nothing is added when no type is selected. The unsigned ID is stored as Int32, so for
        /// example 3000000000 becomes -1294967296, and the (UInt32)(int) cast in SetControlValues
        /// turns it back.
        /// </summary>
        public void GetControlValues(string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false)
        {
            if (tableName == "CardToken" && typeCombo.SelectedItem != null)
            {
                columns.Add(new ColumnInfo("badge_id", FieldType.Int32, 0, true, false, UpdateFlags.None));
                row.Add((Int32) ((ISObject) typeCombo.SelectedItem).ID);
            }
        }

        /// <summary>
        /// The first listed type is the default. When the combo is empty, no badge_id is supplied.
        /// </summary>
        public void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<object> row)
        {
            if (tableName == "CardToken" && typeCombo.Items.Count > 0)
            {
                columns.Add(new ColumnInfo("badge_id", FieldType.Int32, 0, true, false, UpdateFlags.None));
                row.Add((Int32) ((ISObject) typeCombo.Items[0]).ID);
            }
        }

        public void OnBadgePaint(object sender, PaintEventArgs e)
        {
            // With no badge type selected, for example after the selected one was deleted,
            // nothing is drawn.
            ISBadge badge = typeCombo.SelectedItem as ISBadge;
            if (badge != null)
            {
                // Example: with no print under way and ShowFront false, index is 1. A badge with
                // only one layout then fails the check below, so its back view is blank.
                int index = (PrintPageIndex == -1) ? ((ShowFront) ? 0 : 1) : PrintPageIndex;

                if (index < badge.Count)
                {
                    ISBadgeLayout layout = badge[index] as ISBadgeLayout;

                    // The layout's background colour fills a rectangle of the layout's size at the
                    // panel origin before any child is drawn.
                    SolidBrush brush = new SolidBrush(ISDraw.GetColor(layout.BackgroundColor));
                    GraphicsPath geometry = new GraphicsPath(FillMode.Alternate);
                    geometry.AddRectangle(new Rectangle(0, 0, layout.Width, layout.Height));
                    e.Graphics.FillPath(brush, geometry);
                    brush.Dispose();
                    geometry.Dispose();

                    // Holds the layout's lock while its children are enumerated, so this drawing
                    // is serialized with other code that locks the same layout object.
                    lock (layout)
                    {
                        foreach (ISScreenObject child in layout)
                        {
                            Draw.Draw(child, e.Graphics, this, CustomControls, new Point(0, 0), -1, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button text names the side that the next click will show.
        /// </summary>
        private void OnViewBack(object sender, EventArgs e)
        {
            ShowFront = !ShowFront;
            viewBackButton.Text = (ShowFront) ? "View Back" : "View Front";

            badgePanel.Invalidate();
        }

        private void OnTypeChanged(object sender, EventArgs e)
        {
            badgePanel.Invalidate();
        }

        /// <summary>
        /// PrintPageIndex is set to 0 only when the dialog returns OK, so a cancelled print leaves
        /// the preview unchanged. Print raises PrintPage once for each page.
        /// </summary>
        private void OnPrint(object sender, EventArgs e)
        {
            PrintDocument document = new PrintDocument();
            document.PrintPage += new PrintPageEventHandler(OnPrintPage);

            PrintDialog dialog = new PrintDialog();
            dialog.Document = document;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                PrintPageIndex = 0;
                document.Print();
            }
            dialog.Dispose();
            document.Dispose();
        }

        /// <summary>
        /// Requires a selected type. Example: for a badge with two layouts, the first page draws
        /// layout 0 and advances to 1 with more pages to come. The second page draws layout 1 and
        /// advances to 2, which ends the job and resets the index to -1 so the preview follows
        /// ShowFront again.
        /// </summary>
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            ISBadge badge = typeCombo.Items[typeCombo.SelectedIndex] as ISBadge;
            ISBadgeLayout layout = badge[PrintPageIndex] as ISBadgeLayout;

            OnBadgePaint(this, new PaintEventArgs(e.Graphics, new Rectangle(0, 0, layout.Width, layout.Height)));

            PrintPageIndex++;
            e.HasMorePages = (PrintPageIndex < badge.Count);
            if (!e.HasMorePages)
            {
                PrintPageIndex = -1;
            }
        }

        public void AddNode(ISObject added)
        {
            typeCombo.Items.Add(added);
        }

        public void DeleteNode(ISObject deleted)
        {
            typeCombo.Items.Remove(deleted);
        }

        /// <summary>
        /// Removing and reinserting the same object at its index makes the combo read its Name
        /// again. Removing the selected item clears the selection, so the old index is restored
        /// afterwards, which also triggers a repaint.
        /// </summary>
        public void NodeChanged(ISObject changed)
        {
            int oldIndex = typeCombo.SelectedIndex;

            for (int index = 0; index < typeCombo.Items.Count; ++index)
            {
                if (typeCombo.Items[index] == changed)
                {
                    typeCombo.Items.RemoveAt(index);
                    typeCombo.Items.Insert(index, changed);
                }
            }

            typeCombo.SelectedIndex = oldIndex;
        }

        /// <summary>
        /// Only badge nodes matter here. The node is looked up on the calling thread, and the combo
        /// is then updated on the UI thread.
        /// </summary>
        public void OnNodeAdded(uint objectID)
        {
            ISObject node = Session.Project.FindNodeByID(objectID);
            if (node is ISBadge)
            {
                BeginInvoke(new AddNodeDelegate(AddNode), new object[] { node });
            }
        }

        /// <summary>
        /// Removal uses the node found by ID at the deleting notification; OnNodeDeleted does
        /// nothing.
        /// </summary>
        public void OnNodeDeleting(uint objectID)
        {
            ISObject node = Session.Project.FindNodeByID(objectID);
            if (node is ISBadge)
            {
                BeginInvoke(new DeleteNodeDelegate(DeleteNode), new object[] { node });
            }
        }

        public void OnNodeDeleted(uint objectID)
        {
        }

        public void OnNodeChanged(uint objectID)
        {
            ISObject node = Session.Project.FindNodeByID(objectID);
            if (node is ISBadge)
            {
                BeginInvoke(new NodeChangedDelegate(NodeChanged), new object[] { node });
            }
        }

        /// <summary>
        /// Wraps one field change as a single-column row and merges it under the field's parent
        /// table name, which also repaints the badge.
        /// </summary>
        public void ValueChanged(ValueChangedArgs args)
        {
            List<ColumnInfo> columns = new List<ColumnInfo>() { args.FieldControl.DBField.ToColumnInfo() };
            List<object> row = new List<object>() { args.Value };

            SetControlValues(args.FieldControl.DBField.Parent.Name, columns, row);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList style limits the choice to the listed types, and any change of selection
        /// repaints the badge.
        /// </summary>
        private void InitializeComponent()
        {
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeCombo = new System.Windows.Forms.ComboBox();
            this.badgePanel = new System.Windows.Forms.Panel();
            this.functionGroup = new System.Windows.Forms.GroupBox();
            this.printButton = new System.Windows.Forms.Button();
            this.viewBackButton = new System.Windows.Forms.Button();
            this.functionGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(5, 10);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(34, 13);
            this.typeLabel.TabIndex = 0;
            this.typeLabel.Text = "Type:";
            // 
            // typeCombo
            // 
            this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.FormattingEnabled = true;
            this.typeCombo.Location = new System.Drawing.Point(50, 10);
            this.typeCombo.Name = "typeCombo";
            this.typeCombo.Size = new System.Drawing.Size(250, 21);
            this.typeCombo.TabIndex = 0;
            this.typeCombo.SelectedIndexChanged += new System.EventHandler(this.OnTypeChanged);
            // 
            // badgePanel
            // 
            this.badgePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.badgePanel.Location = new System.Drawing.Point(5, 45);
            this.badgePanel.Name = "badgePanel";
            this.badgePanel.Size = new System.Drawing.Size(380, 380);
            this.badgePanel.TabIndex = 0;
            // 
            // functionGroup
            // 
            this.functionGroup.Controls.Add(this.printButton);
            this.functionGroup.Controls.Add(this.viewBackButton);
            this.functionGroup.Location = new System.Drawing.Point(390, 37);
            this.functionGroup.Name = "functionGroup";
            this.functionGroup.Size = new System.Drawing.Size(100, 355);
            this.functionGroup.TabIndex = 0;
            this.functionGroup.TabStop = false;
            this.functionGroup.Text = "Functions";
            // 
            // printButton
            // 
            this.printButton.Location = new System.Drawing.Point(10, 20);
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(75, 23);
            this.printButton.TabIndex = 0;
            this.printButton.Text = "Print";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.OnPrint);
            // 
            // viewBackButton
            // 
            this.viewBackButton.Location = new System.Drawing.Point(10, 45);
            this.viewBackButton.Name = "viewBackButton";
            this.viewBackButton.Size = new System.Drawing.Size(75, 23);
            this.viewBackButton.TabIndex = 0;
            this.viewBackButton.Text = "View Back";
            this.viewBackButton.UseVisualStyleBackColor = true;
            this.viewBackButton.Click += new System.EventHandler(this.OnViewBack);
            // 
            // TokenBadgePage
            // 
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.typeCombo);
            this.Controls.Add(this.badgePanel);
            this.Controls.Add(this.functionGroup);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.functionGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
