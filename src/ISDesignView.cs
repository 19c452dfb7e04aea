/*
 * Shows a project's object hierarchy as a tree beside a scrollable design canvas, and keeps both
 * in step with events raised by the session. Init subscribes to the session events, builds the
 * split container, tree, design panel and a one-second press timer on its first call, then fills
 * the tree from the project roots and switches the canvas to the session's design screen. Session
 * handlers look the affected object up by ID, find matching nodes by a recursive Tag search in the
 * main tree and in each pop-up tree, and queue UI changes with BeginInvoke. Most context-menu
 * handlers act on the node selected in ContextMenuSource, wrap a dialog in a PropertiesForm, send
 * the result to the session and then reset ContextMenuSource. Open property pages, quick configs
 * and message windows are tracked so they can block view changes and deletes and be closed on
 * logoff.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.ProductImages;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.DesktopClient
{
	/// <summary>
	/// The constructor only builds the context menu and the empty tracking collections. Init must
	/// run before any session event or tree handler fires, because those handlers use Session,
	/// Tree, Design, ImageList and MouseDownTimer, which Init sets.
	/// </summary>
	public class ISDesignView : Panel, IClientView
	{
		/// <summary>
		/// Assigned in Init. Every handler reads the project, the design screen and the add, delete
		/// and edit requests from it.
		/// </summary>
		public SessionInfo Session { get; set; }

		/// <summary>
		/// Init sets this to the instance itself, not to the designView argument passed in.
		/// </summary>
		public ISDesignView DesignView { get; set; }
		/// <summary>
		/// Used by the press timer to play a held sound node.
		/// </summary>
		public ISLiveView LiveView { get; set; }

		public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

		/// <summary>
		/// A 1000 ms timer. A left press on an accessible node starts it, and release or a
		/// left-button move stops it. Its tick plays a sound or opens an image preview.
		/// </summary>
		public Timer MouseDownTimer { get; set; }

		/// <summary>
		/// Created once, in the first call to Init. Init treats a non-null value as the sign that
		/// the controls already exist.
		/// </summary>
		public SplitContainer SplitContainer { get; private set; }

		/// <summary>
		/// Each node's Tag holds the ISObject it shows. FindTreeNode, the drag handlers and every
		/// menu handler depend on this.
		/// </summary>
		public TreeView Tree { get; private set; }

		/// <summary>
		/// Gives access to the drawing state (Draw), the custom controls of the current screen, the
		/// copy list and the toolbar.
		/// </summary>
		public DesignPanel Design { get; private set; }

		// Used for tree icons
		internal ImageList ImageList { get; set; }
		/// <summary>
		/// Reads the keys from ImageList on every access, so it reflects the icons present at that
		/// moment.
		/// </summary>
		private System.Collections.Specialized.StringCollection ImageNames { get { return ImageList.Images.Keys; } }

		/// <summary>
		/// A one-shot marker. OnAddNodeAndEdit sets it before asking for a new node, and
		/// OnNodeAdded compares each new node's parent with it, clears it and requests an edit of
		/// that node.
		/// </summary>
		internal ISObject AddAndEditParent { get; set; }

		/// <summary>
		/// A null value means the main Tree is the menu's target.
		/// </summary>
		private TreeView m_ContextMenuSource;
		/// <summary>
		/// The getter falls back to Tree, so it returns null only when Tree itself is unset.
		/// Handlers that reset it to null therefore make the main tree the target again, and
		/// tree_MouseDown points it at whichever tree was pressed.
		/// </summary>
		private TreeView ContextMenuSource
		{
			get
			{
				if (m_ContextMenuSource == null) return Tree;
				return m_ContextMenuSource;
			}
			set { m_ContextMenuSource = value; }
		}

		/// <summary>
		/// Holds the non-modal editors opened by BeginEdit and the alarm-queue dialog. FormClosed
		/// removes entries. A non-empty list blocks view changes and node deletes.
		/// </summary>
		internal List<Form> PropertyPages { get; set; }

		/// <summary>
		/// Keyed by the edited object, so OnQuickConfig can bring an existing form forward instead
		/// of opening a second one.
		/// </summary>
		internal Dictionary<ISObject, Form> QuickConfigs { get; set; }

		/// <summary>
		/// Each entry's Tree is updated by the node added, changed, moved and deleting handlers, in
		/// the same way as the main tree.
		/// </summary>
		internal List<PopUpTreeView> PopUpTreeViews { get; set; }

		/// <summary>
		/// Holds one messages window per driver. OnMessages reuses an entry only while its form is
		/// still listed in Application.OpenForms.
		/// </summary>
		private Dictionary<ISDriver, MessagesForm> MessagesWindows { get; set; }

		/// <summary>
		/// Stays false until the user drags the splitter. Until then, every size change of the
		/// split container puts the splitter back at 200 pixels.
		/// </summary>
		bool splitContainerUserResize = false;
		/// <summary>
		/// Updated from Panel2 scroll events, one axis per event. ResetScrollBars writes it back.
		/// </summary>
		public Point ScrollLocation = new Point(0, 0);

		/// <summary>
		/// Set by an accessible press and cleared on mouse-up. tree_MouseMove ignores movement
		/// while it is false.
		/// </summary>
		public bool IsDragging { get; set; }

		/// <summary>
		/// IDs of design-screen objects reported by NodeDeleting that have not yet had their
		/// NodeDeleted event.
		/// </summary>
		public List<uint> DeletingNodes { get; set; }
		/// <summary>
		/// For each deleting ID, the custom controls whose screen objects descend from it. They are
		/// captured before the model drops them, so they can still be removed once NodeDeleted
		/// arrives.
		/// </summary>
		public Dictionary<uint, List<CustomControl>> DeletingCustomControls { get; set; }

		/// <summary>
		/// Re-declared with new, but both accessors pass straight through to the base property.
		/// </summary>
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// The press point in the pressed tree's client coordinates. It is the origin for the drag
		/// threshold and the anchor for the image preview.
		/// </summary>
		private Point MouseDownLocation { get; set; }

		/// <summary>
		/// Makes the timer's sound or preview happen only once per press, even though the timer
		/// keeps ticking every second until release.
		/// </summary>
		private bool MouseDownPlayed { get; set; }

		/// <summary>
		/// Non-null only while an image preview opened by the press timer is showing.
		/// </summary>
		private PreviewForm PreviewForm { get; set; }

		public Form MainForm
		{
			get { return DesktopClientForm.MainForm; }
		}

		/// <summary>
		/// Owns the context menu strip and is disposed in Dispose.
		/// </summary>
		private IContainer components;
		private ToolStripMenuItem addNodeMenuItem;
		private ToolStripMenuItem deleteNodeMenuItem;
		private ToolStripSeparator toolStripSeparator;
		private ToolStripMenuItem propertiesMenuItem;
		private ToolStripMenuItem addNodeAndEditMenuItem;
		private ToolStripMenuItem replaceAllMenuItem;
		private ToolStripMenuItem userLevelMenuItem;
		private ToolStripMenuItem ioPointSettingsMenuItem;
		private ToolStripMenuItem findMenuItem;
		private ToolStripMenuItem findByIDMenuItem;
		private ToolStripMenuItem findByNameMenuItem;
		private ToolStripMenuItem allReferencingMenuItem;
		private ToolStripMenuItem allReferencesMenuItem;
		private ToolStripMenuItem createPopupTreeViewMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem exportToDBMenuItem;
		private ToolStripMenuItem exportMenuItem;
		private ToolStripMenuItem importMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem renameFromFileMenuItem;
		private ToolStripMenuItem messagesMenuItem;
		private ToolStripMenuItem quickConfigMenuItem;
		private ToolStripMenuItem alarmQueueSettingsMenuItem;
		private ToolStripMenuItem replicateMenuItem;
		private ToolStripMenuItem addMultipleMenuItem;
		private ToolStripMenuItem reprogramMenuItem;
		private ToolStripMenuItem reprogramThisItemOnlyMenuItem;
		private ToolStripMenuItem reprogramThisItemAndChildrenMenuItem;
		/// <summary>
		/// Internal so other client code can reach the menu. Init attaches it to the main Tree.
		/// </summary>
		internal ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem selectFileMenuItem;
		private ToolStripMenuItem createTemplateMenuItem;

		public ISDesignView()
		{
			InitializeComponent();

			// Both values are set through the type name, so they are shared by every
			// PropertiesForm. The most recently constructed design view becomes ParentObject.
			PropertiesForm.DropBoxColor = Color.AntiqueWhite;
			PropertiesForm.ParentObject = this;

			// Created here rather than in Init, so FormClosed, ViewChangeAllowed and OnLogoff can
			// rely on the collections existing before the first session is attached.
			PropertyPages = new List<Form>();
			QuickConfigs = new Dictionary<ISObject, Form>();
			DeletingNodes = new List<uint>();
			DeletingCustomControls = new Dictionary<uint, List<CustomControl>>();
			MessagesWindows = new Dictionary<ISDriver, MessagesForm>();
			PopUpTreeViews = new List<PopUpTreeView>();
		}

		/// <summary>
		/// Handlers attach to whichever session is passed in. The controls themselves are built
		/// only on the first call; a later call keeps them and replaces only the design panel's
		/// drawing object.
		/// </summary>
		public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
		{
			Session = session;
			DesignView = this;
			LiveView = liveView;

			OutputDebugHandler = outputDebugHandler;

			Session.Refresh += OnRefresh;
			Session.NodeAdded += OnNodeAdded;
			Session.NodeDeleting += OnNodeDeleting;
			Session.NodeDeleted += OnNodeDeleted;
			Session.NodeChanged += OnNodeChanged;
			Session.NodeMoved += OnNodeMoved;
			Session.ScreenChange += OnScreenChange;
			Session.StateChange += OnStateChange;
			Session.BeginEdit += OnBeginEdit;
			Session.RTUList += OnRTUList;
			Session.DriverList += OnDriverList;
			Session.CommMethodList += OnCommMethodList;
			Session.PanelSpecialMessage += OnPanelSpecialMessage;
			Session.UserMaskChanged += OnUserMaskChanged;

			if (SplitContainer == null)
			{
				splitContainerUserResize = false;

				// Built before the tree, so node icon indices computed by Loader.GetImageIndex
				// refer to this list.
				ImageList = new ImageList();
				Loader.BuildTreeImageList(ImageList, null, null);

				// Setup the PropertyPageEditor DLL (this is only needed at design time)
				PropertiesForm.LoadIcon += OnPropertiesForm_LoadIcon;

				SplitContainer = new SplitContainer();
				SplitContainer.Dock = DockStyle.Fill;
				SplitContainer.Orientation = Orientation.Vertical;
				SplitContainer.IsSplitterFixed = false;
				// These two handlers together pin the tree pane at 200 pixels until the user drags
				// the splitter.
				SplitContainer.SizeChanged += SplitContainerSizeChanged;
				SplitContainer.SplitterMoving += SplitterMoving;

				Tree = new TreeView();
				Tree.Dock = DockStyle.Fill;
				Tree.HideSelection = false;
				Tree.ImageList = ImageList;
				Tree.AllowDrop = true;
				Tree.AfterCollapse += tree_AfterCollapse;
				Tree.AfterExpand += tree_AfterExpand;
				Tree.BeforeExpand += tree_BeforeExpand;
				Tree.MouseDown += tree_MouseDown;
				Tree.MouseUp += tree_MouseUp;
				Tree.MouseMove += tree_MouseMove;
				Tree.DoubleClick += tree_DoubleClick;
				Tree.DragEnter += tree_DragEnter;
				Tree.DragOver += tree_DragOver;
				Tree.DragDrop += tree_DragDrop;
				Tree.ContextMenuStrip = contextMenuStrip;

				SplitContainer.Panel1.Controls.Add(Tree);

				// Anchored to the top-left rather than docked, so its size follows the current
				// screen's dimensions and Panel2's auto-scroll handles any overflow.
				Design = new DesignPanel(this);
				Design.Anchor = AnchorStyles.Left | AnchorStyles.Top;

				SplitContainer.Panel2.AutoScroll = true;
				SplitContainer.Panel2.Scroll += OnScroll;
				SplitContainer.Panel2.BackColor = Color.Black;

				SplitContainer.Panel2.Controls.Add(Design);

				// The toolbar sits on this panel beside the split container. Sending it to the
				// back of the z-order lets WinForms lay it out before the Fill-docked split
				// container takes the remaining area.
				Controls.Add(SplitContainer);

				Controls.Add(Design.toolBar);

				Design.BringToFront();
				Design.toolBar.SendToBack();

				// One second of holding a node triggers OnMouseDownTimer.
				MouseDownTimer = new Timer();
				MouseDownTimer.Interval = 1000;
				MouseDownTimer.Enabled = false;
				MouseDownTimer.Tick += OnMouseDownTimer;
			}
			else
			{
				// On a repeat call, the existing controls stay and only the drawing object is
				// rebuilt for the new session.
				Design.Draw = new ISDraw(Session, true);
			}

			// Only the first root clears the tree; later roots are appended. For roots A and B,
			// the call for A clears tree.Nodes and adds A, then the call for B adds B after it.
			bool clearTree = true;
			foreach (ISObject startNode in Session.Project)
			{
				FillTree(Tree, null, startNode, clearTree);
				clearTree = false;
			}

			// Goes through BeginInvoke, so the canvas is sized for the design screen after Init
			// returns.
			OnScreenChange(this, new ScreenChangeArgs(Session.DesignScreen.ID, ChangeType.Normal));
		}

		/// <summary>
		/// Each scroll event carries only one axis, so the other coordinate is kept from the
		/// previous value.
		/// </summary>
		private void OnScroll(object sender, ScrollEventArgs e)
		{
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				ScrollLocation = new Point(e.NewValue, ScrollLocation.Y);
			}
			else
			{
				ScrollLocation = new Point(ScrollLocation.X, e.NewValue);
			}
		}

		/// <summary>
		/// Writes the last recorded offset back to Panel2, so the canvas returns to where the user
		/// had scrolled.
		/// </summary>
		public void ResetScrollBars()
		{

			if (SplitContainer.Panel2.AutoScrollPosition != ScrollLocation)
			{
				SplitContainer.Panel2.AutoScrollPosition = ScrollLocation;
			}
		}

		/// <summary>
		/// A layout size change fires this repeatedly. Once SplitterMoving has set the flag, the
		/// user's width is kept.
		/// </summary>
		private void SplitContainerSizeChanged(object sender, EventArgs e)
		{
			if (splitContainerUserResize == false)
				SplitContainer.SplitterDistance = 200;
		}

		/// <summary>
		/// Fires while the splitter is being dragged. The flag is reset only by the first call to
		/// Init.
		/// </summary>
		private void SplitterMoving(object sender, SplitterCancelEventArgs e)
		{
			splitContainerUserResize = true;
		}

		// A view change is disallowed when there are open propertypages or quickconfigs.
		public bool ViewChangeAllowed()
		{
			// A null collection counts as nothing open. When both collections are non-empty, the
			// user sees the same warning twice.
			if (PropertyPages == null)
				return true;

			if (PropertyPages.Count > 0)
			{
				MessageBox.Show(DesktopClientForm.MainForm, "Please close all dialogs before proceeding.", Session.ProductInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			if (QuickConfigs == null)
				return true;

			if (QuickConfigs.Keys.Count > 0)
			{
				MessageBox.Show(DesktopClientForm.MainForm, "Please close all dialogs before proceeding.", Session.ProductInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// True only when no property page and no quick config is open.
			return PropertyPages.Count == 0 && QuickConfigs.Keys.Count == 0;
		}

		/// <summary>
		/// Used by OnRefresh to resize the canvas on this control's thread.
		/// </summary>
		public delegate void ScreenSizeChangeDelegate(Size newSize);
		public void ScreenSizeChange(Size newSize)
		{
			Design.Size = newSize;
		}
		/// <summary>
		/// Each entry is removed before its form is closed, so every loop shrinks its collection
		/// even if closing a form calls back into FormClosed.
		/// </summary>
		public void OnLogoff()
		{

			if (PropertyPages != null)
			{
				while (PropertyPages.Count > 0)
				{
					Form propertiesPage = PropertyPages[0];
					PropertyPages.RemoveAt(0);
					propertiesPage.Close();
				}
			}

			if (QuickConfigs != null)
			{
				while (QuickConfigs.Keys.Count > 0)
				{
					ISObject quickConfigTarget = QuickConfigs.Keys.First();
					Form quickConfig = QuickConfigs[quickConfigTarget];
					QuickConfigs.Remove(quickConfigTarget);
					quickConfig.Close();
				}
			}

			if (MessagesWindows != null)
			{
				while (MessagesWindows.Keys.Count > 0)
				{
					ISDriver driver = MessagesWindows.Keys.First();
					MessagesForm messagesForm = MessagesWindows[driver];
					MessagesWindows.Remove(driver);
					messagesForm.Close();
				}
			}

			if (PreviewForm != null)
			{
				PreviewForm.Close();
				PreviewForm = null;
			}

			// Clears the canvas's child controls, its custom-control map and the drawing's cached
			// images, so the next session starts empty.
			if (Design != null)
			{
				Design.Controls.Clear();
				Design.CustomControls.Clear();
				Design.Draw.Images.Clear();
			}
		}

		/// <summary>
		/// Objects on the current design screen get a targeted repaint. The design screen itself
		/// gets a resize and a full repaint. Any other object only reaches the custom-control
		/// check.
		/// </summary>
		public void OnRefresh(object sender, RefreshArgs args)
		{
			ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
			if (obj == null || Design == null)
				return;

			if (obj is ISScreenObject)
			{
				ISScreenObject screenObj = obj as ISScreenObject;
				// Only objects on the current Design View screen are redrawn.
				if (screenObj.ScreenParent == Session.DesignScreen)
				{
					// When a drag region is in progress, the old area is repainted first and the
					// region is reset from the current drawing region. The new area is then
					// repainted.
					if (screenObj.TempRegion != null)
					{
						// Clear out the behind region.
						Rectangle curBounds = this.Design.Draw.GetInvalidRectangle(screenObj, true);
						// Adds 8 pixels on every side for selection handles. Bounds of
						// (100,50,40,20) invalidate (92,42,56,36).
						this.Design.Invalidate(new Rectangle(curBounds.X - 8, curBounds.Y - 8, curBounds.Width + (2 * 8), curBounds.Height + (2 * 8)));

						screenObj.TempRegion = ISScreenObject.CopyRegion(screenObj.DrawingRegion);
					}

					Rectangle newBounds = this.Design.Draw.GetInvalidRectangle(screenObj, true);
					this.Design.Invalidate(new Rectangle(newBounds.X - 8, newBounds.Y - 8, newBounds.Width + (2 * 8), newBounds.Height + (2 * 8)));
				}
			}
			else if (obj == Session.DesignScreen)
			{
				// The screen's float width and height are truncated to int, and the resize is
				// queued onto this control's thread.
				BeginInvoke(new ScreenSizeChangeDelegate(ScreenSizeChange), new Size((int)((ISScreen)obj).Width, (int)((ISScreen)obj).Height));
				Design.Invalidate();
			}

			if (Design != null && Design.CustomControls != null)
			{
				lock (Design.CustomControls)
				{
					// If the refresh object corresponds with one of the custom controls on the current Design View screen,
					// tell the DesignPanel instance that a custom control has changed. Regardless, send the refresh to the given 
					// refresh object's custom control:
					foreach (KeyValuePair<ISScreenObject, CustomControl> kvp in Design.CustomControls)
					{
						// Each custom control decides whether the changed object affects it.
						// Matching controls are reported to the design panel asynchronously, keyed
						// by their screen object.
						CustomControl cc = kvp.Value;
						if (cc.ControlChanged(obj))
						{
							BeginInvoke(new DesignPanel.CustomControlChanged(Design.OnCustomControlChanged), kvp.Key);
						}
					}
				}
			}
		}

		// If this object is being displayed on the design view screen and it is referenced by an object's label, then
		// redraw that object to ensure that the label shows accurately.
		private void CheckForLabelChange(ISScreenObject screenObj, ISObject labelObj)
		{
			// Repaints the object, with the same 8-pixel margin, when the label of its current
			// state points at the changed object, and then checks every child recursively.
			if (screenObj.States[screenObj.CurrentState].LabelObject == labelObj)
			{
				Design.Invalidate(new Rectangle((int)screenObj.Left - 8, (int)screenObj.Top - 8,
																				(int)screenObj.Width + (2 * 8), (int)screenObj.Height + (2 * 8)));
			}

			foreach (ISScreenObject childObj in screenObj)
				CheckForLabelChange(childObj, labelObj);
		}

		/// <summary>
		/// The node is inserted only under a parent node that is already shown, so objects whose
		/// parent is hidden or outside a pop-up tree's scope are skipped in that tree.
		/// </summary>
		public void OnNodeAdded(object sender, RefreshArgs args)
		{
			ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
			if (obj == null)
				return;

			TreeNode parentTreeNode = FindTreeNode(Tree, null, obj.Parent);
			if (parentTreeNode != null)
				OnFillTree(Tree, parentTreeNode, obj, false);

			foreach (PopUpTreeView popupTreeView in PopUpTreeViews)
			{
				TreeNode parentPopUpTreeNode = FindTreeNode(popupTreeView.Tree, null, obj.Parent);
				if (parentPopUpTreeNode != null)
					OnFillTree(popupTreeView.Tree, parentPopUpTreeNode, obj, false);
			}

			// Any screen object added anywhere under the design screen repaints the whole canvas.
			if (obj is ISScreenObject && obj.HasParent(Session.DesignScreen))
				Design.Invalidate();

			// A match completes an "Add Node and Edit": the marker is cleared first, so a second
			// added sibling is not edited as well.
			if (obj.Parent == AddAndEditParent)
			{
				AddAndEditParent = null;
				Session.EditRequest(obj);
			}

			// An open properties form or quick config for the owning RTU is told about the new
			// object on that form's own thread.
			if (obj != null && obj.RTUParent != null)
			{
				ISRTU itemRTU = obj.RTUParent;
				PropertiesForm propForm = GetExistingPropertyPage(itemRTU) as PropertiesForm;
				if (propForm == null)
					propForm = GetExistingQuickConfig(itemRTU) as PropertiesForm;
				if (propForm != null)
					propForm.BeginInvoke(new PropertiesForm.OnRefreshDelegate(propForm.OnRefresh), obj);
			}
		}

		public delegate void TreeNodeChanged(TreeNode treeNode, ISObject obj);
		/// <summary>
		/// Only the label changes. The icon and position stay as they are.
		/// </summary>
		public void OnTreeNodeChanged(TreeNode treeNode, ISObject obj)
		{
			treeNode.Text = obj.Name;
		}

		/// <summary>
		/// Renames the matching node in every tree first. The remaining work depends on what kind
		/// of object changed.
		/// </summary>
		public void OnNodeChanged(object sender, RefreshArgs args)
		{
			ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
			if (obj == null)
				return;

			TreeNode treeNode = FindTreeNode(Tree, null, obj);
			if (treeNode != null)
				Tree.BeginInvoke(new TreeNodeChanged(OnTreeNodeChanged), treeNode, obj);

			foreach (PopUpTreeView pop in PopUpTreeViews)
			{
				TreeNode popTreeNode = FindTreeNode(pop.Tree, null, obj);
				if (popTreeNode != null)
					pop.Tree.BeginInvoke(new TreeNodeChanged(OnTreeNodeChanged), popTreeNode, obj);
			}

			// Design-screen changes reuse OnRefresh for the targeted repaint and for the
			// custom-control notification.
			if (obj == Session.DesignScreen || (obj is ISScreenObject && obj.HasParent(Session.DesignScreen)))
				OnRefresh(sender, args);

			// A setup change rebuilds the whole main tree, since it can alter which objects are
			// hidden. The first root's queued fill clears the tree and the others append.
			if (obj is ISSetup)
			{
				bool clearTree = true;
				foreach (ISObject startNode in Session.Project)
				{
					OnFillTree(Tree, null, startNode, clearTree);
					clearTree = false;
				}
			}
			else if (obj.HasHiddenChildren)
			{
				// With clearTree true and an existing node, FillTree empties that node's children
				// and rebuilds them, keeping the node itself.
				TreeNode changedTreeNode = FindTreeNode(Tree, null, obj);
				if (changedTreeNode != null)
					OnFillTree(Tree, changedTreeNode, obj, true);
			}
			else if (obj is ISRTU)
			{
				// If there is an open properties form for
				// this RTU, update its UI (since the properties form
				// can only edit a snapshot of the current state of this RTU).
				PropertiesForm propForm = GetExistingPropertyPage(obj) as PropertiesForm;
				// Falls back to the quick config when no full properties page is open for the RTU.
				if (propForm == null)
					propForm = GetExistingQuickConfig(obj) as PropertiesForm;
				if (propForm != null)
					propForm.BeginInvoke(new PropertiesForm.RefreshButtonsDelegate(propForm.RefreshButtons), null);
			}
			else if (obj is ISScreenObject)
			{
				// If is frozen, and this frozen item was selected, make
				// sure it is no longer selected on the drawing area.
				if (((ISScreenObject)obj).FreezeEdit)
				{
					// A frozen object cannot stay selected, so it is dropped from the selection
					// and its area is repainted.
					if (Design.Draw.selectedItems.Contains(obj))
					{
						Design.Draw.selectedItems.Remove((ISScreenObject)obj);
						Design.Invalidate(Design.Draw.GetInvalidRectangle((ISScreenObject)obj, false));
					}
				}
			}

			lock (Design.CustomControls)
			{
				// If the refresh object corresponds with one of the custom controls on the current Design View screen,
				// tell the DesignPanel instance that a custom control has changed. Regardless, send the refresh to the given 
				// refresh object's custom control:
				foreach (KeyValuePair<ISScreenObject, CustomControl> kvp in Design.CustomControls)
				{
					// The same custom-control notification as in OnRefresh, run here without
					// OnRefresh's null check on Design.
					CustomControl cc = kvp.Value;
					if (cc.ControlChanged(obj))
					{
						BeginInvoke(new DesignPanel.CustomControlChanged(Design.OnCustomControlChanged), kvp.Key);
					}
				}
			}

			// Scans the whole design screen for objects whose label shows the changed object.
			foreach (ISScreenObject screenObj in Session.DesignScreen)
				CheckForLabelChange(screenObj, obj);
		}

		public delegate void TreeNodeMoved(TreeView tree, TreeNode oldParentTreeNode, TreeNode newParentTreeNode, TreeNode targetTreeNode);
		/// <summary>
		/// Detaches the node and appends it as the new parent's last child, then selects it.
		/// </summary>
		public void OnTreeNodeMoved(TreeView tree, TreeNode oldParentTreeNode, TreeNode newParentTreeNode, TreeNode targetNode)
		{
			oldParentTreeNode.Nodes.Remove(targetNode);
			newParentTreeNode.Nodes.Add(targetNode);
			tree.SelectedNode = targetNode;
		}
		/// <summary>
		/// The new parent is read from the model, so the session has already applied the move when
		/// this event arrives.
		/// </summary>
		public void OnNodeMoved(object sender, NodeMovedArgs args)
		{
			ISObject oldParentObj = Session.Project.FindNodeByID(args.OldParentID);
			ISObject nodeObj = Session.Project.FindNodeByID(args.TargetID);
			if (oldParentObj == null || nodeObj == null)
				return;

			TreeNode oldParentTreeNode = FindTreeNode(Tree, null, oldParentObj);
			TreeNode newParentTreeNode = FindTreeNode(Tree, null, nodeObj.Parent);
			TreeNode movedTreeNode = FindTreeNode(Tree, null, nodeObj);

			if (nodeObj is ISScreenObject)
				Design.Invalidate();

			// The main tree is updated only when all three nodes are shown; otherwise it is left
			// as it is.
			if (oldParentTreeNode != null && newParentTreeNode != null && movedTreeNode != null)
				Tree.BeginInvoke(new TreeNodeMoved(OnTreeNodeMoved), this.Tree, oldParentTreeNode, newParentTreeNode, movedTreeNode);

			foreach (PopUpTreeView pop in PopUpTreeViews)
			{
				oldParentTreeNode = FindTreeNode(pop.Tree, null, oldParentObj);
				newParentTreeNode = FindTreeNode(pop.Tree, null, nodeObj.Parent);
				movedTreeNode = FindTreeNode(pop.Tree, null, nodeObj);

				// A pop-up tree shows only part of the hierarchy. A move out of its scope removes
				// the node, and a move into its scope builds the node and its subtree under the
				// new parent.
				if (oldParentTreeNode != null && newParentTreeNode != null && movedTreeNode != null)
					pop.Tree.BeginInvoke(new TreeNodeMoved(OnTreeNodeMoved), pop.Tree, oldParentTreeNode, newParentTreeNode, movedTreeNode);
				else if (oldParentTreeNode != null && newParentTreeNode == null && movedTreeNode != null)
				{
					// Remove the old one, and replace it with a new one:
					pop.Tree.BeginInvoke(new TreeNodeDeleted(OnTreeNodeDeleted), movedTreeNode);
				}
				else if (oldParentTreeNode == null && newParentTreeNode != null)
				{
					// Now the node needs to be entered into the tree:
					pop.Tree.BeginInvoke(new FillTreeDelegate(OnFillTree), pop.Tree, newParentTreeNode, nodeObj, false);
				}

			}
		}

		public delegate void TreeNodeDeleted(TreeNode treeNode);
		/// <summary>
		/// Removes the node through its parent's collection.
		/// </summary>
		public void OnTreeNodeDeleted(TreeNode treeNode)
		{
			if (treeNode != null)
				treeNode.Parent.Nodes.Remove(treeNode);
		}

		/// <summary>
		/// Tree nodes are queued for removal as soon as the delete starts. Design-screen objects
		/// are also recorded so their custom controls can be removed when the delete completes.
		/// </summary>
		public void OnNodeDeleting(object sender, RefreshArgs args)
		{
			ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
			if (obj != null)
			{
				TreeNode deletedTreeNode = FindTreeNode(Tree, null, obj);
				if (deletedTreeNode != null)
					Tree.BeginInvoke(new TreeNodeDeleted(OnTreeNodeDeleted), deletedTreeNode);

				foreach (PopUpTreeView pop in PopUpTreeViews)
				{
					TreeNode deletedPopNode = FindTreeNode(pop.Tree, null, obj);
					if (deletedPopNode != null)
						pop.Tree.BeginInvoke(new TreeNodeDeleted(OnTreeNodeDeleted), deletedPopNode);
				}

				if (obj is ISScreenObject && obj.HasParent(Session.DesignScreen))
				{
					List<CustomControl> customControls = new List<CustomControl>();
					foreach (KeyValuePair<ISScreenObject, CustomControl> kvp in Design.CustomControls)
					{
						// Collects the custom controls of every descendant of the deleting object,
						// so a whole group's controls go with it.
						if (kvp.Key.IsChildOf(obj))
						{
							customControls.Add(kvp.Value);
						}
					}

					if (customControls.Count > 0)
						DeletingCustomControls[args.ObjectID] = customControls;

					DeletingNodes.Add(args.ObjectID);
				}
			}
		}

		public void OnNodeDeleted(object sender, RefreshArgs args)
		{
			// If this objectID was in the node deletion list, then
			// remove it from there:
			if (DeletingNodes.Contains(args.ObjectID))
			{
				// Only IDs that OnNodeDeleting recorded are handled. Other deletions never touch
				// the canvas.
				DeletingNodes.Remove(args.ObjectID);

				// See if the deleted object is in our list of
				// custom controls on this screen.
				foreach (ISScreenObject key in Design.CustomControls.Keys)
				{
					if (key.ID == args.ObjectID)
					{
						Control customControl = Design.CustomControls[key];
						Design.BeginInvoke(new DesignPanel.CustomControlDeleted(Design.OnCustomControlDeleted), customControl);
						Design.CustomControls.Remove(key);
						// The loop is left right after Remove, so enumeration never resumes over
						// the changed dictionary.
						break;
					}
				}

				// Loop through the list of deleted custom controls and remove any
				// that were deleting as an ancestor of the given objectID node:
				if (DeletingCustomControls.ContainsKey(args.ObjectID))
				{
					// Removes the descendant controls captured when the delete started.
					List<CustomControl> customControls = DeletingCustomControls[args.ObjectID];
					DeletingCustomControls.Remove(args.ObjectID);
					foreach (CustomControl cc in customControls)
					{
						Design.BeginInvoke(new DesignPanel.CustomControlDeleted(Design.OnCustomControlDeleted), cc);
					}
				}

				// Repaints only after the last pending deletion. If three recorded deletes are in
				// flight, the canvas is invalidated once, when the third NodeDeleted arrives.
				if (DeletingNodes.Count == 0)
				{
					Design.Invalidate();
				}
			}
		}

		public delegate void ChangeScreensDelegate(ScreenChangeArgs args);
		public void OnScreenChange(object sender, ScreenChangeArgs args)
		{
			// Queued, so the screen switch runs on this control's thread after the current event
			// handler finishes.
			BeginInvoke(new ChangeScreensDelegate(ChangeScreens), args);
		}

		/// <summary>
		/// Each custom control is asked to unregister its handlers before the map and the panel's
		/// controls are cleared. The canvas is then sized to the new screen, and Panel2's
		/// AutoScrollMinSize is set to match so its scrollbars span the whole screen.
		/// </summary>
		public void ChangeScreens(ScreenChangeArgs args)
		{
			Design.Draw.selectedItems.Clear();

			foreach (KeyValuePair<ISScreenObject, CustomControl> kvp in Design.CustomControls)
			{
				CustomControl cc = kvp.Value;
				cc.UnregisterEventHandlers(cc);
			}

			Design.CustomControls.Clear();
			Design.Controls.Clear();

			// Generate an invalidate.
			ISScreen newScreen = Session.Project.FindNode<ISScreen>(args.ScreenID);
			Design.Size = new System.Drawing.Size((int)newScreen.Width, (int)newScreen.Height);
			SplitContainer.Panel2.AutoScrollMinSize = Design.Size;
			Design.Invalidate();
		}

		/// <summary>
		/// Repaints the object's own bounds, with no margin, and only for objects under the design
		/// screen.
		/// </summary>
		public void OnStateChange(object sender, StateChangeArgs args)
		{

			ISScreenObject stateChangedObj = Session.Project.FindNodeByID(args.ObjectID) as ISScreenObject;

			if (stateChangedObj == null || !stateChangedObj.HasParent(Session.DesignScreen))
				return;

			// The object's rectangle is in the canvas's coordinates, so the canvas is invalidated.
			Design.Invalidate(new Rectangle((int)stateChangedObj.Left, (int)stateChangedObj.Top, (int)stateChangedObj.Width, (int)stateChangedObj.Height));
		}

		/// <summary>
		/// Objects without a custom UI get a generic properties page. Screen objects get the
		/// screen-object editor, centred on the main window. Both are tracked in PropertyPages.
		/// </summary>
		public void BeginEdit(object sender, RefreshArgs args)
		{
			ISObject target = Session.Project.FindNodeByID(args.ObjectID);
			if (target != null)
			{
				Form mainForm = DesktopClientForm.MainForm;

				if (!target.HasCustomUIForm)
				{
					PropertiesForm propertiesForm = new PropertiesForm(Session, target, mainForm);
					PropertyPages.Add(propertiesForm);
					propertiesForm.Show(mainForm);
				}
				else if (target is ISScreenObject || target is ISPolyScreenObject)
				{
					ISScreenObject screenObject = target as ISScreenObject;
					EditScreenObject eso = new EditScreenObject(Session, screenObject);
					// With the main window at (100,100) sized 800x600 and a 400x300 editor, the
					// editor is placed at (300,250).
					eso.Location = new Point(mainForm.Location.X + (mainForm.Width - eso.Width) / 2, mainForm.Location.Y + (mainForm.Height - eso.Height) / 2);
					PropertyPages.Add(eso);
					eso.Show(mainForm);
				}
				else
					MessageBox.Show(DesktopClientForm.MainForm, "Unknown custom UI form for type: ", target.GetType().ToString());
			}
		}

		public delegate void BeginEditDelegate(object sender, RefreshArgs args);
		/// <summary>
		/// The session raises this; the form is opened on this control's thread.
		/// </summary>
		public void OnBeginEdit(object sender, RefreshArgs args)
		{
			BeginInvoke(new BeginEditDelegate(BeginEdit), this, args);
		}

		public delegate void IndexChangedDelegate(object sender, RefreshArgs args);

		/// <summary>
		/// Repaints this panel so drawing reflects the new user mask.
		/// </summary>
		private void OnUserMaskChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Property-page icons come from the same image list as the tree icons.
		/// </summary>
		private void OnPropertiesForm_LoadIcon(object sender, LoadIconArgs e)
		{
			e.Result = Loader.GetPropertyPageIcon(ImageList, e.EditObject, e.RequestedKey);
		}

		public delegate void RTUListDelegate(object sender, RTUListArgs args);
		/// <summary>
		/// After OK, AddRTU is sent once per requested unit, all with the same class, vendor and
		/// device. A count of 3 sends three identical requests; a count of 0 sends none.
		/// </summary>
		public void RTUList(object sender, RTUListArgs args)
		{
			ISDriver dr = Session.Project.FindNode<ISDriver>(args.DriverID);

			AddPanelForm addPanelForm = new AddPanelForm(args.ParentID, dr, args.RTUList);

			if (addPanelForm.ShowDialog() == DialogResult.OK)
			{
				for (int counter = 0; counter < addPanelForm.numberToAdd.Value; counter++)
					Session.AddRTU(args.ParentID, addPanelForm.ClassName, addPanelForm.Vendor, addPanelForm.DeviceName, args.DriverID);
			}
		}

		public void OnRTUList(object sender, RTUListArgs args)
		{
			BeginInvoke(new RTUListDelegate(RTUList), this, args);
		}

		public delegate void DriverListDelegate(object sender, DriverListArgs args);
		public void DriverList(object sender, DriverListArgs args)
		{
			// A single available driver is added without a dialog. Any other count, including
			// zero, opens the chooser.
			if (args.DriverList.Count == 1)
				Session.AddDriver(args.ParentID, args.DriverList[0]);
			else
			{
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.AddDriver ad = new AddDriver(args.DriverList);
				PropertiesForm propertiesForm = new PropertiesForm(Session, ad, mainForm);
				if (propertiesForm.ShowDialog() == DialogResult.OK)
					Session.AddDriver(args.ParentID, ad.DriverType);
			}
		}

		public void OnDriverList(object sender, DriverListArgs args)
		{
			BeginInvoke(new DriverListDelegate(DriverList), this, args);
		}

		public delegate void CommMethodListDelegate(object sender, CommMethodListArgs args);
		/// <summary>
		/// The chooser always opens, even when the list has a single entry.
		/// </summary>
		public void CommMethodList(object sender, CommMethodListArgs args)
		{
			Form mainForm = DesktopClientForm.MainForm;
			ISClientDialogs.AddCommMethod ac = new AddCommMethod(args.CommMethodList);
			PropertiesForm propertiesForm = new PropertiesForm(Session, ac, mainForm);
			if (propertiesForm.ShowDialog() == DialogResult.OK)
				Session.AddCommMethod(args.ParentID, ac.CommMethodType);
		}

		public void OnCommMethodList(object sender, CommMethodListArgs args)
		{
			BeginInvoke(new CommMethodListDelegate(CommMethodList), this, args);
		}

		/// <summary>
		/// Called when a tracked form closes, so the open-dialog checks stop counting it.
		/// </summary>
		public void FormClosed(Form form)
		{
			if (PropertyPages.Contains(form))
				PropertyPages.Remove(form);

			if (QuickConfigs.ContainsValue(form))
			{
				foreach (KeyValuePair<ISObject, Form> kvp in QuickConfigs)
				{
					if (kvp.Value == form)
					{
						// Only the first entry holding this form is removed. Returning here also
						// keeps enumeration from continuing over the changed dictionary.
						QuickConfigs.Remove(kvp.Key);
						return;
					}
				}
			}
		}

		#region Tree handlers

		/// <summary>
		/// Records the collapsed state on the object and switches both icons to their collapsed
		/// variants.
		/// </summary>
		internal void tree_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			TreeNode treeNode = e.Node;
			if (treeNode != null && treeNode.Tag is ISObject)
			{
				ISObject obj = treeNode.Tag as ISObject;
				obj.Expanded = false;
				treeNode.ImageIndex = Loader.GetImageIndex(ImageList, obj, obj.ImageKey, false, false);
				treeNode.SelectedImageIndex = Loader.GetImageIndex(ImageList, obj, obj.SelectedImageKey, false, true);
			}
		}

		/// <summary>
		/// Expansion is refused for nodes whose object the session denies access to.
		/// </summary>
		internal void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node != null && (!Session.HasAccess(e.Node.Tag as ISObject)))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The mirror of tree_AfterCollapse: records the expanded state and switches to the
		/// expanded icons.
		/// </summary>
		internal void tree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			TreeNode treeNode = e.Node;
			if (treeNode != null && treeNode.Tag is ISObject)
			{
				ISObject obj = treeNode.Tag as ISObject;
				obj.Expanded = true;
				treeNode.ImageIndex = Loader.GetImageIndex(ImageList, obj, obj.ImageKey, true, false);
				treeNode.SelectedImageIndex = Loader.GetImageIndex(ImageList, obj, obj.SelectedImageKey, true, true);
			}
		}

		/// <summary>
		/// Any button selects the node under the pointer, so a right-click menu acts on it, and
		/// marks this tree as the menu's target. Only the left button arms the preview timer.
		/// </summary>
		internal void tree_MouseDown(object sender, MouseEventArgs e)
		{
			TreeView view = sender as TreeView;

			// Get the node at the current mouse pointer location.
			TreeNode node = view.GetNodeAt(e.X, e.Y);

			// Set a flag to show that the mouse button is down.
			if (node != null)
			{
				if (Session.HasAccess(node.Tag as ISObject))
				{
					MouseDownLocation = e.Location;
					view.SelectedNode = node;
					// The pressed tree (the main one or a pop-up tree) is the one the menu acts on.
					ContextMenuSource = view;
					// Set for right presses too. tree_MouseMove only starts a drag while the left
					// button is held.
					IsDragging = true;

					if (e.Button == MouseButtons.Left)
					{
						MouseDownPlayed = false;
						MouseDownTimer.Start();
					}
				}
				else
				{
					MessageBox.Show(DesktopClientForm.MainForm, "Access Denied!");
				}
			}
		}

		internal void tree_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing the button ends the press: no drag, no pending or open preview.
			IsDragging = false;
			// Cancels a pending timer action and closes any preview already shown.
			MouseDownTimer.Stop();
			if (PreviewForm != null)
			{
				PreviewForm.Close();
				PreviewForm = null;
			}
		}

		internal void tree_MouseMove(object sender, MouseEventArgs e)
		{
			if (!IsDragging)
				return;

			if (e.Button == MouseButtons.Left)
			{
				// If the mouse moves outside the rectangle, start the drag.
				if (Math.Abs(e.X - MouseDownLocation.X) >= SystemInformation.DoubleClickSize.Width ||
					Math.Abs(e.Y - MouseDownLocation.Y) >= SystemInformation.DoubleClickSize.Height)
				{
					// Starts the drag-and-drop operation using the
					// selected object's value name.
					TreeView view = sender as TreeView;
					// Moving at least the double-click distance on either axis starts a drag. With
					// a 4x4 size and a press at (10,10), a move to (13,14) starts one, because the
					// Y change is 4. The payload is the object's ValueName; the drop handlers
					// resolve it back. Ctrl at drag start chooses copy.
					ISObject obj = view.SelectedNode.Tag as ISObject;
					if (obj != null)
						view.DoDragDrop(obj.ValueName, ModifierKeys.HasFlag(Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move);
				}

				MouseDownTimer.Stop();

				if (PreviewForm != null)
				{
					PreviewForm.Close();
					PreviewForm = null;
				}
			}
		}

		internal void tree_DoubleClick(object sender, EventArgs e)
		{
			ISObject obj = (sender as TreeView).SelectedNode.Tag as ISObject;
			if (obj != null)
			{
				ISScreen screen = Session.DesignScreen;
				bool designInvalidate = false;
				if (obj is ISScreen)
				{
					screen = obj as ISScreen;
				}
				else if (obj is ISScreenObject)
				{
					// Unselect all currently selected items:
					Design.Draw.selectedItems.Clear();
					// A frozen object is deselected but not reselected. The canvas is still
					// repainted and the view switches to its owning screen.
					if (!((ISScreenObject)obj).FreezeEdit)
					{
						Design.Draw.selectedItems.Add(obj as ISScreenObject);
						Design.Draw.selectedItems[0].TempRegion = ISScreenObject.CopyRegion(Design.Draw.selectedItems[0].DrawingRegion);
					}

					designInvalidate = true;

					screen = obj.FindParent<ISScreen>();
				}

				// Switching screens clears the canvas copy list and makes the target the session's
				// design screen before the change is queued.
				if (screen != null && screen != Session.DesignScreen)
				{
					Design.copyItems.Clear();
					Session.DesignScreen = screen;
					OnScreenChange(this, new ScreenChangeArgs(screen.ID, ChangeType.Normal));
				}

				if (designInvalidate)
					Design.Invalidate();
			}
		}

		/// <summary>
		/// The drop is allowed only onto a different object that accepts the dragged one, or
		/// that the dragged one can auto-create children for. Ctrl selects copy, otherwise move.
		/// DragOver repeats the same rule as the pointer moves.
		/// </summary>
		internal void tree_DragEnter(object sender, DragEventArgs e)
		{
			// The effect starts at None, so each early return refuses the drop.
			e.Effect = DragDropEffects.None;

			Point point = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
			TreeNode dropNode = ((TreeView)sender).GetNodeAt(point);
			if (dropNode == null)
				return;

			ISObject dropHere = dropNode.Tag as ISObject;
			ISObject dragHere = ISObject.GetObjectFromValueName((string)e.Data.GetData(typeof(string)), Session.Project);
			if (dropHere != null && dragHere != null && dropHere != dragHere && (dropHere.CanDrop(dragHere) || dragHere.CanAutoCreateChildFor(dropHere)))
				e.Effect = ModifierKeys.HasFlag(Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move;
		}

		internal void tree_DragOver(object sender, DragEventArgs e)
		{
			// Re-evaluated on every move, because the node under the pointer changes.
			e.Effect = DragDropEffects.None;

			Point point = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
			TreeNode dropNode = ((TreeView)sender).GetNodeAt(point);
			if (dropNode == null)
				return;

			ISObject dropHere = dropNode.Tag as ISObject;
			ISObject dragHere = ISObject.GetObjectFromValueName((string)e.Data.GetData(typeof(string)), Session.Project);
			if (dropHere != null && dragHere != null && dropHere != dragHere && (dropHere.CanDrop(dragHere) || dragHere.CanAutoCreateChildFor(dropHere)))
				e.Effect = ModifierKeys.HasFlag(Keys.Control) ? DragDropEffects.Copy : DragDropEffects.Move;
		}

		internal void tree_DragDrop(object sender, DragEventArgs e)
		{
			// An auto-create prompt comes first; if it is declined or not possible, the copy/move
			// rule is tried next. The wording and the action follow e.Effect as last set by
			// DragOver.
			ISObject draggedObject = ISObject.GetObjectFromValueName((string)e.Data.GetData(typeof(string)), Session.Project);
			if (draggedObject == null) return;

			Point point = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
			TreeNode dropNode = ((TreeView)sender).GetNodeAt(point);
			if (dropNode.Tag != null && draggedObject.CanAutoCreateChildFor(dropNode.Tag as ISObject) &&
				MessageBox.Show(DesktopClientForm.MainForm, "Continue with auto-create?", ProductInfo.Current.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				Session.AutoCreate(((ISObject)dropNode.Tag).ID, draggedObject.ID);
				return;
			}

			// Dropping onto the dragged object itself is ignored.
			if (dropNode.Tag != draggedObject && ((ISObject)dropNode.Tag).CanDrop(draggedObject))
				if (MessageBox.Show(DesktopClientForm.MainForm, e.Effect == DragDropEffects.Copy ? "Continue with copy?" : "Continue with move?", ProductInfo.Current.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					if (e.Effect == DragDropEffects.Copy)
						Session.AddCopy(dropNode.Tag as ISObject, draggedObject);
					else
						Session.ReparentNode(dropNode.Tag as ISObject, draggedObject);
				}
		}

		#endregion

		/// <summary>
		/// A depth-first search that compares each Tag with obj by reference. A null treeNode
		/// starts from every root. The first node found in pre-order is returned, or null.
		/// </summary>
		public TreeNode FindTreeNode(TreeView tree, TreeNode treeNode, ISObject obj)
		{
			if (treeNode == null)
			{
				foreach (TreeNode tn in tree.Nodes)
				{
					TreeNode ctn = FindTreeNode(tree, tn, obj);
					if (ctn != null)
						return ctn;
				}
			}

			if (treeNode == null) return null;

			// Reached with a non-null node either directly or from the root loop's recursive
			// calls.
			if (treeNode.Tag == obj)
				return treeNode;

			foreach (TreeNode ctn in treeNode.Nodes)
			{
				TreeNode ftn = FindTreeNode(tree, ctn, obj);
				if (ftn != null)
					return ftn;
			}

			return null;
		}

		public delegate void FillTreeDelegate(TreeView tree, TreeNode treeNode, ISObject treeObject, bool clearTree);
		/// <summary>
		/// Objects the project marks as hidden are skipped together with their whole subtree.
		/// Recursive calls pass clearTree false, so every visible child gets a new node.
		/// </summary>
		public void FillTree(TreeView tree, TreeNode treeNode, ISObject treeObject, bool clearTree)
		{
			if (clearTree)
			{
				if (treeNode != null)
					treeNode.Nodes.Clear();
				else
					tree.Nodes.Clear();
			}

			if (!Session.Project.IsTreeNodeHidden(treeObject))
			{
				// Should we use the current node, or add a new node to the tree?
				TreeNode currentTreeNode = treeNode;
				// A new node is created unless an existing node is being refilled in place, which
				// happens only when clearTree is true and treeNode is given.
				if (treeNode == null || !clearTree)
				{
					// Create a node for the current object and set it on the proper parent node;
					currentTreeNode = new TreeNode(treeObject.Name);
					currentTreeNode.ImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.ImageKey, false, false);
					currentTreeNode.SelectedImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.SelectedImageKey, false, true);
					currentTreeNode.Tag = treeObject;

					if (treeNode == null)
					{
						tree.Nodes.Add(currentTreeNode);
					}
					else
					{
						treeNode.Nodes.Add(currentTreeNode);
					}
				}

				// Get the children.
				foreach (ISObject childObject in treeObject)
					FillTree(tree, currentTreeNode, childObject, false);
			}
		}

		/// <summary>
		/// Queued on the tree's own thread, so session handlers can call it from any thread.
		/// </summary>
		public void OnFillTree(TreeView tree, TreeNode treeNode, ISObject treeObject, bool clearTree)
		{
			tree.BeginInvoke(new FillTreeDelegate(FillTree), tree, treeNode, treeObject, clearTree);
		}

		#region Utility methods
		public Form GetExistingPropertyPage(ISObject target)
		{
			foreach (Form form in PropertyPages)
			{
				// Matches by ID, on either a generic properties form whose edit object is an
				// ISObject or a screen-object editor.
				if (form is PropertiesForm && ((PropertiesForm)form).EditObject is ISObject && ((ISObject)((PropertiesForm)form).EditObject).ID == target.ID)
					return form;

				if (form is EditScreenObject && ((ISObject)((EditScreenObject)form).EditObject).ID == target.ID)
					return form;
			}
			return null;
		}

		public Form GetExistingQuickConfig(ISObject target)
		{
			// Looks the object up as a dictionary key, using the key equality of ISObject.
			return QuickConfigs.ContainsKey(target) ? QuickConfigs[target] : null;
		}

		public bool PropertyPageOpen(ISObject target)
		{
			return GetExistingPropertyPage(target) != null || GetExistingQuickConfig(target) != null;
		}
		#endregion

		private void OnAddFile(ISObject target)
		{
			// A directory placeholder asks only for a name and adds an entry with no content
			// stream.
			if (((ISPlaceholder)target).PlaceholderType == PlaceholderType.Directory)
			{
				DialogResult result;
				Form mainForm = DesktopClientForm.MainForm;
				GetDirectoryName dirName = new GetDirectoryName();
				PropertiesForm propertiesForm = new PropertiesForm(Session, dirName, mainForm);
				result = propertiesForm.ShowDialog();
				if (result == DialogResult.OK)
					Session.AddFile(target.ID, dirName.Name, null);
			}
			else
			{
				// The file filter is chosen from the placeholder's item type. Other types use the
				// dialog's default, with no filter.
				OpenFileDialog fileDlg = new OpenFileDialog();
				fileDlg.CheckFileExists = true;

				// Set filter options and filter index.
				if (target.IsPlaceholder<ISImage>())
					fileDlg.Filter = "Image Files (*.png;*.jpg;*.*.gif;*.tif;*.tiff;*.bmp;*.wmf)|*.png; *.jpg; *.gif; *.tif; *.tiff; *.bmp; *.wmf";
				else if (target.IsPlaceholder<ISSound>())
					fileDlg.Filter = "Sound Files (*.wav)|*.wav";
				else if (target.IsPlaceholder<ISReport>())
					fileDlg.Filter = "Report Files (*.rdl)|*.rdl";
				else if (target.IsPlaceholder<ISDocument>())
					fileDlg.Filter = "Document Files (*.pdf)|*.pdf";

				if (fileDlg.ShowDialog() == DialogResult.OK)
				{
					// Create our custom popup, and depending on the user's selection, add an object to the target
					// file structure.
					System.IO.MemoryStream stream = null;
					if (System.IO.File.Exists(fileDlg.FileName))
					{
						foreach (ISObject fileObj in target)
						{
							// The name check ignores case, so selecting "Logo.PNG" into a folder
							// holding "logo.png" is refused.
							if (string.Compare(fileObj.Name, fileDlg.SafeFileName, true) == 0)
							{
								MessageBox.Show(DesktopClientForm.MainForm, fileObj.Name + " already exists in this folder.", Session.ProductInfo.ProductName,
												MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return;
							}
						}

						// The whole file is read into memory and sent under its bare file name.
						stream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(fileDlg.FileName));
						Session.AddFile(target.ID, fileDlg.SafeFileName, stream);
					}
				}
			}

		}

		// Add a node from the contextMenu "Add" option.
		private void OnAddNode(object sender, EventArgs e)
		{
			// Dispatch order matters. File placeholders, users and badges are handled first, then
			// fields inside a database table, then tables under a database. Anything else is a
			// single plain AddNode.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject target = ContextMenuSource.SelectedNode.Tag as ISObject;

				if (target.IsPlaceholder<ISImage>() || target.IsPlaceholder<ISSound>() || target.IsPlaceholder<ISReport>() || target.IsPlaceholder<ISDocument>())
				{
					OnAddFile(target);
				}
				else if (target.IsPlaceholder<ISUser>())
				{
					DialogResult result;
					Form mainForm = DesktopClientForm.MainForm;
					ISClientDialogs.AddUser au = new AddUser(Session.Project);
					PropertiesForm propertiesForm = new PropertiesForm(Session, au, mainForm);
					result = propertiesForm.ShowDialog();
					if (result == DialogResult.OK)
						Session.AddUser(au.UserTemplate);
				}
				else if (target.IsPlaceholder<ISBadge>())
				{
					DialogResult result;
					Form mainForm = DesktopClientForm.MainForm;
					ISClientDialogs.AddBadge ab = new AddBadge(Session.Project);
					PropertiesForm propertiesForm = new PropertiesForm(Session, ab, mainForm);
					result = propertiesForm.ShowDialog();
					if (result == DialogResult.OK)
						Session.AddCopy(Session.Project.Root_Badges, ab.BadgeTemplate);
				}
				else if (target is ISDBTable)
				{
					DialogResult result;
					Form mainForm = DesktopClientForm.MainForm;
					// The field name is lower-cased before the column is added; the display name
					// is kept as typed.
					ISClientDialogs.AddDBColumn ac = new AddDBColumn();
					PropertiesForm propertiesForm = new PropertiesForm(Session, ac, mainForm);
					result = propertiesForm.ShowDialog();
					if (result == DialogResult.OK)
					{
						ISDBTable table = (ISDBTable)target;
						Session.AddDBColumn(table, table.Schema, ac.DisplayName, ac.FieldName.ToLower(), ac.FieldType,
											ac.FieldSize, ac.FieldPrecision, ac.SpecialFieldType);
					}
				}
				else if (target.Parent is ISDatabase)
				{
					DialogResult result;
					Form mainForm = DesktopClientForm.MainForm;
					ISClientDialogs.AddDBTable atm = new AddDBTable();
					PropertiesForm propertiesForm = new PropertiesForm(Session, atm, mainForm);
					result = propertiesForm.ShowDialog();
					if (result == DialogResult.OK)
						Session.AddDBTable((ISDatabase)target.Parent, target, atm.Schema, atm.DisplayName, atm.TableName);
				}
				else
					Session.AddNode(target.ID, null, 0, 1);
			}

			// Resets the menu target to the main tree once the add completes or is cancelled.
			ContextMenuSource = null;
		}

		// Add a node from the contextMenu "Add Multiple..." option.
		private void OnAddMultiple(object sender, EventArgs e)
		{
			// The dialog's quantity is passed to a single AddNode request.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject target = ContextMenuSource.SelectedNode.Tag as ISObject;

				DialogResult result;
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.AddMultiple am = new AddMultiple();
				PropertiesForm propertiesForm = new PropertiesForm(Session, am, mainForm);
				result = propertiesForm.ShowDialog();
				if (result == DialogResult.OK)
					Session.AddNode(target.ID, null, 0, am.QuantityToAdd);
			}

			ContextMenuSource = null;
		}

		// Add a node from the contextMenu "Add and Edit" option.
		private void OnAddNodeAndEdit(object sender, EventArgs e)
		{
			// The marker must be set before OnAddNode sends the request, so OnNodeAdded can
			// recognise the new child.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				AddAndEditParent = ContextMenuSource.SelectedNode.Tag as ISObject;
				OnAddNode(sender, e);
			}

			ContextMenuSource = null;
		}

		// Delete a node from the context menu option.
		private void OnDeleteNode(object sender, EventArgs e)
		{
			// Returns without resetting when nothing is selected.
			if (ContextMenuSource == null || ContextMenuSource.SelectedNode == null)
				return;

			OnDeleteNode(ContextMenuSource.SelectedNode.Tag as ISObject);
			ContextMenuSource = null;
		}

		public void OnDeleteNode(ISObject deleteObject)
		{
			// No delete is allowed while any property page or quick config is open, whatever
			// object it edits.
			if (PropertyPages.Count > 0 || QuickConfigs.Values.Count > 0)
			{
				MessageBox.Show(DesktopClientForm.MainForm, "Please close all property pages before deleting a node.", "Delete Disallowed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Inside a non-custom database table, the node is treated as a field and removed as a
			// schema column. In a custom table it is deleted as a plain node. If CanDelete is
			// false, nothing happens and no message is shown.
			if (deleteObject.Parent is ISDBTable)
			{
				ISDBTable table = (ISDBTable)deleteObject.Parent;
				if (!table.IsCustom)
				{
					if (deleteObject.CanDelete && MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this field from this table?",
						"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						ISDBField field = (ISDBField)deleteObject;
						Session.DeleteDBColumn(table, table.Schema, field);
					}
				}
				else
				{
					if (deleteObject.CanDelete && MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this node?",
						"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						Session.DeleteNode(deleteObject.ID);
				}
			}
			else
			{
				if (deleteObject.CanDelete && MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this node?",
					"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					Session.DeleteNode(deleteObject.ID);
			}
		}

		// Show object properties from the contextMenu "Properties" option.
		public void OnProperties(object sender, EventArgs e)
		{
			// Opens an existing editor or requests a new one for the selected node.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject editObject = ContextMenuSource.SelectedNode.Tag as ISObject;
				OnEditProperties(editObject);
			}

			ContextMenuSource = null;
		}

		public void OnEditProperties(ISObject editObject)
		{
			// A null object skips the open-page lookup and goes straight to EditRequest.
			if (editObject != null)
			{
				// If the object has a property page already, just bring that page to front.
				// Otherwise, request that a new one be opened.
				Form existing = GetExistingPropertyPage(editObject);
				if (existing != null)
				{
					// Form is already open - bring it to front!
					existing.Activate();
					return;
				}
			}

			// The session answers with its BeginEdit event, which OnBeginEdit turns into an open
			// form.
			Session.EditRequest(editObject);
		}

		internal void OnMessages(object sender, EventArgs e)
		{
			// Only drivers have a messages window; for other nodes, the target is just reset.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null && ContextMenuSource.SelectedNode.Tag is ISDriver)
			{
				ISDriver target = ContextMenuSource.SelectedNode.Tag as ISDriver;

				MessagesForm existing = null;
				if (MessagesWindows.ContainsKey(target) && MessagesWindows[target] != null)
				{
					// A stored window counts as open only while it is still listed in
					// Application.OpenForms. A closed one is replaced below.
					foreach (Form form in Application.OpenForms)
					{
						if (form == MessagesWindows[target])
						{
							existing = MessagesWindows[target];
							break;
						}
					}
				}

				if (existing != null)
					existing.Activate();
				else
				{
					MessagesForm messagesForm = new MessagesForm(Session, target);
					lock (MessagesWindows)
					{
						MessagesWindows[target] = messagesForm;
					}
					messagesForm.Show(DesktopClientForm.MainForm);
				}
			}

			ContextMenuSource = null;
		}

		// Show quick config page for target selected object
		private void OnQuickConfig(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject editObject = ContextMenuSource.SelectedNode.Tag as ISObject;
				OnQuickConfig(editObject);
			}
			ContextMenuSource = null;
		}

		public void OnQuickConfig(ISObject editObject)
		{
			// An editor already open for this object is brought forward instead of opening a
			// second one.
			Form existing = GetExistingQuickConfig(editObject);
			if (existing != null)
			{
				existing.Activate();
				return;
			}

			// locate the corresponding UI
			string implementationName = editObject.GetQuickConfigName;
			// Objects with no quick-config type name get nothing.
			if (implementationName == null)
				return;
			// Type.GetType alone checks the calling assembly and the core library for names that
			// are not assembly-qualified. Otherwise every loaded assembly is scanned, and the
			// first that defines the type wins.
			Type type = Type.GetType(implementationName);
			if (type == null)
				type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(implementationName)).FirstOrDefault(t => t != null);
			if (type != null)
			{
				// The type needs a public constructor that takes the edited object and a public
				// Load method with no parameters. Load runs before the form wraps the instance.
				var quickConfigClass = Activator.CreateInstance(type, new object[] { editObject });
				MethodInfo loadMethod = type.GetMethod("Load");
				loadMethod.Invoke(quickConfigClass, null);
				Form mainForm = DesktopClientForm.MainForm;
				PropertiesForm propertiesForm = new PropertiesForm(Session, quickConfigClass, mainForm);

				// Registered before the form is shown, so its close is already tracked.
				QuickConfigs[editObject] = propertiesForm;
				propertiesForm.Show(mainForm);
			}
		}

		// Allow the ability to configure an alarm queue for a parent object
		private void OnAlarmQueueSettings(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				OnAlarmQueueSettings(ContextMenuSource.SelectedNode.Tag as ISObject);
			}

			ContextMenuSource = null;
		}

		public void OnAlarmQueueSettings(ISObject editObject)
		{
			// Both "I/O Point Settings" and "Alarm Queue Settings" open this same non-modal
			// summary. It is tracked in PropertyPages, so it blocks view changes while open.
			if (editObject != null)
			{
				AlarmQueueSummary sm = new AlarmQueueSummary(Session, editObject);

				Form mainForm = DesktopClientForm.MainForm;
				PropertiesForm propertiesForm = new PropertiesForm(Session, sm, mainForm);
				PropertyPages.Add(propertiesForm);
				propertiesForm.Show(mainForm);
			}
		}

		private void OnReplaceAllUserLevel(object sender, EventArgs e)
		{
			// Applies the chosen user level from the selected node downward, through the session.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				DialogResult result;
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.ReplaceAllUserLevel rau = new ReplaceAllUserLevel(Session.Project);
				PropertiesForm propertiesForm = new PropertiesForm(Session, rau, mainForm);
				result = propertiesForm.ShowDialog();
				if (result == DialogResult.OK)
					Session.ReplaceAllUserLevels(ContextMenuSource.SelectedNode.Tag as ISObject, rau.NewUserLevel);
			}

			ContextMenuSource = null;
		}

		private void OnFindByID(object sender, EventArgs e)
		{
			DialogResult result;
			Form mainForm = DesktopClientForm.MainForm;
			ISClientDialogs.FindNodeByID fnbi = new FindNodeByID();
			PropertiesForm propertiesForm = new PropertiesForm(Session, fnbi, mainForm);

			result = propertiesForm.ShowDialog();
			if (result == DialogResult.OK)
			{
				ISObject foundObj = Session.Project.FindNodeByID(fnbi.ID);
				if (foundObj != null)
				{
					// If the found object has no node in this tree, the result is null and
					// assigning it clears the selection.
					TreeNode foundNode = FindTreeNode(ContextMenuSource, null, foundObj);
					ContextMenuSource.SelectedNode = foundNode;
				}
			}

			ContextMenuSource = null;
		}

		private void OnFindByName(object sender, EventArgs e)
		{
			DialogResult result;
			Form mainForm = DesktopClientForm.MainForm;
			ISClientDialogs.FindNodeByName fnbn = new FindNodeByName();
			PropertiesForm propertiesForm = new PropertiesForm(Session, fnbn, mainForm);

			result = propertiesForm.ShowDialog();
			// The search starts at the selected node; with none selected there is nothing to search.
			if (result == DialogResult.OK && ContextMenuSource.SelectedNode != null)
			{
				// The search starts from the selected node's object.
				ISObject context = ContextMenuSource.SelectedNode.Tag as ISObject;
				// Turns a wildcard pattern into an anchored regex: * matches any run and ? one
				// character. "Tank?1" becomes "^Tank.1$".
				var wcToRegex = "^" + System.Text.RegularExpressions.Regex.Escape(fnbn.Name).Replace("\\*", ".*").Replace("\\?", ".") + "$";
				ISObject foundObj = context.FindChild<ISObject>(wcToRegex, true, true);
				if (foundObj != null)
				{
					TreeNode foundNode = FindTreeNode(ContextMenuSource, null, foundObj);
					ContextMenuSource.SelectedNode = foundNode;
				}
			}

			ContextMenuSource = null;
		}

		private void OnFindAllReferencing(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				// The descendants choice is taken before the dialog opens, and the list form is
				// not tracked in PropertyPages.
				bool doChildren = MessageBox.Show(DesktopClientForm.MainForm, "Do you want to include the selected item's descendants in the list?",
					Session.ProductInfo.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.FindAllReferencing afr = new FindAllReferencing(ContextMenuSource.SelectedNode.Tag as ISObject, doChildren);
				PropertiesForm propertiesForm = new PropertiesForm(Session, afr, mainForm);
				propertiesForm.Show(DesktopClientForm.MainForm);
			}
		}

		private void OnFindAllReferences(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				bool doChildren = MessageBox.Show(DesktopClientForm.MainForm, "Do you want to include the selected item's descendants in the list?",
					Session.ProductInfo.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.FindAllReferences afr = new FindAllReferences(ContextMenuSource.SelectedNode.Tag as ISObject, doChildren);
				PropertiesForm propertiesForm = new PropertiesForm(Session, afr, mainForm);
				propertiesForm.Show(DesktopClientForm.MainForm);
			}
		}

		private void OnExportToDB(object sender, EventArgs e)
		{
			MessageBox.Show(DesktopClientForm.MainForm, "This feature is not yet implemented.");
		}

		private void OnExport(object sender, EventArgs e)
		{
			MessageBox.Show(DesktopClientForm.MainForm, "This feature is not yet implemented.");
		}

		private void OnImport(object sender, EventArgs e)
		{
			MessageBox.Show(DesktopClientForm.MainForm, "This feature is not yet implemented.");
		}

		private void OnRenameFromFile(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject target = (ISObject)ContextMenuSource.SelectedNode.Tag;

				OpenFileDialog importFileDialog = new OpenFileDialog();
				importFileDialog.CheckFileExists = true;
				importFileDialog.Filter = "Text files (*.txt)|*.txt";

				if (importFileDialog.ShowDialog() == DialogResult.OK)
				{
					string errorMessage;
					// The session parses the file into a map of object IDs to new names. A
					// non-empty error message skips the review dialog and is shown instead.
					Dictionary<uint, string> renameFromFile = Session.RenameFromFile(target, importFileDialog.FileName, out errorMessage);
					if (string.IsNullOrEmpty(errorMessage))
					{
						Form mainForm = DesktopClientForm.MainForm;
						RenameFromFile rff = new RenameFromFile(Session, target, renameFromFile);
						PropertiesForm propertiesForm = new PropertiesForm(Session, rff, mainForm);
						DialogResult result = propertiesForm.ShowDialog();
						if (result == DialogResult.OK)
						{
							foreach (RenameOption option in rff.RenameOptions)
							{
								if (option.Checked)
								{
									// Each checked option is saved as a clone carrying the new
									// name, one SaveChanges call per rename.
									ISObject objCopy = Session.Project.Clone(option.Target, false);
									objCopy.Name = option.NewName;
									Session.SaveChanges(objCopy);
								}
							}
						}
					}
					else
						MessageBox.Show(DesktopClientForm.MainForm, errorMessage);
				}
			}
		}

		private void OnCreateTemplate(object sender, EventArgs e)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null)
			{
				ISObject target = (ISObject)ContextMenuSource.SelectedNode.Tag;

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.DefaultExt = "txt";
				saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				saveFileDialog.Title = "Save template as";
				saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				// A node named "Pump 1" gives a default file name of "Pump 1 Rename Template.txt"
				// on the desktop.
				saveFileDialog.FileName = target.Name + " Rename Template.txt";

				if (saveFileDialog.ShowDialog(DesktopClientForm.MainForm) == DialogResult.OK)
				{
					Session.CreateRenameTemplate(target, saveFileDialog.FileName);
				}
			}
		}

		// Occurs when a panel requests command/status information from
		// the proxy (these actions are typically done in one API call)
		private void OnPanelSpecialMessage(object sender, MessageArgs e)
		{
			// Edit objects opt in by having public CanProcess, ConfirmProcess and Process methods,
			// found by reflection. Exceptions from CanProcess are discarded, and each accepting
			// form gets its confirmation queued.
			foreach (Form form in PropertyPages)
			{
				if (form is PropertiesForm)
				{
					PropertiesForm propForm = form as PropertiesForm;
					MethodInfo method = propForm.EditObject.GetType().GetMethod("CanProcess");
					if (method != null)
					{
						try
						{
							if ((bool)method.Invoke(propForm.EditObject, new object[] { (PanelSpecialMessage)e.Message }))
							{
								BeginInvoke(new ConfirmSpecialMessage(OnConfirmSpecialMessage), propForm, (PanelSpecialMessage)e.Message);
							}
						}
						catch (Exception) { }
					}
				}
			}
			// The same check for quick configs.
			foreach (KeyValuePair<ISObject, Form> kvp in QuickConfigs)
			{
				PropertiesForm propForm = kvp.Value as PropertiesForm;
				MethodInfo method = propForm.EditObject.GetType().GetMethod("CanProcess");
				if (method != null)
				{
					try
					{
						if ((bool)method.Invoke(propForm.EditObject, new object[] { (PanelSpecialMessage)e.Message }))
						{
							BeginInvoke(new ConfirmSpecialMessage(OnConfirmSpecialMessage), propForm, (PanelSpecialMessage)e.Message);
						}
					}
					catch (Exception) { }

				}
			}
		}

		public delegate void ConfirmSpecialMessage(PropertiesForm propertiesForm, PanelSpecialMessage message);
		private void OnConfirmSpecialMessage(PropertiesForm propertiesForm, PanelSpecialMessage message)
		{
			MethodInfo confirmProcessMethod = propertiesForm.EditObject.GetType().GetMethod("ConfirmProcess");
			MethodInfo processMethod = propertiesForm.EditObject.GetType().GetMethod("Process");
			if (confirmProcessMethod != null && processMethod != null)
			{
				// A null or empty confirmation text runs Process without asking.
				string confirmText = (string)confirmProcessMethod.Invoke(propertiesForm.EditObject, new object[] { message });

				if (confirmText == null || confirmText == string.Empty ||
					MessageBox.Show(DesktopClientForm.MainForm, confirmText, "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// Each key/value pair returned by Process is pushed into the form's data.
					Dictionary<string, object> info = processMethod.Invoke(propertiesForm.EditObject, new object[] { message }) as Dictionary<string, object>;
					foreach (KeyValuePair<string, object> entry in info)
					{
						propertiesForm.UpdateData(entry.Key, entry.Value, null);
					}
				}
			}
		}

		#region Mouse down timer methods

		private void OnMouseDownTimer(object sender, EventArgs e)
		{
			// The first tick after a one-second hold does the work. Later ticks in the same hold
			// are ignored.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null && !MouseDownPlayed)
			{
				MouseDownPlayed = true;

				// A sound node is played through the live view. An image node opens a preview at
				// the press point, converted to screen coordinates.
				if (ContextMenuSource.SelectedNode.Tag is ISSound)
				{
					LiveView.OnPlaySound(this, new SoundArgs(((ISSound)ContextMenuSource.SelectedNode.Tag).ID));
				}
				else if (ContextMenuSource.SelectedNode.Tag is ISImage)
				{
					ISImage image = ContextMenuSource.SelectedNode.Tag as ISImage;
					this.PreviewForm = new PreviewForm(Design.Draw.GetImage(image), false);
					this.PreviewForm.Location = ContextMenuSource.PointToScreen(this.MouseDownLocation);
					this.PreviewForm.Show();
				}
			}
		}

		#endregion

		// This method allows a panel to be replicated as many times as either
		// horizontal or vertical values are set to in the replicate form.
		private void OnReplicate(object sender, EventArgs e)
		{
			// Available only for screen objects. Each replicated item is added under the
			// template's parent, one request per item.
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null && ContextMenuSource.SelectedNode.Tag is ISScreenObject)
			{
				Form mainForm = DesktopClientForm.MainForm;
				ISClientDialogs.Replicate repl = new Replicate((ISScreenObject)ContextMenuSource.SelectedNode.Tag);
				PropertiesForm propertiesForm = new PropertiesForm(Session, repl, mainForm);
				DialogResult result = propertiesForm.ShowDialog();
				if (result == DialogResult.OK)
				{
					// Get the screen objects out of the replication window:
					List<ISScreenObject> replicatedItems = repl.ReplicateTemplateObject();
					foreach (ISScreenObject item in replicatedItems)
					{
						Session.AddNode(repl.TemplateObject.Parent.ID, item, 0, 1);
					}
				}
			}
		}

		// Handle the reprogram menu options
		private void OnReprogramThisItemOnly(object sender, EventArgs e)
		{
			// Passes false, so only the selected object is examined.
			Reprogram(false);
		}

		private void OnReprogramThisItemAndChildren(object sender, EventArgs e)
		{
			Reprogram(true);
		}

		/// <summary>
		/// Collects the points and text labels that would be reprogrammed, using the same
		/// includeChildren flag, and shows them in a non-modal dialog for review.
		/// </summary>
		private void Reprogram(bool includeChildren)
		{
			if (ContextMenuSource != null && ContextMenuSource.SelectedNode != null &&
				((ISObject)ContextMenuSource.SelectedNode.Tag).CanReprogram)
			{
				// walk through the object to see which items will be reprogrammed - give the admin the
				// chance to review this information and confirm the reprogram:
				List<ISObject> reprogrammedPoints = new List<ISObject>();
				List<string> reprogrammedTextLabels = new List<string>();
				((ISObject)ContextMenuSource.SelectedNode.Tag).GetReprogramData(reprogrammedPoints, reprogrammedTextLabels, includeChildren);
				Reprogram reprogram = new Reprogram((ISObject)ContextMenuSource.SelectedNode.Tag, includeChildren);
				foreach (ISObject point in reprogrammedPoints)
				{
					reprogram.ReprogramPoints.Add(new ReprogramPoint(point));
				}

				foreach (string textLabel in reprogrammedTextLabels)
				{
					reprogram.ReprogramLabels.Add(new ReprogramText(textLabel));
				}

				Form mainForm = DesktopClientForm.MainForm;
				PropertiesForm propertiesForm = new PropertiesForm(Session, reprogram, mainForm);
				propertiesForm.Show(mainForm);
			}
		}

		private void OnCreatePopUpTreeView(object sender, EventArgs e)
		{
			// The pop-up tree is rooted at the selected object and registered, so the session
			// handlers keep it in step.
			if (ContextMenuSource.SelectedNode != null)
			{
				PopUpTreeView popUp = new PopUpTreeView(ContextMenuSource.SelectedNode.Tag as ISObject);
				PopUpTreeViews.Add(popUp);
				popUp.Show(DesktopClientForm.MainForm);
			}
		}

		#region Context-Menu Custom Actions

		private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Clear out old custom actions
			int index = 0;
			// Removes the items tagged "Custom" by the previous opening. The index moves on only
			// when no item is removed, so adjacent custom items are all caught.
			while (index < contextMenuStrip.Items.Count)
			{
				if ((string)contextMenuStrip.Items[index].Tag == "Custom")
					contextMenuStrip.Items.RemoveAt(index);
				else
					index++;
			}

			// Populate custom actions
			List<string> actionNames = ContextMenuSource.SelectedNode == null ? null : (ContextMenuSource.SelectedNode.Tag as ISObject).CustomActions();
			// A null list adds nothing. A list, even an empty one, adds a separator, one item per
			// action and another separator.
			if (actionNames != null)
			{
				// The block goes directly above Properties. For the actions ["Reset","Test"], the
				// menu gains a separator, Reset, Test and a separator just before Properties.
				index = contextMenuStrip.Items.IndexOf(this.propertiesMenuItem);
				ToolStripSeparator sep = new ToolStripSeparator();
				sep.Tag = "Custom";
				contextMenuStrip.Items.Insert(index++, sep);
				foreach (string name in actionNames)
				{
					ToolStripMenuItem ti = new ToolStripMenuItem();
					ti.Text = name;
					ti.Size = new System.Drawing.Size(238, 22);
					ti.TextAlign = ContentAlignment.MiddleLeft;
					ti.Click += OnCustomAction;
					ti.Tag = "Custom";
					contextMenuStrip.Items.Insert(index++, ti);
				}
				sep = new ToolStripSeparator();
				sep.Tag = "Custom";
				contextMenuStrip.Items.Insert(index++, sep);
			}
		}

		private void OnCustomAction(object sender, EventArgs e)
		{
			// The action is named by the clicked item's text and applies to the selected node.
			ISObject item = ContextMenuSource.SelectedNode.Tag as ISObject;
			string actionName = ((ToolStripMenuItem)sender).Text;
			Session.CustomAction(item, actionName);
		}
		#endregion

		public void OnLeaveView()
		{
		}

		public void OnEnterView()
		{
		}

		/// <summary>
		/// Disposes the components container, which owns the context menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu in display order and wires each item's Click and shortcut.
		/// Properties is last, which is what OnContextMenuOpening relies on when inserting custom
		/// actions.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deleteNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.replaceAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.userLevelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ioPointSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findByIDMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findByNameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allReferencingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allReferencesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.createPopupTreeViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exportToDBMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.addNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addMultipleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addNodeAndEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.renameFromFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.createTemplateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.messagesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alarmQueueSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quickConfigMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.replicateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reprogramMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reprogramThisItemOnlyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reprogramThisItemAndChildrenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.deleteNodeMenuItem,
			this.replaceAllMenuItem,
			this.findMenuItem,
			this.createPopupTreeViewMenuItem,
			this.toolStripSeparator1,
			this.exportToDBMenuItem,
			this.exportMenuItem,
			this.importMenuItem,
			this.toolStripSeparator2,
			this.addNodeMenuItem,
			this.addMultipleMenuItem,
			this.addNodeAndEditMenuItem,
			this.toolStripSeparator,
			this.renameFromFileMenuItem,
			this.messagesMenuItem,
			this.alarmQueueSettingsMenuItem,
			this.quickConfigMenuItem,
			this.replicateMenuItem,
			this.reprogramMenuItem,
			this.propertiesMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(239, 396);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
			// 
			// deleteNodeMenuItem
			// 
			this.deleteNodeMenuItem.Name = "deleteNodeMenuItem";
			this.deleteNodeMenuItem.ShortcutKeyDisplayString = "Del";
			this.deleteNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.deleteNodeMenuItem.Size = new System.Drawing.Size(238, 22);
			this.deleteNodeMenuItem.Text = "Delete";
			this.deleteNodeMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.deleteNodeMenuItem.Click += new System.EventHandler(this.OnDeleteNode);
			// 
			// replaceAllMenuItem
			// 
			this.replaceAllMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.userLevelMenuItem,
			this.ioPointSettingsMenuItem});
			this.replaceAllMenuItem.Name = "replaceAllMenuItem";
			this.replaceAllMenuItem.Size = new System.Drawing.Size(238, 22);
			this.replaceAllMenuItem.Text = "Replace All...";
			this.replaceAllMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// userLevelMenuItem
			// 
			this.userLevelMenuItem.Name = "userLevelMenuItem";
			this.userLevelMenuItem.ShortcutKeyDisplayString = "Ctrl-L";
			this.userLevelMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L;
			this.userLevelMenuItem.Size = new System.Drawing.Size(207, 22);
			this.userLevelMenuItem.Text = "User Level";
			this.userLevelMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.userLevelMenuItem.Click += new System.EventHandler(this.OnReplaceAllUserLevel);
			// 
			// ioPointSettingsMenuItem
			// 
			this.ioPointSettingsMenuItem.Name = "ioPointSettingsMenuItem";
			this.ioPointSettingsMenuItem.ShortcutKeyDisplayString = "Ctrl-O";
			this.ioPointSettingsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			this.ioPointSettingsMenuItem.Size = new System.Drawing.Size(207, 22);
			this.ioPointSettingsMenuItem.Text = "I/O Point Settings";
			this.ioPointSettingsMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ioPointSettingsMenuItem.Click += new System.EventHandler(this.OnAlarmQueueSettings);
			// 
			// findMenuItem
			// 
			this.findMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.findByIDMenuItem,
			this.findByNameMenuItem,
			this.allReferencingMenuItem,
			this.allReferencesMenuItem});
			this.findMenuItem.Name = "findMenuItem";
			this.findMenuItem.Size = new System.Drawing.Size(238, 22);
			this.findMenuItem.Text = "Find...";
			this.findMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// findByIDMenuItem
			// 
			this.findByIDMenuItem.Name = "findByIDMenuItem";
			this.findByIDMenuItem.ShortcutKeyDisplayString = "Ctrl-I";
			this.findByIDMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I;
			this.findByIDMenuItem.Size = new System.Drawing.Size(291, 22);
			this.findByIDMenuItem.Text = "By ID...";
			this.findByIDMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.findByIDMenuItem.Click += new System.EventHandler(this.OnFindByID);
			// 
			// findByNameMenuItem
			// 
			this.findByNameMenuItem.Name = "findByNameMenuItem";
			this.findByNameMenuItem.ShortcutKeyDisplayString = "Ctrl-N";
			this.findByNameMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			this.findByNameMenuItem.Size = new System.Drawing.Size(291, 22);
			this.findByNameMenuItem.Text = "By Name...";
			this.findByNameMenuItem.Click += new System.EventHandler(this.OnFindByName);
			// 
			// allReferencingMenuItem
			// 
			this.allReferencingMenuItem.Name = "allReferencingMenuItem";
			this.allReferencingMenuItem.ShortcutKeyDisplayString = "Ctrl-R";
			this.allReferencingMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R;
			this.allReferencingMenuItem.Size = new System.Drawing.Size(291, 22);
			this.allReferencingMenuItem.Text = "All objects referencing this node...";
			this.allReferencingMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.allReferencingMenuItem.Click += new System.EventHandler(this.OnFindAllReferencing);
			// 
			// allReferencesMenuItem
			// 
			this.allReferencesMenuItem.Name = "allReferencesMenuItem";
			this.allReferencesMenuItem.ShortcutKeyDisplayString = "Ctrl-T";
			this.allReferencesMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T;
			this.allReferencesMenuItem.Size = new System.Drawing.Size(291, 22);
			this.allReferencesMenuItem.Text = "All objects this node references...";
			this.allReferencesMenuItem.Click += new System.EventHandler(this.OnFindAllReferences);
			// 
			// createPopupTreeViewMenuItem
			// 
			this.createPopupTreeViewMenuItem.Name = "createPopupTreeViewMenuItem";
			this.createPopupTreeViewMenuItem.ShortcutKeyDisplayString = "Ctrl-P";
			this.createPopupTreeViewMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
			this.createPopupTreeViewMenuItem.Size = new System.Drawing.Size(238, 22);
			this.createPopupTreeViewMenuItem.Text = "Create Popup Tree View";
			this.createPopupTreeViewMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.createPopupTreeViewMenuItem.Click += new System.EventHandler(this.OnCreatePopUpTreeView);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(235, 6);
			// 
			// exportToDBMenuItem
			// 
			this.exportToDBMenuItem.Name = "exportToDBMenuItem";
			this.exportToDBMenuItem.Size = new System.Drawing.Size(238, 22);
			this.exportToDBMenuItem.Text = "Export to DB";
			this.exportToDBMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.exportToDBMenuItem.Click += new System.EventHandler(this.OnExportToDB);
			// 
			// exportMenuItem
			// 
			this.exportMenuItem.Name = "exportMenuItem";
			this.exportMenuItem.Size = new System.Drawing.Size(238, 22);
			this.exportMenuItem.Text = "Export...";
			this.exportMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.exportMenuItem.Click += new System.EventHandler(this.OnExport);
			// 
			// importMenuItem
			// 
			this.importMenuItem.Name = "importMenuItem";
			this.importMenuItem.Size = new System.Drawing.Size(238, 22);
			this.importMenuItem.Text = "Import...";
			this.importMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.importMenuItem.Click += new System.EventHandler(this.OnImport);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(235, 6);
			// 
			// addNodeMenuItem
			// 
			this.addNodeMenuItem.Name = "addNodeMenuItem";
			this.addNodeMenuItem.ShortcutKeyDisplayString = "Ctrl-A";
			this.addNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
			this.addNodeMenuItem.Size = new System.Drawing.Size(238, 22);
			this.addNodeMenuItem.Text = "Add Node";
			this.addNodeMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addNodeMenuItem.Click += new System.EventHandler(this.OnAddNode);
			// 
			// addMultipleMenuItem
			// 
			this.addMultipleMenuItem.Name = "addMultipleMenuItem";
			this.addMultipleMenuItem.Size = new System.Drawing.Size(238, 22);
			this.addMultipleMenuItem.Text = "Add Multiple...";
			this.addMultipleMenuItem.Click += new System.EventHandler(this.OnAddMultiple);
			// 
			// addNodeAndEditMenuItem
			// 
			this.addNodeAndEditMenuItem.Name = "addNodeAndEditMenuItem";
			this.addNodeAndEditMenuItem.ShortcutKeyDisplayString = "Ctrl-E";
			this.addNodeAndEditMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
			this.addNodeAndEditMenuItem.Size = new System.Drawing.Size(238, 22);
			this.addNodeAndEditMenuItem.Text = "Add Node and Edit";
			this.addNodeAndEditMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addNodeAndEditMenuItem.Click += new System.EventHandler(this.OnAddNodeAndEdit);
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Size = new System.Drawing.Size(235, 6);
			// 
			// renameFromFileMenuItem
			// 
			this.renameFromFileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.selectFileMenuItem,
			this.createTemplateMenuItem});
			this.renameFromFileMenuItem.Name = "renameFromFileMenuItem";
			this.renameFromFileMenuItem.Size = new System.Drawing.Size(238, 22);
			this.renameFromFileMenuItem.Text = "Rename From File...";
			this.renameFromFileMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// selectFileMenuItem
			// 
			this.selectFileMenuItem.Name = "selectFileMenuItem";
			this.selectFileMenuItem.Size = new System.Drawing.Size(161, 22);
			this.selectFileMenuItem.Text = "Select File";
			this.selectFileMenuItem.Click += new System.EventHandler(this.OnRenameFromFile);
			// 
			// createTemplateMenuItem
			// 
			this.createTemplateMenuItem.Name = "createTemplateMenuItem";
			this.createTemplateMenuItem.Size = new System.Drawing.Size(161, 22);
			this.createTemplateMenuItem.Text = "Create Template";
			this.createTemplateMenuItem.Click += new System.EventHandler(this.OnCreateTemplate);
			// 
			// messagesMenuItem
			// 
			this.messagesMenuItem.Name = "messagesMenuItem";
			this.messagesMenuItem.Size = new System.Drawing.Size(238, 22);
			this.messagesMenuItem.Text = "Messages";
			this.messagesMenuItem.Click += new System.EventHandler(this.OnMessages);
			// 
			// alarmQueueSettingsMenuItem
			// 
			this.alarmQueueSettingsMenuItem.Name = "alarmQueueSettingsMenuItem";
			this.alarmQueueSettingsMenuItem.Size = new System.Drawing.Size(238, 22);
			this.alarmQueueSettingsMenuItem.Text = "Alarm Queue Settings";
			this.alarmQueueSettingsMenuItem.Click += new System.EventHandler(this.OnAlarmQueueSettings);
			// 
			// quickConfigMenuItem
			// 
			this.quickConfigMenuItem.Name = "quickConfigMenuItem";
			this.quickConfigMenuItem.Size = new System.Drawing.Size(238, 22);
			this.quickConfigMenuItem.Text = "Quick Config";
			this.quickConfigMenuItem.Click += new System.EventHandler(this.OnQuickConfig);
			// 
			// replicateMenuItem
			// 
			this.replicateMenuItem.Name = "replicateMenuItem";
			this.replicateMenuItem.Size = new System.Drawing.Size(238, 22);
			this.replicateMenuItem.Text = "Replicate";
			this.replicateMenuItem.Click += new System.EventHandler(this.OnReplicate);
			// 
			// reprogramMenuItem
			// 
			this.reprogramMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.reprogramThisItemOnlyMenuItem,
			this.reprogramThisItemAndChildrenMenuItem});
			this.reprogramMenuItem.Name = "reprogramMenuItem";
			this.reprogramMenuItem.Size = new System.Drawing.Size(238, 22);
			this.reprogramMenuItem.Text = "Reprogram...";
			// 
			// reprogramThisItemOnlyMenuItem
			// 
			this.reprogramThisItemOnlyMenuItem.Name = "reprogramThisItemOnlyMenuItem";
			this.reprogramThisItemOnlyMenuItem.Size = new System.Drawing.Size(207, 22);
			this.reprogramThisItemOnlyMenuItem.Text = "This item only";
			this.reprogramThisItemOnlyMenuItem.Click += new System.EventHandler(this.OnReprogramThisItemOnly);
			// 
			// reprogramThisItemAndChildrenMenuItem
			// 
			this.reprogramThisItemAndChildrenMenuItem.Name = "reprogramThisItemAndChildrenMenuItem";
			this.reprogramThisItemAndChildrenMenuItem.Size = new System.Drawing.Size(207, 22);
			this.reprogramThisItemAndChildrenMenuItem.Text = "This item and its children";
			this.reprogramThisItemAndChildrenMenuItem.Click += new System.EventHandler(this.OnReprogramThisItemAndChildren);
			// 
			// propertiesMenuItem
			// 
			this.propertiesMenuItem.Name = "propertiesMenuItem";
			this.propertiesMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Enter;
			this.propertiesMenuItem.Size = new System.Drawing.Size(238, 22);
			this.propertiesMenuItem.Text = "Properties";
			this.propertiesMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.propertiesMenuItem.Click += new System.EventHandler(this.OnProperties);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
