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
    public class ToolbarButton : System.Windows.Forms.ToolStripButton, IStatusUpdate 
    {
        object caller;
        Codon codon;
        AbstractKMToolCommand toolCommand;

		string sID;

        /// <summary>
        /// Creates a new instance of a <see cref="ToolbarButton" /> for the associated codon and caller condition set.
        /// </summary>
        /// <param name="codon">
        /// A <see cref="Codon" /> which contains information about the Arguments used to create the
        /// item, where it is placed and how it behaves.
        /// </param>
        /// <param name="caller">
        /// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
        /// </param>
        public ToolbarButton(Codon codon, object caller) {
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
			// The command may be null here; OnClick tries to create it again.
			if (toolCommand != null) {
				toolCommand.Owner = caller;
                toolCommand.ToolbarItem = this;
			}

            if (Image == null && codon.Properties.Contains("icon")) {
                Image = ResourceService.GetBitmap(codon.Properties["icon"]);
			}
			
            // Runs after the command is attached, so its IsEnabled takes part in the first status.
            UpdateStatus(); 
            UpdateText();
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
            // A second attempt for when the constructor got no command. There is no catch here,
            // unlike MenuItem.
            if (toolCommand == null) {
                toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
            }

            if (toolCommand != null) {
                // Owner and ToolbarItem are assigned again before every run.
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
                // Exclude hides the button and Disable disables it. The command's IsEnabled is
                // consulted only if the conditions pass and the command implements IMenuCommand.
                ConditionFailedAction action = codon.GetFailedAction(caller);
                this.Visible = action != ConditionFailedAction.Exclude;
                bool check = action != ConditionFailedAction.Disable;

                if (check && toolCommand != null) {				
                    if (toolCommand != null && toolCommand is IMenuCommand) {
                        check = toolCommand.IsEnabled;
                    }
                }
                this.Enabled = check;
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
                    // Removes single mnemonic ampersands and keeps doubled ones as literal ones,
                    // e.g. "Save && &Close" becomes "Save & Close".
                    toolText = toolText.Replace("&&", "##").Replace("&", "").Replace("##", "&");
                }
                this.ToolTipText = toolText;
            }
            
        }
        void InitializeComponent() {
        }
    }
}
