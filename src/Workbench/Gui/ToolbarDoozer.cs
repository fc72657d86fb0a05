/*
 * Turns a toolbar codon into its toolbar item, choosing the item class by the codon's "type"
 * attribute, with "Button" when the attribute is absent. The two text box types also read "width"
 * and "maxlength" (80 and 32 when absent) and pin the box to that width. "Builder" hands creation
 * to the add-in class named by "class", and an unknown type throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;


namespace Fenvevo.Core.Workbench.Gui
{
	/// <summary>
	/// Doozer for building up toolbar items.
	/// </summary>
	public sealed class ToolbarDoozer : IDoozer {
		public bool HandleConditions {
			get {
				return true;
			}
		}
		public object BuildItem(object caller, Codon codon, ArrayList subItems)
		{
			string type     = codon.Properties.Contains("type")            ? codon.Properties["type"]     : "Button";		
			// Only the exact string "false" gives true, and only the "Item" case passes it on, so
			// its command is made at once.
			bool   createCommand = codon.Properties ["loadclasslazy"] == "false";

			switch (type) {
				case "Separator" :
					return new ToolBarSeparator(codon, caller);

				case "CheckBox" :
					return new ToolBarCheckBox(codon, caller);

				case "Button" :
					return new ToolbarButton(codon, caller);

				case "ToolStripButton":
					return new ToolbarStripButton(codon, caller);

				case "Item" :
					return new ToolBarCommand(codon, caller, createCommand);

				case "ComboBox" :
					return new ToolBarComboBox(codon, caller);

				case "TextBox" :
					// if no width assigned; default is 80
					string sWidth = codon.Properties.Contains("width") ? codon.Properties["width"] : "80";
					// if no text length assigned; default is 32 => in workbench
					// because workbench title text is within 32 characters
					string sLength = codon.Properties.Contains("maxlength") ? codon.Properties["maxlength"] : "32";
					ToolBarTextBox toolBarTextBox = new ToolBarTextBox(codon, caller);
					// Convert.ToInt32 throws FormatException for non-numeric text, so width="80px"
					// fails the whole build, while width="120" gives a box 120 pixels wide.
					int nWidth = Convert.ToInt32 (sWidth);
                    toolBarTextBox.BorderStyle = BorderStyle.FixedSingle;
                    toolBarTextBox.TextBoxTextAlign = HorizontalAlignment.Left;
                    // Equal minimum and maximum widths fix the box at nWidth; the height stays the
                    // control's current height.
                    toolBarTextBox.TextBox.MinimumSize = new Size(nWidth, toolBarTextBox.Height);
                    toolBarTextBox.TextBox.MaximumSize = new Size(nWidth, toolBarTextBox.Height);
                    // maxlength="10" lets at most 10 characters be typed; a non-numeric value
                    // throws just as the width does.
                    toolBarTextBox.MaxLength = Convert.ToInt32(sLength);
					return toolBarTextBox;

				case "NumericTextBox":
					// if no width assigned; default is 80
					string sWidthNumeric = codon.Properties.Contains("width") ? codon.Properties["width"] : "80";
					// if no text length assigned; default is 32 => in workbench
					// because workbench title text is within 32 characters
					string sLengthNumeric = codon.Properties.Contains("maxlength") ? codon.Properties["maxlength"] : "32";
					// Same defaults and sizing as the plain text box, but the alignment is set on
					// the inner TextBox directly.
					ToolBarNumericTextBox toolBarNumericTextBox = new ToolBarNumericTextBox(codon, caller);
					int nWidthNumeric = Convert.ToInt32(sWidthNumeric);
					toolBarNumericTextBox.BorderStyle = BorderStyle.FixedSingle;
					toolBarNumericTextBox.TextBox.TextAlign = HorizontalAlignment.Left;
					toolBarNumericTextBox.TextBox.MinimumSize = new Size(nWidthNumeric, toolBarNumericTextBox.Height);
					toolBarNumericTextBox.TextBox.MaximumSize = new Size(nWidthNumeric, toolBarNumericTextBox.Height);
					toolBarNumericTextBox.TextBox.MaxLength = Convert.ToInt32(sLengthNumeric);
					return toolBarNumericTextBox;

				case "Label" :
					return new ToolBarLabel(codon, caller);

				case "DropDownButton" :
					return new KMToolBarDropDownButton (codon, caller, subItems);

                case "SplitButton":
                    return new ToolBarSplitButton(codon, caller, subItems);
					
				case "Builder" :
					return codon.AddIn.CreateObject(codon.Properties["class"]);
					
				default :
					// The switch is case-sensitive, so a misspelt or differently cased type such
					// as "button" stops the build here.
					throw new NotSupportedException("unsupported menu item type : " + type);
			}
		}
	}
}
