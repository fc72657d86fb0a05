using System;
using System.Collections;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;


namespace Fenvevo.Core.Workbench.Gui
{
	/// <summary>
	/// Doozer for building up menuitem codons.
	/// </summary>
	public sealed class MenuDoozer : IDoozer
	{
		/// <summary>
		/// True means the add-in tree leaves condition handling to the built menu items rather than
		/// applying it itself.
		/// </summary>
		public bool HandleConditions {
			get {
				return true;
			}
		}
		
		public object BuildItem(object caller, Codon codon, ArrayList subItems)
		{
			string type     = codon.Properties.Contains("type")          ? codon.Properties["type"]     : "Item";
			// The command is made at once only when loadclasslazy is exactly "false"; a missing
			// attribute or any other value leaves it to the first use.
			bool   createCommand = codon.Properties ["loadclasslazy"] == "false";
			switch (type) {
				case "Separator" :
					return new MenuSeparator(codon, caller);
					
				case "CheckBox" :
					return new MenuCheckBox(codon, caller);
				
				case "Group":
					return new MenuItemCheckGroup (codon, caller, subItems);

				case "Item" :
					return new MenuItem(codon, caller, createCommand);
				
				case "Command" :
					return new MenuCommand(codon, caller, createCommand);

				case "CommandCheck" :
					return new MenuCommandCheck(codon, caller, createCommand);

				case "Menu":
					Gui.Menu menu = new Gui.Menu (codon, caller);
					if (subItems != null) {
						foreach (Object subItem in subItems) {
							menu.AddToSubItems(subItem);
						}
					}
					return menu;
					
				case "Builder" :
					// Builder items return whatever the named class creates, which expands into
					// several items.
					return codon.AddIn.CreateObject(codon.Properties["class"]);
					
				default :
					// Any type name not listed fails the whole menu build.
					throw new NotSupportedException("unsupported menu item type : " + type);
			}
		}
	}
}
