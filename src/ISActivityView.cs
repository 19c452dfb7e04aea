/*
 * Shows live activity for a chosen site, area and panel, with one or more activity windows that
 * each keep their own filter. Init fills the site combo. Changing the site refills the area combo,
 * and changing the area refills the panel combo. Session events for added, renamed and deleting
 * nodes are moved onto the view's thread with BeginInvoke before they edit the bound lists.
 * OnActivity turns each state-set or card-read message into one item and queues it on every window
 * whose site, area, panel and activity checkboxes accept it. Resizing the view or adding or
 * closing a window lays the windows out again in a grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using CaldaVan.CommonUtil;
using CaldaVan.UIFramework;
using CaldaVan.ISTree;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
    public partial class ISActivityView : Panel, IClientView
    {
      #region Properties

      public SessionInfo Session { get; set; }

      public ISDesignView DesignView { get; set; }

      public ISLiveView LiveView { get; set; }

      public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

      public new bool Visible
      {
        get
        {
          return base.Visible;
        }
        set
        {
          base.Visible = value;
        }
      }

      /// <summary>
      /// Each of these combo lists starts with an "All ..." entry whose Value is null. A null
      /// selection means "no filter at this level" when windows are created and matched.
      /// </summary>
      private BindingList<ComboItem> Sites { get; set; }

      private BindingList<ComboItem> Areas { get; set; }

      private BindingList<ComboItem> Panels { get; set; }

      #endregion

      #region Constructors

      public ISActivityView()
      {
        InitializeComponent();
      }

      #endregion

      #region Methods

      /// <summary>
      /// Must be called once, after construction and before the view is shown. It subscribes to
      /// session events, and the handlers use Session and the three lists.
      /// </summary>
      public void Init( SessionInfo session,
                        ISLiveView liveView,
                        ISDesignView designView,
                        EventHandler<LogMessageArgs> outputDebugHandler )
      {
        Session = session;
        DesignView = designView;
        LiveView = liveView;
        OutputDebugHandler = outputDebugHandler;

        // Panels and Areas are created before the site list is bound. Binding and selecting a site
        // raises OnSiteChanged, which then cascades to OnAreaChanged, and both use these lists.
        Panels = new BindingList<ComboItem>();
        Panels.Add( new ComboItem( "All Panels", null ) );
        panelCombo.DataSource = Panels;

        Areas = new BindingList<ComboItem>();
        Areas.Add( new ComboItem( "All Areas", null ) );
        areaCombo.DataSource = Areas;

        Sites = new BindingList<ComboItem>();
        Sites.Add( new ComboItem( "All Sites", null ) );
        foreach( ISObject site in Session.Project.Root_SystemLayout )
        {
          if( Session.HasAccess( site ) )
          {
            Sites.Add( new ComboItem( site.Name, site ) );
          }
        }
        siteCombo.DataSource = Sites;

        // Count 2 means "All Sites" plus exactly one accessible site, so that site is preselected.
        // With zero or several sites, "All Sites" stays selected.
        siteCombo.SelectedIndex = ( siteCombo.Items.Count == 2 ) ? 1 : 0;

        reportsButton.Visible = Session.User.GetViewOption( UserViewOptions.AllReports );

        Session.NodeAdded += OnNodeAdded;
        Session.NodeChanged += OnNodeChanged;
        Session.NodeDeleting += OnNodeDeleting;
        Session.NodeDeleted += OnNodeDeleted;

        Session.Activity += OnActivity;
      }

      public bool ViewChangeAllowed()
      {
        return true;
      }

      public void OnLogoff()
      {
        activityLayoutPanel.Controls.Clear();
      }

      public delegate void AddItemDelegate( BindingList<ComboItem> list, ISObject added );

      /// <summary>
      /// Runs on the view's thread through OnNodeAdded. Sites are always added once access is
      /// granted. Areas and panels are added only when they belong to the site or area that is
      /// currently selected, so a combo never shows children of another parent.
      /// </summary>
      public void AddItem(BindingList<ComboItem> list, ISObject added)
      {
        if(!Session.HasAccess(added)) return;

        if(added is ISArea)
        {
          // When "All Sites" is selected, its null Value never equals a real parent, so new areas
          // are skipped until a specific site is chosen.
          if(siteCombo.SelectedIndex == -1||
             siteCombo.SelectedItem == null||
               ((ComboItem)siteCombo.SelectedItem).Value != added.Parent) return;
        }

        if(added is ISRTU)
        {
          if(areaCombo.SelectedIndex == -1||
            areaCombo.SelectedItem == null||
              ((ComboItem)areaCombo.SelectedItem).Value != added.Parent) return;
        }

        list.Add(new ComboItem(added.Name, added));
      }

      public delegate void UpdateItemDelegate( BindingList<ComboItem> list, ISObject updated );

      /// <summary>
      /// Items are matched by reference to the node. ResetItem raises ListChanged so that the bound
      /// combo redraws the new name.
      /// </summary>
      public void UpdateItem(BindingList<ComboItem> list, ISObject updated)
      {
        foreach(ComboItem comboItem in list)
        {
          if(comboItem.Value == updated)
          {
            comboItem.Name = updated.Name;
            list.ResetItem(list.IndexOf(comboItem));
            break;
          }
        }
      }

      public delegate void DeleteItemDelegate( BindingList<ComboItem> list, ISObject deleted );

      public void DeleteItem(BindingList<ComboItem> list, ISObject deleted)
      {
        // The break is required: removing from the list while the foreach keeps enumerating would
        // make the enumerator throw on its next step.
        foreach(ComboItem comboItem in list)
        {
          if(comboItem.Value == deleted)
          {
            list.Remove(comboItem);
            break;
          }
        }
      }

      /// <summary>
      /// Asks every window that filters on the changed site, area or panel to rebuild its labels.
      /// Windows whose filter is null at that level are left alone.
      /// </summary>
      public void ResetActivityLabels(ISObject changed)
      {
        // The windows are enumerated on the view's thread, where they are added and closed.
        if( InvokeRequired )
        {
          BeginInvoke( new Action<ISObject>( ResetActivityLabels ), changed );
          return;
        }

        foreach(Control control in activityLayoutPanel.Controls)
        {
          if(control is ActivityWindow)
          {
            ActivityWindow activityWindow = control as ActivityWindow;

            if( ( ( changed is ISSite ) && ( activityWindow.Site == changed ) ) ||
                ( ( changed is ISArea ) && ( activityWindow.Area == changed ) ) ||
                ( changed is ISRTU ) && ( activityWindow.Panel == changed ) )
            {
              // The reset is queued on the window itself rather than run inline.
              activityWindow.BeginInvoke( new ActivityWindow.ResetLabelsDelegate( activityWindow.ResetLabels ) );
            }
          }
        }
      }

      /// <summary>
      /// Session events may arrive off the view's thread, so list edits are queued with BeginInvoke
      /// because the lists are bound to combos. AddItem checks access again when it runs.
      /// </summary>
      public void OnNodeAdded( object sender, RefreshArgs args )
      {
        ISObject added = Session.Project.FindNodeByID( args.ObjectID );
        if( !Session.HasAccess( added ) ) return;

        if( added is ISSite )
        {
          BeginInvoke( new AddItemDelegate( AddItem ), Sites, added );
        }
        else if( added is ISArea )
        {
          BeginInvoke( new AddItemDelegate( AddItem ), Areas, added );
        }
        else if( added is ISRTU )
        {
          BeginInvoke( new AddItemDelegate( AddItem ), Panels, added );
        }
      }

      /// <summary>
      /// No access check is needed here. UpdateItem only renames entries that are already in a
      /// list.
      /// </summary>
      public void OnNodeChanged( object sender, RefreshArgs args )
      {
        ISObject changed = Session.Project.FindNodeByID( args.ObjectID );

        if(changed is ISSite)
        {
          BeginInvoke(new UpdateItemDelegate(UpdateItem), Sites, changed);
        }
        else if(changed is ISArea)
        {
          BeginInvoke(new UpdateItemDelegate(UpdateItem), Areas, changed);
        }
        else if( changed is ISRTU )
        {
          BeginInvoke( new UpdateItemDelegate( UpdateItem ), Panels, changed );
        }

        // This is called directly, because ResetActivityLabels moves itself onto the view's thread.
        ResetActivityLabels( changed );
      }

      /// <summary>
      /// The node is resolved and removed from its combo list while the deleting event is handled.
      /// OnNodeDeleted does nothing.
      /// </summary>
      public void OnNodeDeleting( object sender, RefreshArgs args )
      {
        ISObject deleting = Session.Project.FindNodeByID( args.ObjectID );

        if( deleting is ISSite )
        {
          BeginInvoke( new DeleteItemDelegate( DeleteItem ), Sites, deleting );
        }
        else if( deleting is ISArea )
        {
          BeginInvoke( new DeleteItemDelegate( DeleteItem ), Areas, deleting );
        }
        else if( deleting is ISRTU )
        {
          BeginInvoke( new DeleteItemDelegate( DeleteItem ), Panels, deleting );
        }
      }

      public void OnNodeDeleted( object sender, RefreshArgs args )
      {
      }

      public void OnActivity( object sender, MessageArgs args )
      {
        // Session events arrive on the reading thread; the windows are enumerated on the view's
        // thread, where they are added and closed.
        if( InvokeRequired )
        {
          BeginInvoke( new EventHandler<MessageArgs>( OnActivity ), sender, args );
          return;
        }

        // Only StateSet and CardRead messages fill item. The routing below depends on item.Point.
        ActivityWindow.ActivityItem item = new ActivityWindow.ActivityItem();

        switch( args.Message.Type )
        {
          case MessageType.StateSet:

            var stateSet = ( args.Message as StateSetMessage );

            item.Time = stateSet.Time.ToLocalTime();
            item.Point = Session.Project.FindNode<ISIOPoint>( stateSet.PointId );
            // A true state maps to High and a false state to Low. The text depends on why the
            // state was set. Limit changes use the point's own queue labels, while force and shunt
            // changes use fixed wording.
            item.State = ( stateSet.State ) ? ActivityWindow.ActivityState.High : ActivityWindow.ActivityState.Low;

            switch( stateSet.SetType )
            {
              case StateSetMessage.StateType.Limit:
                item.StateText = ( stateSet.State ) ? item.Point.HighQueueLabel : item.Point.LowQueueLabel;
                break;

              case StateSetMessage.StateType.Force:
                item.StateText = ( stateSet.State ) ? "Forced" : "Force Cleared";
                break;

              case StateSetMessage.StateType.Shunt:
                item.StateText = ( stateSet.State ) ? "Shunted" : "Shunt Cleared";
                break;
            }

            break;

          case MessageType.CardRead:

            var cardRead = ( args.Message as CardReadMessage );

            item.Time = cardRead.Time.ToLocalTime();
            item.Point = Session.Project.FindNode<ISReader>( cardRead.ReaderID );
            item.StateText = cardRead.ReadType.ToString();
            item.CardNumber = cardRead.CardNumber.ToString();
            item.CardholderName = cardRead.CardholderName;
            // An invalid read is shown with the Alarm state.
            item.State = ( cardRead.IsValidRead ) ? ActivityWindow.ActivityState.ValidRead : ActivityWindow.ActivityState.Alarm;

            break;
        }


        // The hierarchy is site, then area, then RTU: the RTU's Parent is the area and its
        // grandparent is the site.
        ISRTU rtu = item.Point.RTUParent;
        foreach(ActivityWindow activityWindow in activityLayoutPanel.Controls)
        {
          // A window with no site takes activity from everywhere. Otherwise the site must match,
          // and each of area and panel must be null or match. For example, a window with site S
          // and no area accepts any RTU whose grandparent is S.
          if(activityWindow.Site == null||
            (activityWindow.Site == rtu.Parent.Parent&&
            (activityWindow.Area == null||
              activityWindow.Area == rtu.Parent)&&
              (activityWindow.Panel == null||
                (activityWindow.Panel == rtu))))
          {
            // Activity from virtual or special RTUs is accepted when the window shows virtual
            // panels.
            bool addItem = activityWindow.VirtualPanels&&
                            (rtu.Virtual||
                             rtu.SpecialRTUType != SpecialRTUType.NORMAL_RTU);

            switch(args.Message.Type)
            {
              case MessageType.StateSet:

                addItem |= activityWindow.IOActivity;
                break;

              case MessageType.CardRead:

                var cardRead = ( args.Message as CardReadMessage );

                // This is a plain assignment, so for card reads the virtual-panel result is
                // replaced and only the valid and invalid read checkboxes decide.
                addItem = ( activityWindow.ValidReads && cardRead.IsValidRead );
                addItem |= ( activityWindow.InvalidReads && !cardRead.IsValidRead );

                break;
            }

            if(addItem)
            {
              // The item is queued on the window, which adds it from its message loop.
              activityWindow.BeginInvoke(new ActivityWindow.AddActivityDelegate(activityWindow.AddActivity), item);
            }
          }
        }
      }

      // Set the form's contents to conform to its new size
      private void OnSizeChanged(object sender, EventArgs e)
      {
        // The activity panel fills the space below the control rows, with a 10 pixel gap. For
        // example, a height of 600 with the control panel bottom at 70 gives a height of 520 at y
        // 80.
        activityLayoutPanel.Size = new Size(Width, Height - controlLayoutPanel.Bottom - 10);
        activityLayoutPanel.Location = new Point(3, controlLayoutPanel.Bottom + 10);

        ResizeActivityWindows();
      }

      private void OnSiteChanged(object sender, EventArgs e)
      {
        // Selecting the "All Areas" entry first keeps a valid selection while every later entry is
        // removed.
        areaCombo.SelectedIndex = 0;
        while(Areas.Count > 1) Areas.RemoveAt(1);

        // Index 0 is "All Sites", so the area list is left with only "All Areas".
        if(siteCombo.SelectedIndex > 0)
        {
          ISSite site = (((ComboItem)siteCombo.SelectedItem).Value as ISSite);
          foreach(ISArea area in site)
          {
            if(Session.HasAccess(area))
            {
              Areas.Add(new ComboItem(area.Name, area));
            }
          }
        }

        // This selection change raises OnAreaChanged, which refills the panel list for the new
        // area.
        areaCombo.SelectedIndex = (Areas.Count == 2) ? 1 : 0;
      }

      private void OnAreaChanged(object sender, EventArgs e)
      {
        // This mirrors OnSiteChanged one level down. panelCombo has no change handler, so nothing
        // cascades further.
        panelCombo.SelectedIndex = 0;
        while(Panels.Count > 1) Panels.RemoveAt(1);

        if(areaCombo.SelectedIndex > 0)
        {
          ISArea area = (((ComboItem)areaCombo.SelectedItem).Value as ISArea);
          foreach(ISRTU panel in area)
          {
            if(Session.HasAccess(panel))
            {
              Panels.Add(new ComboItem(panel.Name, panel));
            }
          }
        }

        panelCombo.SelectedIndex = (Panels.Count == 2) ? 1 : 0;
      }

      private void OnAddActivityWindow(object sender, EventArgs e)
      {
        // A window with all four activity types cleared would never accept any item.
        if(!validReads.Checked && !invalidReads.Checked && !ioActivity.Checked && !virtualPanels.Checked)
        {
          MessageBox.Show(DesktopClientForm.MainForm, "Please select at least one type of activity to view.", "No Activity Selected");
          return;
        }

        // An "All ..." entry has a null Value, so its level stays null and is treated as
        // unfiltered by OnActivity.
        ISSite site = null;
        if(siteCombo.SelectedItem != null)
        {
          site = ((ComboItem)siteCombo.SelectedItem).Value as ISSite;
        }

        ISArea area = null;
        if(areaCombo.SelectedItem != null)
        {
          area = ((ComboItem)areaCombo.SelectedItem).Value as ISArea;
        }

        ISRTU panel = null;
        if(panelCombo.SelectedItem != null)
        {
          panel = ((ComboItem)panelCombo.SelectedItem).Value as ISRTU;
        }

        ActivityWindow newRecentActivityWindow = new ActivityWindow( site, area, panel, validReads.Checked, invalidReads.Checked, ioActivity.Checked, virtualPanels.Checked );
        // Closed removes the window again through OnClosedActivityWindow.
        newRecentActivityWindow.Closed += OnClosedActivityWindow;
        activityLayoutPanel.Controls.Add(newRecentActivityWindow);
        ResizeActivityWindows();
      }

      /// <summary>
      /// The column count is the panel width divided by 400, limited to between 1 and the number of
      /// windows. The row count is the window count divided by the columns, rounded up. For
      /// example, a width of 1300 with 5 windows gives 3 columns and 2 rows. Each window is then
      /// min(1300 / 3 - 10, 900) = 423 pixels wide and half the height less 10 pixels.
      /// </summary>
      private void ResizeActivityWindows()
      {
        if(activityLayoutPanel.Controls.Count > 0)
        {
          // Minimum width of an activity window
          int minWidth = 400;
          int maxWidth = 900;

          // Number of activity windows that fit across the form
          int newColCount = activityLayoutPanel.Width / minWidth;
          if(newColCount > activityLayoutPanel.Controls.Count) newColCount = activityLayoutPanel.Controls.Count;
          if(newColCount < 1) newColCount = 1;

          // Determine how many rows there will be
          int rowCount = activityLayoutPanel.Controls.Count / newColCount;
          // This rounds the row count up, so that a partly filled last row still gets a share of
          // the height.
          if(rowCount * newColCount < activityLayoutPanel.Controls.Count) rowCount++;

          // Each activity window gets its share of the panel's width and height, less 10 pixels
          foreach(ActivityWindow activityWindow in activityLayoutPanel.Controls)
          {
            int width = Math.Min(activityLayoutPanel.Width / newColCount - 10, maxWidth);
            activityWindow.Size = new Size(width, activityLayoutPanel.Height / rowCount - 10);
          }
        }
      }
      // Removes a closed activity window from activityLayoutPanel
      void OnClosedActivityWindow(object sender, EventArgs e)
      {
        // Make sure the message is from an activity window
        if(sender is ActivityWindow)
        {
          // Remove the window and resize them
          activityLayoutPanel.Controls.Remove(sender as ActivityWindow);
          ResizeActivityWindows();
        }
      }

      /// <summary>
      /// Switches the main form to its reports view. The button is only visible when the user has
      /// the AllReports view option.
      /// </summary>
      private void OnReports(object sender, EventArgs e)
      {
        DesktopClientForm.MainForm.ViewChange(DesktopClientForm.MainForm.ReportsView);
      }

      #endregion

      #region IClientView Members

      public void OnLeaveView()
      {
      }

      public void OnEnterView()
      {
      }

      #endregion
    }
}
