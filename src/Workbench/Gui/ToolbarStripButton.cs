#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
	using System.Resources;
    using ICSharpCode.Core;

    /// <summary>
    /// Represents a <see cref="ToolStripButton" /> which fires <see cref="ICommand" />s.
    /// </summary>
    /// <remarks>
    /// The item obtains its behaviour from the associated XML Codon. 
    /// It will include the functionality of the <see cref="ICommand" /> specified.
    /// </remarks>
    public class ToolbarStripButton : System.Windows.Forms.ToolStripButton, IStatusUpdate 
    {
        /// <summary>
        /// A toggle version of ToolbarButton whose checked state and tooltip can also come from the
        /// codon's conditions.
        /// </summary>
        object caller;
        Codon codon;
        AbstractKMToolCommand toolCommand;

		string sID;

        /// <summary>
        /// Creates a new instance of a <see cref="ToolbarStripButton" /> for the associated codon and caller condition set.
        /// </summary>
        /// <param name="codon">
        /// A <see cref="Codon" /> which contains information about the Arguments used to create the
        /// item, where it is placed and how it behaves.
        /// </param>
        /// <param name="caller">
        /// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
        /// </param>
        public ToolbarStripButton(Codon codon, object caller) {
            this.RightToLeft = RightToLeft.Inherit;

            this.caller = caller;
            this.codon = codon;
            
            // With no scaling, the icon is drawn at its own size.
            this.ImageScaling = ToolStripItemImageScaling.None;

			sID = codon.Properties["id"];

			this.Padding = new Padding(0, 0, 0, 0);
			this.Margin = new Padding(0);
            this.ImageAlign = ContentAlignment.MiddleCenter;

            // find the toolbar button object
            toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
			if (toolCommand != null) {
				toolCommand.Owner = caller;
                toolCommand.ToolbarItem = this;
			}

            if (Image == null && codon.Properties.Contains("icon")) {
                Image = ResourceService.GetBitmap(codon.Properties["icon"]);
			}
			
            // A new_control_caption tooltip set by UpdateStatus here is overwritten by UpdateText
            // straight after. Later UpdateStatus calls set it again.
            UpdateStatus(); 
            UpdateText();

			if (codon.Properties.Contains("checked")) {
				// Applied last, this overrides the condition-derived checked state until the next
				// UpdateStatus.
				Checked = bool.Parse(codon.Properties["checked"]);
			}
        }

		public string ID {
			get {
				return sID;
			}
		}

		public AbstractKMToolCommand ToolCommand {
			get {
				return toolCommand;
			}
		}

        #region Event Handlers Implementation

        /// <summary>
        /// Creates and subscribes events to handle actions fired by the item.
        /// <seealso cref="System.Windows.Forms.ToolStripButton.Click" />
        /// </summary>
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            if (toolCommand == null) {
                toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
            }

            if (toolCommand != null) {
                toolCommand.Owner = caller;
                toolCommand.ToolbarItem = this;
                toolCommand.Run();
            }
        }

        #endregion

        #region Helper Methods required to build Toolbar

        /// <summary>
        /// Updates the visible and enabled status for this item.
        /// </summary>
        public virtual void UpdateStatus() {
            if (codon != null) {
                ConditionFailedAction action = codon.GetFailedAction(caller);
                this.Visible = action != ConditionFailedAction.Exclude;
                bool check = action != ConditionFailedAction.Disable;

                if (check && toolCommand != null) {				
                    if (toolCommand != null && toolCommand is IMenuCommand) {
                        check = toolCommand.IsEnabled;
                    }
                }
                this.Enabled = check;

				// set toolbar button status
                bool statusCheck = false;
				foreach (ICondition condition in codon.Conditions) {
					Condition cond = (Condition) condition;
					// The button counts as checked if any condition has checked="true".
					statusCheck = statusCheck || cond.Properties["checked"] == "true";
					// or create tooltip
					if (cond.Properties.Contains("new_control_caption")) {
                        // Unlike MenuCommandCheck, an empty caption is applied too. The last
                        // condition that has the key wins.
                        this.ToolTipText = cond.Properties["new_control_caption"];
					}
				}
                // The checked state does not depend on Enabled here.
                this.Checked = statusCheck;

            }
        }
        #endregion

        /// <summary>
        /// Updates the text and language for this item.
        /// </summary>
        public virtual void UpdateText() {
            if (codon != null) {
                string toolText = StringParser.Parse(codon.Properties["tooltip"]);
                if (toolText != null) {
                    // Same ampersand handling as ToolbarButton, e.g. "Save && &Close" becomes
                    // "Save & Close".
                    toolText = toolText.Replace("&&", "##").Replace("&", "").Replace("##", "&");
                }
                this.ToolTipText = toolText;
            }
            
        }
    }
}
