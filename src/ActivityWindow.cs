/*
 * Shows a newest-first list of activity entries in a flow-layout panel, for the site, area and
 * panel filters and read types stored on it, with a heading built from those filters and a close
 * button that raises Closed. The constructor stores every filter before InitializeComponent and
 * ResetLabels, because the labels are built from them. AddActivity puts each entry at the top,
 * keeps the user's selected entry and scroll position, and trims the list back to 200 entries.
 * ActivityListBox draws each row through OnDrawItem, coloured by the entry's state, and a click on
 * the already selected row clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
	// summary
	// Panel for monitoring site activity.
	// /summary
	public class ActivityWindow : FlowLayoutPanel
	{
		public delegate void AddActivityDelegate( ActivityItem item );
		public delegate void ResetLabelsDelegate();

		private Button closeButton;
		private Label label1;
		private Label label2;
		internal ListBox listBox;

		// summary
		// Remote alarm monitoring tree node that generated this instance.
		// /summary
		public ISSite Site { get; set; }
		public ISArea Area { get; set; }
		public ISRTU Panel { get; set; }

		public bool ValidReads { get; set; }
		public bool InvalidReads { get; set; }
		public bool IOActivity { get; set; }
		public bool VirtualPanels { get; set; }
		/// <summary>
		/// Starts as an empty handler, so OnClose can invoke it without a null check.
		/// </summary>
		public EventHandler<EventArgs> Closed = new EventHandler<EventArgs>((a, e) => {});

		SolidBrush validReadBrush = new SolidBrush( Color.Green );
		SolidBrush alarmBrush = new SolidBrush( Color.Red );
		SolidBrush normalForegroundBrush = new SolidBrush( Color.Black );
		SolidBrush normalBackgroundBrush = new SolidBrush( Color.LightGray );
		SolidBrush normalSelectedBrush = new SolidBrush( SystemColors.Highlight );
		

		public enum ActivityState
		{
			Normal = 0,
			ValidRead = 1,
			Alarm = 2,
			High = 3,
			Low = 4
		}

		#region Constructor/destructor

		public ActivityWindow( ISSite site, ISArea area, ISRTU panel, bool validReads, bool invalidReads, bool ioActivity, bool virtualPanels )
		{
			Site = site;
			Area = area;
			Panel = panel;
			ValidReads = validReads;
			InvalidReads = invalidReads;
			IOActivity = ioActivity;
			VirtualPanels = virtualPanels;

			InitializeComponent();

			// A left margin as wide as the close button balances the button on the right, so the
			// centred title sits over the middle of the panel.
			label1.Margin = new Padding( closeButton.Width, 3, 0, 3 );
			ResetLabels();
		}

		#endregion

		#region Public methods

		public void ResetLabels()
		{
			// Picks the most specific filter that is set; for example, a site with no area gives
			// "<site> - All Areas".
			if( Site == null )
				label1.Text = "All Sites";
			else if( Area == null )
				label1.Text = Site.Name + " - All Areas";
			else if( Panel == null )
				label1.Text = Site.Name + " - " + Area.Name + " - All Panels";
			else
				label1.Text = Panel.Name;

			List<string> strings = new List<string>();
			if( ValidReads ) strings.Add( "Valid Card Reads" );
			if( InvalidReads ) strings.Add( "Invalid Card Reads" );
			if( IOActivity ) strings.Add( "I/O Activity" );
			if( VirtualPanels ) strings.Add( "Virtual Panels" );

			// At least one read-type flag must be set, because the first list entry is read
			// without a count check.
			label2.Text = strings[0];
			for( int idx = 1; idx < strings.Count; idx++ )
				label2.Text += ", " + strings[idx];
		}

		private void OnDrawItem( object sender, DrawItemEventArgs e )
		{
			e.DrawBackground();

			bool selected = ( e.State & DrawItemState.Selected ) == DrawItemState.Selected;

			int index = e.Index;
			if( index >= 0 && index < listBox.Items.Count )
			{
				ActivityItem item = listBox.Items[index] as ActivityItem;
				Graphics g = e.Graphics;

				// fill background
				SolidBrush brush = selected ? normalSelectedBrush : normalBackgroundBrush;
				// Selected rows use the state colour as background under black text, while
				// unselected rows keep the grey background and use the state colour for the text;
				// High and Low get the normal colours.
				if( selected )
					switch( item.State )
					{
						case ActivityState.ValidRead: brush = validReadBrush; break;
						case ActivityState.Alarm: brush = alarmBrush; break;
					}
				g.FillRectangle( brush, e.Bounds );

				// draw text
				SolidBrush foregroundBrush = normalForegroundBrush;
				if( !selected )
					switch( item.State )
					{
						case ActivityState.ValidRead: foregroundBrush = validReadBrush; break;
						case ActivityState.Alarm: foregroundBrush = alarmBrush; break;
					}
				g.DrawString( item.ToString(), e.Font, foregroundBrush, listBox.GetItemRectangle( index ).Location );
			}
		}

		// summary
		// Add an item of activity (eg. card read, alert, etc.) to this Group. Called in UI thread as a delegate of loop thread.
		// /summary
		public void AddActivity(ActivityItem item)
		{
			listBox.SuspendLayout();

			int selectedIndex = listBox.SelectedIndex;
			if( selectedIndex == 999 )
				selectedIndex = -1;
			// The new entry goes in at index 0, so the selected entry moves down one row; for
			// example, selection 4 becomes 5.
			if(selectedIndex != -1)
				selectedIndex++;

			// TopIndex shifts with the selection only when something is selected; otherwise the
			// view returns to the top, where the newest entry is.
			int topIndex = 0;
			if( selectedIndex != -1 )
				topIndex = listBox.TopIndex + 1;

			// add the latest item to the listbox
			if( listBox.Items.Count > 0 )
				listBox.Items.Insert( 0, item );
			else
				listBox.Items.Add( item );

			listBox.TopIndex = topIndex;
			if( selectedIndex != -1 )
				listBox.SelectedIndex = selectedIndex;

			// Each call adds one entry, so removing index 200 from a 201-entry list drops only the
			// oldest one.
			if( listBox.Items.Count > 200 )
				listBox.Items.RemoveAt( 200 );

			listBox.ResumeLayout();
		}

		#endregion

		#region Event Handlers

		public void OnClose( object sender, EventArgs e )
		{
			Closed( this, new EventArgs() );
		}

		private void OnSizeChanged( object sender, EventArgs e )
		{
			// Leaves room for twice the close button width plus 6; for example, a 300-wide panel
			// with a 23-wide button gives 248.
			label1.Size = new Size( Width - closeButton.Width * 2 - 6, label1.Height );
			label2.Size = new Size( Width, label2.Height );
			// The list fills the height left below the second label.
			listBox.Size = new Size( Width - 10, Height - label2.Bottom );
		}

		private void OnSelectedIndexChanged( object sender, EventArgs e )
		{
			listBox.Invalidate();
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.label2 = new Label();
			this.listBox = new ActivityListBox();
			this.closeButton = new Button();
			this.SuspendLayout();

			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.label1.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.label1.Location = new Point( 0, 3 );
			this.label1.Margin = new Padding( 0, 3, 0, 0 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 100, 23 );
			this.label1.TabIndex = 0;
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.label2.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.label2.Location = new Point( 0, 23 );
			this.label2.Margin = new Padding( 0, 0, 0, 0 );
			this.label2.Name = "label2";
			this.label2.Size = new Size( 100, 23 );
			this.label2.TabIndex = 1;
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// listBox
			// 
			this.listBox.BackColor = Color.LightGray;
            this.listBox.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBox.Location = new Point( 3, 53 );
			this.listBox.Margin = new Padding( 3, 3, 3, 3 );
			this.listBox.Name = "listBox";
			this.listBox.Size = new Size( 120, 102 );
			this.listBox.TabIndex = 2;
            this.listBox.DrawItem += new DrawItemEventHandler( OnDrawItem );
            this.listBox.SelectedIndexChanged += new EventHandler( OnSelectedIndexChanged );
			// 
			// closeButton
			// 
			this.closeButton.BackColor = Color.Red;
			this.closeButton.Font = new Font( "Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.closeButton.ForeColor = SystemColors.ButtonFace;
			this.closeButton.Location = new Point( 100, 3 );
			this.closeButton.Margin = new Padding( 0, 3, 0, 3 );
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size( 23, 23 );
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "X";
			this.closeButton.UseVisualStyleBackColor = false;
			this.closeButton.Click += new EventHandler( this.OnClose );
			this.SetFlowBreak( this.closeButton, true );
			// 
			// ActivityWindow
			// 
			this.BackColor = Color.LightGray;
			this.BorderStyle = BorderStyle.Fixed3D;
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.closeButton );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.listBox );
			this.Padding = new Padding( 0, 0, 0, 3 );
			this.SizeChanged += new EventHandler( this.OnSizeChanged );
			this.ResumeLayout( false );
		}

		#endregion

		#region ActivityItem

		public class ActivityItem
		{
			public DateTime Time { get; set; }
			public ActivityState State { get; set; }
			public ISIOPoint Point { get; set; }
			public string StateText { get; set; }
			public string CardNumber { get; set; }
			public string CardholderName { get; set; }

			public ActivityItem( DateTime time, ActivityState state, ISIOPoint point, string stateText, string cardNumber, string cardholderName )
			{
				Time = time;
				State = state;
				Point = point;
				StateText = stateText;
				CardNumber = cardNumber;
				CardholderName = cardholderName;
			}

			public ActivityItem()
			{}

			public override string ToString()
			{
				// An entry with a null or empty card number shows no card part, and an empty
				// cardholder name is shown as "** Not in database **"; Point must be set for
				// either form.
				if( CardNumber == null || CardNumber == string.Empty )
					return
						Time.ToShortDateString() + " " + Time.ToShortTimeString() +
						" " + Point.Name + " - " + StateText;
				else
					return Time.ToShortDateString() + " " + Time.ToShortTimeString() + " " + Point.Name + " - " + StateText
						+ " - " + ( CardholderName == string.Empty ? "** Not in database **" :  CardholderName )
						+ " (" + CardNumber + ")";
			}
		}

		#endregion
	}

	public class ActivityListBox : ListBox
	{
		private const int WM_LBUTTONDOWN = 0x201;
		protected override void WndProc( ref Message m )
		{
			if( m.Msg == WM_LBUTTONDOWN )
			{
				// For a mouse message, LParam carries x in the low 16 bits and y in the high 16
				// bits.
				Point pos = new Point( m.LParam.ToInt32() & 0xffff, m.LParam.ToInt32() >> 16 );
				// A click on the row that is already selected clears the selection, and the
				// message is not passed on, so the default handling cannot select the row again.
				if( IndexFromPoint( pos ) == SelectedIndex )
				{
					ClearSelected();
					return;
				}
			}
			base.WndProc( ref m );
		}
	}
}
