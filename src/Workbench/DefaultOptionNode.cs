using System;
using System.Collections;
using System.Collections.Generic;

using TreeNode = System.Windows.Forms.TreeNode;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Default implementation for the IOptionNode interface.
	/// </summary>
	public class DefaultOptionNode : IOptionNode
	{
		string id = String.Empty;						// Item Id (or parentid for panels)
		string label = String.Empty;					// Item name as displayed in the view (tree node)
		List<IOptionNode> childPanels = null;			// List of child nodes for this node

		IOptionNode panel = null;						// Data panel for this node

        public string ID
        {
            get
            {
				return id;
            }
        }

        public string Label
        {
            get
            {
				return label;
            }
            set
            {
				label = value;
            }
        }

		public List<IOptionNode> ChildPanels { get { return childPanels; } }

        public IOptionNode Panel
        {
            get { return panel; }
        }

		public string HelpTopic
		{
			get { return null; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultOptionNode"/> class.
		/// </summary>
		/// <param name="label">Tree node label</param>
		/// <param name="subItems">Child option nodes</param>
		public DefaultOptionNode(string label, ArrayList subItems)
		{
			this.label = label;
			// With a null list, no tree node or child list is made, so GetTreeNode returns null
			// and Save reports failure.
			if (subItems != null)
			{
				this.childPanels = new List<IOptionNode>();
				this.node = new TreeNode();
				this.node.Text = label;

				// Create the children nodes and add them to the parent.
				foreach (IOptionNode panel in subItems)
				{
					// Every item must implement IOptionNode, or the foreach cast throws; child
					// tree nodes keep the list's order.
					this.childPanels.Add(panel);
					this.node.Nodes.Add(panel.GetTreeNode());
				}
			}
		}
		#region IOptionNode interface implementation

		/// <summary>
		/// Gets the node corresponding to this object.
		/// </summary>
		/// <returns>A populated <see cref="System.Windows.Forms.TreeNode"/></returns>
		public TreeNode GetTreeNode()
		{
			return node;
		}

		public bool Save()
		{
			if (childPanels != null)
			{
				// Saving stops at the first child that fails, leaving earlier children saved and
				// later ones not attempted. An empty child list saves as success.
				foreach (IOptionNode sp in childPanels)
				{
					if (!sp.Save())
						return false;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		private TreeNode node = null;
	}
}
