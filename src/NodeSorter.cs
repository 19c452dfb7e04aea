using System;
using System.Collections;
using System.Windows.Forms;

using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
	//
	// summary
	// Sorts tree nodes by their text.
	// /summary
	//
	public class NodeSorter : IComparer
	{
		//
		// summary
		// Return zero if x is equal to y, less than zero if x sorts before y, or greater than
		// zero if x sorts after y.
		// /summary
		public int Compare( object x, object y )
		{
			// Casts throw if the tree holds anything other than TreeNode.
			TreeNode tx = ( TreeNode )x;
			TreeNode ty = ( TreeNode )y;

			// System Tools always goes at the start of the list
			if( tx.Text == "System Tools" )
				return ( ty.Text == "System Tools" ) ? 0 : -1;
			else if( ty.Text == "System Tools" )
				return 1;

			// Culture-sensitive, case-aware comparison of node text.
			return tx.Text.CompareTo( ty.Text );
		} // Compare
	} // class NodeSorter
}
