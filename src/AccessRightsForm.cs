/*
 * Lets the user pick access sets in a dialog with two trees. On load, each access set whose user
 * level the session has access to becomes a top-level node in the available tree, with one child
 * node per access entry. The move buttons and double-clicks shift whole top-level nodes between
 * the trees. The Assign button's click handler copies the sets left in the assigned tree into
 * AssignedAccessSets, and the button's OK dialog result then ends the dialog. Passing false for
 * assign changes only the captions, not the selection logic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public partial class AccessRightsForm : Form
    {
        public SessionInfo Session { get; set; }
        public List<AccessSet> AssignedAccessSets { get; set; }

        /// <summary>
        /// AssignedAccessSets is only set in OnOK, so after a cancelled dialog it keeps whatever
        /// value it had before.
        /// </summary>
        public AccessRightsForm(SessionInfo session, bool assign)
        {
            InitializeComponent();
            Session = session;
            if (!assign)
            {
                this.Text = "Remove Access Rights";
                this.okButton.Text = "Remove";
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            LoadAccessSets(DesktopClientForm.MainForm.AccessManagementView.AccessSets);
        }

        /// <summary>
        /// Both trees are cleared first, so reloading discards any assignments made so far. Sets
        /// the session lacks access to are left out entirely.
        /// </summary>
        internal void LoadAccessSets(List<AccessSet> accessSets)
        {
            availableTree.Nodes.Clear();
            assignedTree.Nodes.Clear();
            foreach (AccessSet accessSet in accessSets)
            {
                if (Session.HasAccess(accessSet.UserLevel))
                {
                    availableTree.Nodes.Add(CreateAccessSetNode(accessSet));
                }   
            }
        }

        public TreeNode CreateAccessSetNode(AccessSet accessSet)
        {
            TreeNode accessSetNode = new TreeNode();
            accessSetNode.Text = accessSet.Name;
            accessSetNode.Tag = accessSet;
            foreach (ISObject entry in accessSet.AccessEntries)
            {
                TreeNode entryNode = new TreeNode();
                entryNode.Text = entry.Name;
                entryNode.Tag = entry;
                accessSetNode.Nodes.Add(entryNode);
            }
            return accessSetNode;
        }

        /// <summary>
        /// Only top-level set nodes carry an AccessSet tag, so a selected entry node is ignored and
        /// entries never move apart from their set.
        /// </summary>
        private void OnAddAccess(object sender, EventArgs e)
        {
            if (availableTree.SelectedNode != null)
            {
                if (availableTree.SelectedNode.Tag is AccessSet)
                {
                    TreeNode node = availableTree.SelectedNode;
                    availableTree.Nodes.Remove(node);
                    assignedTree.Nodes.Add(node);
                }
            }
        }

        private void OnRemoveAccess(object sender, EventArgs e)
        {
            if (assignedTree.SelectedNode != null)
            {
                if (assignedTree.SelectedNode.Tag is AccessSet)
                {
                    TreeNode node = assignedTree.SelectedNode;
                    assignedTree.Nodes.Remove(node);
                    availableTree.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// The loop always takes the first node, because each removal shifts the rest down. Order
        /// is kept: A, B, C arrive in the other tree as A, B, C.
        /// </summary>
        private void OnAddAllAccess(object sender, EventArgs e)
        {
            while (availableTree.Nodes.Count > 0)
            {
                TreeNode node = availableTree.Nodes[0];
                availableTree.Nodes.Remove(node);
                assignedTree.Nodes.Add(node);
            }
        }
        private void OnRemoveAllAccess(object sender, EventArgs e)
        {
            while (assignedTree.Nodes.Count > 0)
            {
                TreeNode node = assignedTree.Nodes[0];
                assignedTree.Nodes.Remove(node);
                availableTree.Nodes.Add(node);
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            // The cast holds because every node in the assigned tree was built by
            // CreateAccessSetNode and moved there by the handlers above.
            this.AssignedAccessSets = new List<AccessSet>();
            foreach (TreeNode node in this.assignedTree.Nodes)
            {
                this.AssignedAccessSets.Add((AccessSet)node.Tag);
            }
        }
    }

    public class AccessSet
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public ISUserLevel UserLevel { get; set; }
        public string Notes { get; set; }
        public bool DownloadRequired { get; set; }
        public List<ISObject> AccessEntries { get; set; }

        /// <summary>
        /// AccessEntries starts as an empty list, so CreateAccessSetNode can loop over a new set's
        /// entries at once.
        /// </summary>
        public AccessSet()
        {
            this.Name = "New Access Set";
            this.ID = Guid.Empty;
            this.AccessEntries = new List<ISObject>();
        }

        public AccessSet(Guid id, string name) : this()
        {
            this.ID = id;
            this.Name = name;
        }
    }
}
