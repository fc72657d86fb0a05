using System;
using System.Collections;
using System.Windows.Forms;
using Fenvevo.Core.Workbench.Gui;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Doozer for building up AbstractManagerView tree nodes.
	/// </summary>
	public class ManagerViewDoozer : IDoozer
	{
		private Codon codon;
		public Codon Codon
		{
			get
			{
				return this.codon;
			}
		}

		public bool HandleConditions
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Create the manager view item, see also interface documentation.
		/// </summary>
		public object BuildItem (object caller, Codon codon, ArrayList subItems)
		{
			// The last codon built is kept so the Codon property returns it afterwards.
			this.codon = codon;
			if (codon.Properties.Contains("class"))
			{
				// A class that does not implement IManagerView gives null, and its subitems are then
				// left out.
				IManagerView item = codon.AddIn.CreateObject (codon.Properties["class"]) as IManagerView;	
				if (item != null)
				{
					item.ViewId = codon.Properties ["id"];
					item.ViewName = StringParser.Parse (codon.Properties ["label"]);
					string sToolTip = codon.Properties ["description"];
					if (sToolTip != null && sToolTip.Length > 0)
					{
						item.TreeNodeData.ToolTipText = StringParser.Parse (sToolTip);
					}
					else
					{
						// Without a description, the tooltip falls back to the view name.
						item.TreeNodeData.ToolTipText = item.ViewName;
					}
					string sType = codon.Properties ["type"];
					if (sType != null && sType.Length > 0)
					{
						// A non-numeric type attribute makes Convert.ToInt32 throw; leaving it out
						// keeps the default view type.
						item.ViewType = Convert.ToInt32 (sType);
					}
					item.Data = codon.Properties ["data"];
					item.TreeNodeData.Tag = item;
				}

				if (item != null && subItems != null && subItems.Count > 0)
				{
					AddChildNodes (item, subItems);
				}
			
				return item;
			}
			return null;
		}

		/// <summary>
		/// Sub-items that are not manager views are skipped; the parent node is expanded once any
		/// child is added.
		/// </summary>
		private void AddChildNodes (IManagerView nodeParent, ArrayList subItems)
		{
			// handle the child tree nodes 
			foreach (Object subItem in subItems)
			{
				IManagerView node = subItem as IManagerView;
				if (node != null)
				{
					nodeParent.TreeNodeData.Nodes.Add (node.TreeNodeData);
					nodeParent.TreeNodeData.Expand ();
				}
			}
		}
	}
}
