/*
 * Edits one access set in a dialog. The constructor snapshots the set's current entries, fills the
 * user level combo and splits every access panel RTU's entries and every access group into two
 * two-level trees: available and assigned. The move buttons and double-clicks call MoveEntry,
 * which moves top-level groups or single entries between the trees. OK reads the assigned tree and
 * writes to the database inside one transaction, inserting a new set when its ID is empty or
 * updating it and adding or deleting entry links otherwise. Closing the form removes it from the
 * parent tab's AccessSetForms list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public partial class AccessSetForm : Form
    {
        /// <summary>
        /// The set being edited; an ID of Guid.Empty makes OnOK insert it as new rather than update
        /// it.
        /// </summary>
        public AccessSet AccessSet { get; set; }
        public SessionInfo Session { get; set; }
        public AccessSetsTab FormParent { get; set; }
        /// <summary>
        /// A separate list, so changes to AccessSet.AccessEntries after construction do not alter
        /// it; OnOK compares against it to set download_required.
        /// </summary>
        public List<ISObject> OriginalAccessEntries { get; set; }

        public AccessSetForm(SessionInfo session, AccessSet accessSet, AccessSetsTab formParent)
        {
            InitializeComponent();

            Session = session;
            AccessSet = accessSet;
            FormParent = formParent;

            //
            // Remember the list of current access entries in case anything changes.
            //

            OriginalAccessEntries = new List<ISObject>();
            foreach (ISObject io in AccessSet.AccessEntries)
            {
                OriginalAccessEntries.Add(io);
            }

            //
            // Populate the user level list.
            //

            userLevelCombo.DisplayMember = "Name";
            foreach (ISUserLevel l in Session.Project.Root_UserLevels)
            {
                userLevelCombo.Items.Add(l);
            }

            //
            // Set all the data for the access set.
            //

            name.Text = accessSet.Name;
            // If the set has no user level, or its level is not among the combo items, IndexOf
            // leaves -1 and the first level is selected instead.
            int combo_index = -1;
            if (accessSet.UserLevel != null)
            {
                combo_index = userLevelCombo.Items.IndexOf(accessSet.UserLevel);
            }
            if (combo_index == -1)
            {
                combo_index = 0;
            }
            userLevelCombo.SelectedIndex = combo_index;
            notes.Text = accessSet.Notes;

            //
            // Populate the tree lists with all of the available Access Entries.
            //

            availableTree.Nodes.Clear();

            // Walks three levels (folder, facility, RTU); only access panel RTUs with a non-null
            // AccessEntryParent produce tree nodes.
            foreach (ISObject folder in Session.Project.Root_SystemLayout)
            {
                foreach (ISObject facility in folder)
                {
                    foreach (ISRTU rtu in facility)
                    {
                        if (rtu is ISAccessPanelRTU)
                        {
                            ISObject access_entry_parent = ((ISAccessPanelRTU)rtu).AccessEntryParent;
                            if (access_entry_parent != null)
                            {
                                // Each RTU gets a parent node in both trees with the same Tag, so
                                // FindNode can match them later when entries move between trees.
                                TreeNode available = new TreeNode();
                                available.Text = rtu.Name;
                                available.Tag = rtu;
                                available.Expand();
                                TreeNode assigned = new TreeNode();
                                assigned.Text = rtu.Name;
                                assigned.Tag = rtu;
                                assigned.Expand();
                                foreach (ISObject io in access_entry_parent)
                                {
                                    // Entries the session cannot access appear in neither tree, so
                                    // they are never part of the entries list OnOK builds.
                                    if (Session.HasAccess(io))
                                    {
                                        TreeNode entry = new TreeNode();
                                        entry.Text = io.Name;
                                        entry.Tag = io;
                                        // An entry already in the set goes under the assigned
                                        // parent; all others go under the available parent.
                                        if (!AccessSet.AccessEntries.Contains(io))
                                        {
                                            available.Nodes.Add(entry);
                                        }
                                        else
                                        {
                                            assigned.Nodes.Add(entry);
                                        }
                                    }
                                }
                                // Empty parents are never added, so every top-level node starts
                                // with at least one child; MoveEntry relies on this to tell parent
                                // nodes from entry nodes.
                                if (available.Nodes.Count > 0)
                                {
                                    availableTree.Nodes.Add(available);
                                }
                                if (assigned.Nodes.Count > 0)
                                {
                                    assignedTree.Nodes.Add(assigned);
                                }
                            }
                        }
                    }
                }
            }

            // Access groups form one more parent node, tagged with Root_AccessGroups, and are
            // split between the trees the same way as RTU entries.
            if (Session.Project.HasAccessGroups(null))
            {
                TreeNode available = new TreeNode();
                available.Text = Session.Project.Root_AccessGroups.Name;
                available.Tag = Session.Project.Root_AccessGroups;
                available.Expand();
                TreeNode assigned = new TreeNode();
                assigned.Text = Session.Project.Root_AccessGroups.Name;
                assigned.Tag = Session.Project.Root_AccessGroups;
                assigned.Expand();
                foreach (ISAccessGroup group in Session.Project.Root_AccessGroups)
                {
                    if (Session.HasAccess(group))
                    {
                        TreeNode entry = new TreeNode();
                        entry.Text = group.Name;
                        entry.Tag = group;
                        if (!AccessSet.AccessEntries.Contains(group))
                        {
                            available.Nodes.Add(entry);
                        }
                        else
                        {
                            assigned.Nodes.Add(entry);
                        }
                    }
                }
                if (available.Nodes.Count > 0)
                {
                    availableTree.Nodes.Add(available);
                }
                if (assigned.Nodes.Count > 0)
                {
                    assignedTree.Nodes.Add(assigned);
                }

            }
        }

        /// <summary>
        /// Searches only the top-level nodes of the given collection and compares Tag by reference,
        /// returning null when no parent node carries that object.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, ISObject parent)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == parent)
                    return node;
            }

            return null;
        }

        /// <summary>
        /// Moves a node to the opposite tree, keeping the two-level shape: parent nodes at the top,
        /// entries beneath them, and no empty parents.
        /// </summary>
        private void MoveEntry(TreeNode node)
        {
            //
            // Gets the source and destination tree views.

            TreeView from_tree = node.TreeView;
            TreeView to_tree;
            // Any node not in assignedTree is treated as coming from availableTree.
            if (from_tree == assignedTree)
            {
                to_tree = availableTree;
            }
            else
            {
                to_tree = assignedTree;
            }

            //
            // If the node has child nodes, then it's an RTU and all child nodes need to be move to another tree.
            //

            if (node.Nodes.Count > 0)
            {
                // A parent node moves whole when the other tree lacks a matching parent; otherwise
                // its children are merged into the existing one.
                TreeNode rtu_node = FindNode(to_tree.Nodes, (ISObject)node.Tag);
                if (rtu_node == null)
                {
                    from_tree.Nodes.Remove(node);
                    to_tree.Nodes.Add(node);
                }
                else
                {
                    // Always takes index 0 because each removal shifts the rest down. Example:
                    // available RTU A holds 2 entries and assigned A holds 1; both are appended,
                    // assigned A ends with 3 and available A is removed.
                    while (node.Nodes.Count > 0)
                    {
                        TreeNode child_node = node.Nodes[0];
                        node.Nodes.Remove(child_node);
                        rtu_node.Nodes.Add(child_node);
                    }
                    from_tree.Nodes.Remove(node);
                }
                return;
            }

            //
            // Since the node has no children, then it's an AccessEntry (or AccessGroup).
            //

            TreeNode parent_node = FindNode(to_tree.Nodes, (ISObject)node.Parent.Tag);
            TreeNode old_parent_node = node.Parent;
            old_parent_node.Nodes.Remove(node);
            // Removing an emptied parent keeps the rule that every top-level node has children.
            if (old_parent_node.Nodes.Count == 0)
            {
                from_tree.Nodes.Remove(old_parent_node);
            }

            //
            // If there's no parent node in the tree, create one.  Otherwise just move there.
            //

            if (parent_node == null)
            {
                // The new parent copies only Text and Tag from the old one, so FindNode will match
                // it on later moves.
                parent_node = new TreeNode();
                parent_node.Text = old_parent_node.Text;
                parent_node.Tag = old_parent_node.Tag;
                parent_node.Expand();
                parent_node.Nodes.Add(node);
                to_tree.Nodes.Add(parent_node);
            }
            else
            {
                parent_node.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Also wired to double-click on the available tree; the selected node may be a whole
        /// parent or a single entry.
        /// </summary>
        private void OnAddEntry(object sender, EventArgs e)
        {
            if (availableTree.SelectedNode != null)
            {
                MoveEntry(availableTree.SelectedNode);
            }
        }

        /// <summary>
        /// Also wired to double-click on the assigned tree.
        /// </summary>
        private void OnRemoveEntry(object sender, EventArgs e)
        {
            if (assignedTree.SelectedNode != null)
            {
                MoveEntry(assignedTree.SelectedNode);
            }
        }

        private void OnAddAllEntries(object sender, EventArgs e)
        {
            // Each MoveEntry call removes the first top-level node from availableTree, so
            // re-reading index 0 moves one whole parent group per pass until the tree is empty.
            while (availableTree.Nodes.Count > 0)
            {
                MoveEntry(availableTree.Nodes[0]);
            }
        }

        private void OnRemoveAllEntries(object sender, EventArgs e)
        {
            while (assignedTree.Nodes.Count > 0)
            {
                MoveEntry(assignedTree.Nodes[0]);
            }
        }

        //
        // When completed, check for any changes and update.
        //

        private void OnOK(object sender, EventArgs e)
        {
            ISDatabase db = Session.Project.MainDatabase;

            //
            // Make a list of all the set access entries.
            //

            List<ISObject> entries = new List<ISObject>();
            // Only second-level nodes are collected, so entries holds access entries and groups,
            // never the RTU or group-root parents.
            foreach (TreeNode rtu_node in assignedTree.Nodes)
            {
                foreach (TreeNode entry_node in rtu_node.Nodes)
                {
                    entries.Add((ISObject)entry_node.Tag);
                }
            }

            // All inserts, updates and deletes below run between DBStartTransaction and
            // DBTransactionComplete.
            Session.DBStartTransaction();

            // A new ID is assigned before any row is written so that the link rows below can
            // reference it.
            if (AccessSet.ID == Guid.Empty)
            {
                AccessSet.ID = Guid.NewGuid();
                List<ColumnInfo> columns = new List<ColumnInfo>();
                columns.Add(new ColumnInfo("id", FieldType.Guid, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("name", FieldType.String, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("user_level", FieldType.Integer, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("notes", FieldType.String, 0, true, false, UpdateFlags.None));

                List<object> values = new List<object>();
                values.Add(AccessSet.ID);
                values.Add(name.Text);
                // The user level is stored as the integer form of the selected level's ID.
                values.Add((int)((ISObject)userLevelCombo.Items[userLevelCombo.SelectedIndex]).ID);
                values.Add(notes.Text);

                Session.DBAddRow(db.ID, "extra", "AllAccessSet", columns, values);

                // A new set has no existing links, so every assigned entry gets a row.
                foreach (ISObject io in entries)
                {
                    List<ColumnInfo> ae_columns = new List<ColumnInfo>();
                    ae_columns.Add(new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None));
                    ae_columns.Add(new ColumnInfo("access_entry_id", FieldType.Integer, 0, true, false, UpdateFlags.None));

                    List<object> ae_values = new List<object>();
                    ae_values.Add(AccessSet.ID);
                    ae_values.Add((int)io.ID);

                    Session.DBAddRow(db.ID, "AccessSetsToAccessEntries", ae_columns, ae_values);
                }
            }
            else
            {
                //
                // See if any access entries have changed.
                //

                bool download_required = false;
                foreach (ISObject io in entries)
                {
                    // The two loops set download_required when the entry sets differ in either
                    // direction. Example: original {A, B} and assigned {B, C} gives true because C
                    // is new; the same entries in another order gives false.
                    download_required |= !OriginalAccessEntries.Contains(io);
                }
                foreach (ISObject io in OriginalAccessEntries)
                {
                    download_required |= !entries.Contains(io);
                }

                //
                // Update the access set.
                //

                List<ColumnInfo> columns = new List<ColumnInfo>();
                columns.Add(new ColumnInfo("id", FieldType.Guid, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("name", FieldType.String, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("user_level", FieldType.Integer, 0, true, false, UpdateFlags.None));
                columns.Add(new ColumnInfo("notes", FieldType.String, 0, true, false, UpdateFlags.None));
                // Only the update path writes download_required; the insert above has no such
                // column.
                columns.Add(new ColumnInfo("download_required", FieldType.Boolean, 0, true, false, UpdateFlags.None));

                List<object> values = new List<object>();
                values.Add(AccessSet.ID);
                values.Add(name.Text);
                values.Add((int)((ISObject)userLevelCombo.Items[userLevelCombo.SelectedIndex]).ID);
                values.Add(notes.Text);
                values.Add(download_required);

                Session.DBUpdateRow(db.ID, "extra", "AllAccessSet", columns, values);

                //
                // See which access entries have been added.
                //

                foreach (ISObject io in entries)
                {
                    // Adds a link row for each assigned entry that the set did not already hold.
                    if (!AccessSet.AccessEntries.Contains(io))
                    {
                        List<ColumnInfo> ae_columns = new List<ColumnInfo>();
                        ae_columns.Add(new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None));
                        ae_columns.Add(new ColumnInfo("access_entry_id", FieldType.Integer, 0, true, false, UpdateFlags.None));

                        List<object> ae_values = new List<object>();
                        ae_values.Add(AccessSet.ID);
                        ae_values.Add((int)io.ID);

                        Session.DBAddRow(db.ID, "AccessSetsToAccessEntries", ae_columns, ae_values);
                    }
                }

                //
                // See which access entries have been removed.
                //

                foreach (ISObject io in AccessSet.AccessEntries)
                {
                    // Deletes the link row for each entry the set held that is no longer assigned.
                    if (!entries.Contains(io))
                    {
                        List<ColumnInfo> ae_columns = new List<ColumnInfo>();
                        ae_columns.Add(new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None));
                        ae_columns.Add(new ColumnInfo("access_entry_id", FieldType.Integer, 0, true, false, UpdateFlags.None));

                        List<object> ae_values = new List<object>();
                        ae_values.Add(AccessSet.ID);
                        ae_values.Add((int)io.ID);

                        Session.DBDeleteRow(db.ID, "AccessSetsToAccessEntries", ae_columns, ae_values);
                    }
                }
            }

            Session.DBTransactionComplete();

            //
            // And close happily.
            //

            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after OK, Cancel or any other close, so the parent's AccessSetForms list no
            // longer holds this form.
            FormParent.AccessSetForms.Remove(this);
        }
    }
}
