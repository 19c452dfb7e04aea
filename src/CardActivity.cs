using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public class CardActivity : CustomControl
    {
        # region Globals...

        private IContainer
            components;

        public ISCardActivityControl
            CardActivityControl { get; set; }

        //All of the columns to be shown in the control
        public List<ColumnInfo>
            Columns { get; set; }

        //The data currently visible in the control
        public List<List<object>>
            Rows { get; set; }

        //The meta data associated to the current visible index
        public List<CardReadMessage>
            CardReads { get; set; }

        public DataGridView
            Grid { get; set; }
        # endregion

        public CardActivity(SessionInfo session, ISScreenObject screenObject) : base(session, screenObject)
        {
            InitializeComponent();

            //Do not use AlphaColor when drawing our background
            BackColor = Control.DefaultBackColor;

            //Create the border around each vist control
            BorderStyle = BorderStyle.Fixed3D;

            CardActivityControl = screenObject as ISCardActivityControl;

            Columns = new List<ColumnInfo>();
            Rows = new List<List<object>>();
            CardReads = new List<CardReadMessage>();

            //Determine what fields we need to pull from the server
            var fields = new List<ISDBField>();
            CardActivityControl.LoadFields(CardActivityControl.Screen, fields);

            foreach (var field in fields)
            {
                // Every field the screen layout uses becomes a column, and each row built on a
                // card read holds one value per column in this same order.
                Columns.Add(new ColumnInfo(field.FieldName, field.FieldType, 0, true, false, UpdateFlags.None));
            }

            //We're going to use the DataGridView since it scrolls for us, and has nice ways to
            //render the data.  We will tell it to ignore a bunch of user interactions so that
            //it just becomes a list control.

            Grid = new DataGridView();
            Grid.CellPainting += OnCellPainting;
            Grid.ColumnHeadersVisible = false;
            Grid.RowHeadersVisible = false;
            Grid.ScrollBars = ScrollBars.None;
            Grid.BorderStyle = BorderStyle.None;
            Grid.Size = new Size(CardActivityControl.Width, CardActivityControl.Height);
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.AllowUserToOrderColumns = false;
            // Disabling the grid along with the read-only and no-resize settings keeps it a
            // display-only list that the user cannot edit or rearrange.
            Grid.Enabled = false;
            Grid.ReadOnly = true;
            Grid.RowsDefaultCellStyle.SelectionBackColor = Color.Transparent;
            // Selection is cleared whenever it changes, because a disabled grid can still select
            // its first cell when rows are added.
            Grid.SelectionChanged += OnSelectionChanged;

            //Add a single data row to the grid and size it to the screen object...
            var dummyRow = new DataGridViewRow();
            dummyRow.Height = CardActivityControl.Height;
            // One grid column per cell, and a matching null slot in Rows and CardReads, so the
            // lists start at NumCells entries and unfilled cells draw as empty.
            for (int loop = 0; loop < CardActivityControl.NumCells; loop++)
            {
                var column = new DataGridViewTextBoxColumn();
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

                if (CardActivityControl.Screen != null)
                {
                    // With a screen layout each cell is exactly the screen's width, so the cells
                    // may be wider or narrower than the control in total.
                    column.Width = CardActivityControl.Screen.Width;
                }
                else
                {
                    // With no screen layout the control width is shared evenly; e.g. a width of
                    // 600 and 4 cells gives columns 150 wide. NumCells of zero makes this loop
                    // skip, so no division happens.
                    column.Width = CardActivityControl.Width/CardActivityControl.NumCells;
                }
                Grid.Columns.Add(column);

                //Fill space with no data to start...
                Rows.Add(null);
                CardReads.Add(null);
                dummyRow.Cells.Add(new DataGridViewTextBoxCell());
            }
            Grid.Rows.Add(dummyRow);

            Grid.AllowUserToResizeColumns = false;
            Grid.AllowUserToResizeRows = false;
            Controls.Add(Grid);
        }

        public override void RefreshControl(Rectangle newRect)
        {
            base.RefreshControl(newRect);

            //Now size the grid accordingly...
            if (CardActivityControl.Screen != null)
            {
                // Row and column sizes are taken from the screen again here, since the screen
                // layout can change after construction.
                Grid.Rows[0].Height = CardActivityControl.Screen.Height;
                foreach (DataGridViewColumn column in Grid.Columns)
                {
                    column.Width = CardActivityControl.Screen.Width;
                }
            }

            Grid.Invalidate();
        }

        public override bool ControlChanged(ISObject changed)
        {
            if (base.ControlChanged(changed))
                return true;

            //If the screen we are displaying on has changed then refresh...
            if (CardActivityControl != null)
            {
                if (CardActivityControl.Screen != null)
                {
                    // A change to the screen, or to anything beneath it, alters how every cell is
                    // drawn, so it is reported as affecting this control.
                    if (CardActivityControl.Screen == changed ||
                        changed.HasParent(CardActivityControl.Screen, false))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            //We don't want this control to ever show any selections to users...
            Grid.ClearSelection();
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == 0 && e.ColumnIndex < Grid.Columns.Count)
            {
                //Find the view we are hosted in so we know how to draw...
                Dictionary<ISScreenObject, CustomControl> controls = null;
                ISDraw draw = null;
                Control parent = Parent;
                var designMode = false;
                // The loop stops as soon as a host view is found: a live view (the Live or the
                // Brineno view) or the design surface.
                while (parent != null && draw == null)
                {
                    if (parent is ISLiveView)
                    {
                        draw = ((ISLiveView)parent).Draw;
                        controls = ((ISLiveView)parent).CustomControls;
                    }
                    else if (parent == DesktopClientForm.MainForm.DesignView.Design)
                    {
                        draw = DesktopClientForm.MainForm.DesignView.Design.Draw;
                        controls = DesktopClientForm.MainForm.DesignView.Design.CustomControls;
                        designMode = true;
                    }
                    else
                    {
                        parent = parent.Parent;
                    }
                }

                var drawScreen = CardActivityControl.Screen;
                if (drawScreen != null)
                {
                    //Fill in the background...
                    var backColor = ISDraw.GetColor(drawScreen.BackgroundColor);
                    // A cell with a read that failed validation gets the configured warning color;
                    // an empty cell gets the plain control color; a valid read keeps the screen's
                    // background.
                    if (e.ColumnIndex < CardReads.Count && CardReads[e.ColumnIndex] != null && !CardReads[e.ColumnIndex].IsValidRead)
                    {
                        backColor = ISDraw.GetColor(CardActivityControl.InvalidBackgroundColor);
                    }
                    else if (e.ColumnIndex < CardReads.Count && CardReads[e.ColumnIndex] == null)
                    {
                        backColor = Control.DefaultBackColor;
                    }

                    using(var brush = new SolidBrush(backColor))
                    {
                        //We have to do this manual since our background can have translucency which gets reset during WinForm renders...
                        e.Graphics.FillRectangle(brush, e.CellBounds.Left, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
                    }

                    //Send all of the paint commands to the renderer...
                    //If we are designing and there is no data we should show a graphic for the unknown card....
                    //Outside a host view there is nothing to draw with.
                    if ((CardReads[e.ColumnIndex] != null || designMode) && draw != null)
                    {
                        draw.Columns = Columns;
                        draw.Row = null;
                        if (e.ColumnIndex < CardReads.Count)
                        {
                            // Rows and CardReads are inserted into and trimmed together, so the
                            // same index gives the data for the read being drawn.
                            draw.Row = Rows[e.ColumnIndex];
                        }

                        foreach (ISScreenObject screenObject in drawScreen)
                        {
                            //We don't check visible since we want to show people the right thing in the design it even if they have visible switched off.
                            draw.Draw(screenObject, e.Graphics, this, controls, e.CellBounds.Location, -1, null);
                        }
                    }

                    // Marking the paint as handled stops the grid from drawing its own background
                    // over the manual fill, but only when a screen is set.
                    e.Handled = true;
                }
            }
        }

        internal void OnCardActivity(CardActivityArgs args)
        {
            //We are interested in all messages from our reader...
            if (CardActivityControl.Reader != null && args.CardRead.ReaderID == CardActivityControl.Reader.ID)
            {
                //We need to take the settings from the server and then find the same screen loaded locally to draw...
                var newRow = new List<object>();
                // Each column is first looked up by name in the server-sent card columns; built-in
                // names below are only the fallback when nothing matched or the matched value is
                // null.
                for (var loop = 0; loop < Columns.Count; loop++)
                {
                    object dataValue = null;
                    if (args.CardColumns != null)
                    {
                        for (var inner = 0; inner < args.CardColumns.Length; inner++)
                        {
                            if (Columns[loop].Name == args.CardColumns[inner].Name)
                            {
                                // CardData is read by the same index as CardColumns, so the two
                                // arrays must line up position for position; a shorter or
                                // non-array CardData makes this throw.
                                dataValue = ((object[]) args.CardData)[inner];
                                break;
                            }
                        }
                    }

                    //Is the column a built in one that we can sort of map to...
                    if (dataValue == null)
                    {
                        switch (Columns[loop].Name)
                        {
                            case "card_number":
                                dataValue = args.CardRead.CardNumber;
                                break;

                            case "site_code":
                                dataValue = args.CardRead.SiteCode;
                                break;

                            case "card_format":
                                dataValue = args.CardRead.Format;
                                break;

                            // A read whose cardholder is not found has no name data, so the
                            // placeholder text is shown in the name fields instead.
                            case "name_first":
                                dataValue = "** Not In DB **";
                                break;

                            case "name_last":
                                dataValue = "** Not In DB **";
                                break;
                        }
                    }

                    newRow.Add(dataValue);
                }

                // Newest read goes to index 0, so the leftmost cell always shows the latest read
                // and older reads shift right.
                CardReads.Insert(0, args.CardRead);
                Rows.Insert(0, newRow);
                // CardReads and Rows start with NumCells null entries, so after the first insert
                // the count is NumCells + 1 and the oldest entry is dropped; both lists stay the
                // same length as the grid has columns.
                if (CardReads.Count > CardActivityControl.NumCells)
                {
                    CardReads.RemoveAt(CardActivityControl.NumCells);
                    Rows.RemoveAt(CardActivityControl.NumCells);
                }

                Grid.Invalidate();
            }
        }

        # region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CardActivity
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ResumeLayout(false);

        }
    #endregion
    }
}
