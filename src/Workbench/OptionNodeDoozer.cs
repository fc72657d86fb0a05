using System;
using System.Collections;
using System.Windows.Forms;
using Fenvevo.Core.Workbench.Gui;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;


namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Doozer for building up Options Dialog tree nodes.
	/// </summary>
	public class OptionNodeDoozer : IDoozer
	{
		public bool HandleConditions {
			get {
				return false;
			}
		}

		/// <summary>
		/// Create and add the tree node, see also interface documentation.
		/// </summary>
		public object BuildItem (object caller, Codon codon, ArrayList subItems)
		{
			string label = codon.Properties ["label"];
			// Leaf codons yield their option binding instance, or null when they have no class;
			// codons with children become a DefaultOptionNode holding those children.
			if (subItems == null || subItems.Count == 0)
			{
				// no subnodes to handle, so return the option binding instance
				if (codon.Properties.Contains ("class")) 
				{
					return codon.AddIn.CreateObject (codon.Properties["class"]);
				}

			} 
			else
			{
				return new DefaultOptionNode (label, subItems);
			}

			return null;
		}
	}
}
