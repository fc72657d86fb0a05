using System.Collections;
using System.Windows.Forms;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// Used as a TreeView sorter: tool views go after all other views, then shorter labels first,
    /// then case-insensitive alphabetical order.
    /// </summary>
    public class QuickViewTreeNodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            TreeNode thisNode = x as TreeNode;
            TreeNode thatNode = y as TreeNode;

            // A node whose Tag is not a QuickView skips the tool-view rule and is ordered by its
            // label alone.
            QuickView thisNodeQuickView = thisNode.Tag as QuickView;
            QuickView thatNodeQuickView = thatNode.Tag as QuickView;


            // if exactly one of the nodes is a tool view, then arrange them so that
            // the tool view comes last.
            if ((thisNodeQuickView != null) && (thatNodeQuickView != null))
            {
                if ((thisNodeQuickView.ViewType == MenuViewType.TOOL) && (thatNodeQuickView.ViewType != MenuViewType.TOOL))
                {
                    return 1;
                }
                if ((thisNodeQuickView.ViewType != MenuViewType.TOOL) && (thatNodeQuickView.ViewType == MenuViewType.TOOL))
                {
                    return -1;
                }
            }

            // Arrange them so that shorter names come first.
            if (thisNode.Text.Length != thatNode.Text.Length)
            {
                // Labels "Ab" and "Abcd" give 2 - 4 = -2, so "Ab" sorts first.
                return thisNode.Text.Length - thatNode.Text.Length; // shorter names come first
            }

            // They both have the same number of characters in their names.
            // Alphabetize them.
            return string.Compare(thisNode.Text.ToUpper(), thatNode.Text.ToUpper());
        }
    }

}
