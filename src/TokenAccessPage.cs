/*
 * Lets a user assign access sets to the selected token by moving nodes between an available tree
 * and an assigned tree, then writes the difference to the AccessSetsToTokens table. LoadAccessSets
 * fills the available tree with the sets the session may see. OnTokenSelection requests the
 * token's link rows, and OnRefresh moves the matching nodes across and records their IDs in
 * AssignedAccessSets as the saved baseline. The move buttons and double-clicks change only the
 * trees until SaveAccess compares them with that baseline and sends add and delete requests.
 * Access set notifications reach the trees through BeginInvoke, while AccessAdded and
 * AccessRemoved move nodes directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
	public class TokenAccessPage : TabPage, ITokenManagementPage
	{
		// Delegates
		public delegate void AccessAddedDelegate(string table, List<ColumnInfo> columns, List<object> row);
		public delegate void AccessRemovedDelegate(string table, List<ColumnInfo> columns, List<object> row);
		public delegate void AddAccessSetDelegate(AccessSet accessSet);
		public delegate void DeleteAccessSetDelegate(AccessSet accessSet);
		public delegate void OnRefreshDelegate(string table, List<ColumnInfo> columns, List<List<object>> rows);
		public delegate void UpdateAccessSetDelegate(AccessSet accessSet);

		// Declares
		public SessionInfo Session { get; set; }
		public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
		public ISDatabase Database { get; set; }

		// Declare Variables
		public List<Guid> AssignedAccessSets { get; set; }
		public Guid PersonnelID { get; set; }
		public Guid TokenID { get; set; }

		private IContainer components;

		/// <summary>
		/// Reads Session.Project.MainDatabase once, so session must be non-null with a project
		/// loaded; the base call sets the tab caption.
		/// </summary>
		public TokenAccessPage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
			: base("Access")
		{
			InitializeComponent();
			Session = session;
			OutputDebugHandler = outputDebugHandler;
			Database = Session.Project.MainDatabase;
			AssignedAccessSets = new List<Guid>();
		}

		/// <summary>
		/// The first call, with no control, walks the page's own children; each nested call sets
		/// Enabled on one control and then descends into its children, so the page itself is never
		/// disabled. The two flags are passed down without changing the result.
		/// </summary>
		public void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null)
		{
			Control.ControlCollection controls = Controls;
			if (control != null)
			{
				control.Enabled = enabled;
				controls = control.Controls;
			}

			foreach (Control subControl in controls)
				EnableControls(enabled, addingTokens, bulkModifying, subControl);
		}

		public void GetDatabaseColumns(string tableName, List<string> columns) { }

		public void SetControlValues(string tableName, List<ColumnInfo> columns, List<object> row) { }

		public void GetControlValues(string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false) { }

		public void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<object> row) { }

		/// <summary>
		/// Sends only the difference between the assigned tree and AssignedAccessSets, keying each
		/// link row by access_set_id and token_id. For example, a baseline of {A, B} and a tree of
		/// {B, C} give one DBAddRow for C and one DBDeleteRow for A, and with no change nothing is
		/// sent. The token comes from the argument, not from TokenID.
		/// </summary>
		public void SaveAccess(Guid tokenID)
		{
			List<Guid> addGuids = new List<Guid>();
			List<Guid> delGuids = new List<Guid>();

			// Top-level nodes carry an AccessSet in Tag, so the cast holds; child entry nodes are
			// not visited.
			foreach (TreeNode node in assignedTree.Nodes)
			{
				bool found = false;

				foreach (Guid guid in AssignedAccessSets)
				{
					if (guid == ((AccessSet)node.Tag).ID)
					{
						found = true;
						break;
					}
				}

				if (!found)
					addGuids.Add(((AccessSet)node.Tag).ID);
			}

			// Finds baseline IDs whose node is no longer in the assigned tree.
			foreach (Guid existingAccessSet in AssignedAccessSets)
			{
				bool found = false;

				foreach (TreeNode node in assignedTree.Nodes)
				{
					if (existingAccessSet == ((AccessSet)node.Tag).ID)
						found = true;
				}

				if (!found)
					delGuids.Add(existingAccessSet);
			}

			if ((addGuids.Count > 0) || (delGuids.Count > 0))
			{
				foreach (Guid guid in addGuids)
				{
					List<ColumnInfo> _columns = new List<ColumnInfo>()
					{
						new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None),
						new ColumnInfo("token_id", FieldType.Guid, 0, true, false, UpdateFlags.None)
					};

					List<object> _columnValues = new List<object>()
					{
						guid,
						tokenID
					};

					Session.DBAddRow(Database.ID, "AccessSetsToTokens", _columns, _columnValues);
				}

				foreach (Guid guid in delGuids)
				{
					List<ColumnInfo> _columns = new List<ColumnInfo>()
					{
						new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None),
						new ColumnInfo("token_id", FieldType.Guid, 0, true, false, UpdateFlags.None)
					};

					List<object> _columnValues = new List<object>()
					{
						guid,
						tokenID
					};

					Session.DBDeleteRow(Database.ID, "AccessSetsToTokens", _columns, _columnValues);
				}
			}
		}

		/// <summary>
		/// Matches values to columns by position, so row must follow the order of columns; a column
		/// that is absent leaves its output as Guid.Empty, which AccessAdded and AccessRemoved
		/// reject. For example, columns [token_id, access_set_id] with row [T, A] yield tokenID T
		/// and accessSetID A.
		/// </summary>
		public void GetDBMessageParts(List<ColumnInfo> columns, List<object> row, out Guid tokenID, out Guid accessSetID)
		{
			tokenID = Guid.Empty;
			accessSetID = Guid.Empty;

			for (int icx = 0; icx < columns.Count; icx++)
			{
				switch (columns[icx].Name)
				{
					case "token_id":
						tokenID = (Guid)row[icx];
						break;
					case "access_set_id":
						accessSetID = (Guid)row[icx];
						break;
				}
			}
		}

		/// <summary>
		/// Clears both trees and leaves AssignedAccessSets untouched, so a token's assigned sets
		/// appear again only after the next OnRefresh.
		/// </summary>
		internal void LoadAccessSets(List<AccessSet> accessSets)
		{
			availableTree.Nodes.Clear();
			assignedTree.Nodes.Clear();

			foreach (AccessSet accessSet in accessSets)
			{
				// If is a personnel page, do not show system defined access sets
				if (Session.HasAccess(accessSet.UserLevel))
					availableTree.Nodes.Add(CreateAccessSetNode(accessSet));
			}

			availableTree.Sort();
			assignedTree.Sort();
		}

		/// <summary>
		/// Only stores the IDs and sends the load request; the trees are not changed here.
		/// </summary>
		public void OnTokenSelection(Guid personnelID, Guid tokenID)
		{
			PersonnelID = personnelID;
			TokenID = tokenID;

			Session.DBLoadRequest(Database.ID, "AccessSetsToTokens", new List<string>() { "token_id", "access_set_id" }, new List<ColumnInfo>() { new ColumnInfo("token_id", FieldType.Guid, 0, true, false, UpdateFlags.None) }, new List<object>() { tokenID });
		}

		/// <summary>
		/// Rebuilds the assigned side from scratch: every assigned node first returns to the
		/// available tree, so nodes from an earlier token never stay assigned.
		/// </summary>
		public void OnRefresh(string table, List<ColumnInfo> columns, List<List<object>> rows)
		{
			Guid _tokenID;

			while (assignedTree.Nodes.Count > 0)
			{
				TreeNode node = assignedTree.Nodes[0];
				assignedTree.Nodes.Remove(node);
				availableTree.Nodes.Add(node);
			}

			AssignedAccessSets.Clear();

			// A row whose set is not in the available tree, such as a set that this user may not
			// see, is not recorded in AssignedAccessSets, so SaveAccess leaves it as it is.
			for (int icx = 0; icx < rows.Count; icx++)
			{
				Guid _accessSetID;
				GetDBMessageParts(columns, rows[icx], out _tokenID, out _accessSetID);

				foreach (TreeNode node in availableTree.Nodes)
				{
					if (((AccessSet)node.Tag).ID == _accessSetID)
					{
						AssignedAccessSets.Add(_accessSetID);
						availableTree.Nodes.Remove(node);
						assignedTree.Nodes.Add(node);
						// Stops at the first match, which also leaves the loop right after its
						// collection changed.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Ignores the row unless both IDs are present and it belongs to the token on show; the
		/// node moves without a sort, and the baseline list is not touched.
		/// </summary>
		public void AccessAdded(string table, List<ColumnInfo> columns, List<object> row)
		{
			Guid _tokenID, _accessSetID;
			GetDBMessageParts(columns, row, out _tokenID, out _accessSetID);

			if ((_tokenID != Guid.Empty) && (_accessSetID != Guid.Empty) && (_tokenID == TokenID))
			{
				foreach (TreeNode node in availableTree.Nodes)
				{
					if (((AccessSet)node.Tag).ID == _accessSetID)
					{
						availableTree.Nodes.Remove(node);
						assignedTree.Nodes.Add(node);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Mirror of AccessAdded, moving the node back to the available tree.
		/// </summary>
		public void AccessRemoved(string table, List<ColumnInfo> columns, List<object> row)
		{
			Guid _tokenID, _accessSetID;
			GetDBMessageParts(columns, row, out _tokenID, out _accessSetID);

			if ((_tokenID != Guid.Empty) && (_accessSetID != Guid.Empty) && (_tokenID == TokenID))
			{
				foreach (TreeNode node in assignedTree.Nodes)
				{
					if (((AccessSet)node.Tag).ID == _accessSetID)
					{
						assignedTree.Nodes.Remove(node);
						availableTree.Nodes.Add(node);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs on the arrow button and on a double-click in the available tree; a selected access
		/// entry child fails the Tag test, so nothing moves.
		/// </summary>
		private void OnAddAccess(object sender, EventArgs e)
		{
			if ((availableTree.SelectedNode != null) && (availableTree.SelectedNode.Tag is AccessSet))
			{
				TreeNode node = availableTree.SelectedNode;

				availableTree.Nodes.Remove(node);
				assignedTree.Nodes.Add(node);
				assignedTree.Sort();
			}
		}

		private void OnRemoveAccess(object sender, EventArgs e)
		{
			if ((assignedTree.SelectedNode != null) && (assignedTree.SelectedNode.Tag is AccessSet))
			{
				TreeNode node = assignedTree.SelectedNode;

				assignedTree.Nodes.Remove(node);
				availableTree.Nodes.Add(node);
				availableTree.Sort();
			}
		}

		/// <summary>
		/// Takes index 0 each time because each removal shifts the rest down; the loop ends when
		/// the available tree is empty.
		/// </summary>
		private void OnAddAllAccess(object sender, EventArgs e)
		{
			while (availableTree.Nodes.Count > 0)
			{
				TreeNode node = availableTree.Nodes[0];

				availableTree.Nodes.Remove(node);
				assignedTree.Nodes.Add(node);
				assignedTree.Sort();
			}
		}

		public void OnRemoveAllAccess(object sender, EventArgs e)
		{
			while (assignedTree.Nodes.Count > 0)
			{
				TreeNode node = assignedTree.Nodes[0];

				assignedTree.Nodes.Remove(node);
				availableTree.Nodes.Add(node);
				availableTree.Sort();
			}
		}

		/// <summary>
		/// The AccessSet stored in Tag is what every ID lookup in this class casts to; each child
		/// is tagged with its access entry.
		/// </summary>
		public TreeNode CreateAccessSetNode(AccessSet accessSet)
		{
			TreeNode node = new TreeNode();

			node.Text = accessSet.Name;
			node.Tag = accessSet;

			foreach (ISObject accessEntry in accessSet.AccessEntries)
			{
				TreeNode accessEntryNode = new TreeNode();

				accessEntryNode.Text = accessEntry.Name;
				accessEntryNode.Tag = accessEntry;

				node.Nodes.Add(accessEntryNode);
			}

			return node;
		}

		/// <summary>
		/// Replaces the text and children in place, while Tag keeps the AccessSet it already held,
		/// which still matches by ID. Both trees are re-sorted because the node may sit in either
		/// and its new name can move it.
		/// </summary>
		public void UpdateAccessSet(TreeNode node, AccessSet accessSet)
		{
			node.Text = accessSet.Name;

			node.Nodes.Clear();

			foreach (ISObject accessEntry in accessSet.AccessEntries)
			{
				TreeNode accessEntryNode = new TreeNode();

				accessEntryNode.Text = accessEntry.Name;
				accessEntryNode.Tag = accessEntry;

				node.Nodes.Add(accessEntryNode);
			}

			availableTree.Sort();
			assignedTree.Sort();
		}

		/// <summary>
		/// Sets the session may not see never reach the tree. BeginInvoke queues AddAccessSet on
		/// the page's UI thread and returns at once, and it needs the page's window handle to
		/// exist.
		/// </summary>
		public void AccessSetAdded(AccessSet accessSet)
		{
			// If is a personnel page, do not show system defined access sets
			if (Session.HasAccess(accessSet.UserLevel))
				this.BeginInvoke(new AddAccessSetDelegate(AddAccessSet), new object[] { accessSet });
		}

		public void AddAccessSet(AccessSet accessSet)
		{
			availableTree.Nodes.Add(CreateAccessSetNode(accessSet));
			availableTree.Sort();
		}

		/// <summary>
		/// A set the session may still see is updated, or added if it is absent; one it can no
		/// longer see is removed from whichever tree holds it.
		/// </summary>
		public void AccessSetUpdated(AccessSet accessSet)
		{
			// If is a personnel page, if becomes a system access set, delete
            if (Session.HasAccess(accessSet.UserLevel))
            {
                this.BeginInvoke(new UpdateAccessSetDelegate(UpdateAccessSet), new object[] { accessSet });
            }
            else
            {

                this.BeginInvoke(new DeleteAccessSetDelegate(DeleteAccessSet), new object[] { accessSet });
            }
        }
		/// <summary>
		/// Searches the available tree first, then the assigned tree; a set found in neither, such
		/// as one that has just become visible, is added to the available tree.
		/// </summary>
		public void UpdateAccessSet(AccessSet accessSet)
		{
			foreach (TreeNode node in availableTree.Nodes)
			{
				if (((AccessSet)node.Tag).ID == accessSet.ID)
				{
					UpdateAccessSet(node, accessSet);
					return;
				}
			}

			foreach (TreeNode node in assignedTree.Nodes)
			{
				if (((AccessSet)node.Tag).ID == accessSet.ID)
				{
					UpdateAccessSet(node, accessSet);
					return;
				}
			}

			AddAccessSet(accessSet);
			availableTree.Sort();
			assignedTree.Sort();
		}

		/// <summary>
		/// No access check is made here, because DeleteAccessSet leaves both trees unchanged for a
		/// set that is in neither.
		/// </summary>
		public void AccessSetDeleted(AccessSet accessSet)
		{
			this.BeginInvoke(new DeleteAccessSetDelegate(DeleteAccessSet), new object[] { accessSet });
		}

		public void DeleteAccessSet(AccessSet accessSet)
		{
			foreach (TreeNode node in availableTree.Nodes)
			{
				if (((AccessSet)node.Tag).ID == accessSet.ID)
				{
					availableTree.Nodes.Remove(node);
					return;
				}
			}

			foreach (TreeNode node in assignedTree.Nodes)
			{
				if (((AccessSet)node.Tag).ID == accessSet.ID)
				{
					assignedTree.Nodes.Remove(node);
					return;
				}
			}
		}

		public void OnNodeAdded(uint objectID) { }

		public void OnNodeDeleting(uint objectID) { }

		public void OnNodeDeleted(uint objectID) { }

		public void OnNodeChanged(uint objectID) { }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private Label availableLabel;
		private TreeView availableTree;
		private Button addAccess;
		private Button removeAccess;
		private Button addAllAccess;
		private Button removeAllAccess;
		private Label assignedLabel;
		private TreeView assignedTree;

		/// <summary>
		/// Places the two trees side by side with four arrow buttons between them; the single
		/// arrows and double-clicks move the selected set, and the All buttons move every set.
		/// </summary>
		private void InitializeComponent()
		{
			availableLabel = new Label();
			availableTree = new TreeView();
			addAccess = new Button();
			removeAccess = new Button();
			addAllAccess = new Button();
			assignedLabel = new Label();
			removeAllAccess = new Button();
			assignedTree = new TreeView();
			SuspendLayout();

			availableLabel.Location = new System.Drawing.Point(5, 10);
			availableLabel.Name = "availableLabel";
			availableLabel.Size = new System.Drawing.Size(220, 13);
			availableLabel.TabIndex = 0;
			availableLabel.Text = "Available Access Sets";

			availableTree.LineColor = System.Drawing.Color.Empty;
			availableTree.Location = new System.Drawing.Point(5, 30);
			availableTree.Name = "availableTree";
			availableTree.Size = new System.Drawing.Size(220, 395);
			availableTree.TabIndex = 9;
			availableTree.DoubleClick += new System.EventHandler(OnAddAccess);

			addAccess.Location = new System.Drawing.Point(230, 185);
			addAccess.Name = "addAccess";
			addAccess.Size = new System.Drawing.Size(40, 23);
			addAccess.TabIndex = 4;
			addAccess.Text = "-->";
			addAccess.Click += new System.EventHandler(OnAddAccess);

			removeAccess.Location = new System.Drawing.Point(230, 210);
			removeAccess.Name = "removeAccess";
			removeAccess.Size = new System.Drawing.Size(40, 23);
			removeAccess.TabIndex = 5;
			removeAccess.Text = "<--";
			removeAccess.Click += new System.EventHandler(OnRemoveAccess);

			addAllAccess.Location = new System.Drawing.Point(230, 260);
			addAllAccess.Name = "addAllAccess";
			addAllAccess.Size = new System.Drawing.Size(40, 23);
			addAllAccess.TabIndex = 6;
			addAllAccess.Text = "All-->";
			addAllAccess.Click += new System.EventHandler(OnAddAllAccess);

			assignedLabel.Location = new System.Drawing.Point(275, 10);
			assignedLabel.Name = "assignedLabel";
			assignedLabel.Size = new System.Drawing.Size(220, 13);
			assignedLabel.TabIndex = 8;
			assignedLabel.Text = "Assigned Access Sets";

			removeAllAccess.Location = new System.Drawing.Point(230, 285);
			removeAllAccess.Name = "removeAllAccess";
			removeAllAccess.Size = new System.Drawing.Size(40, 23);
			removeAllAccess.TabIndex = 7;
			removeAllAccess.Text = "<--All";
			removeAllAccess.Click += new System.EventHandler(OnRemoveAllAccess);

			assignedTree.LineColor = System.Drawing.Color.Empty;
			assignedTree.Location = new System.Drawing.Point(275, 30);
			assignedTree.Name = "assignedTree";
			assignedTree.Size = new System.Drawing.Size(220, 395);
			assignedTree.TabIndex = 9;
			assignedTree.DoubleClick += new System.EventHandler(OnRemoveAccess);

			Controls.Add(availableLabel);
			Controls.Add(availableTree);
			Controls.Add(addAccess);
			Controls.Add(removeAccess);
			Controls.Add(addAllAccess);
			Controls.Add(removeAllAccess);
			Controls.Add(assignedLabel);
			Controls.Add(assignedTree);
			Dock = DockStyle.Fill;
			ResumeLayout(false);
		}
		#endregion
	}
}
