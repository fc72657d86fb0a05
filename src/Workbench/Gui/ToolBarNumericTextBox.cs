#pragma warning disable 1591

using System;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench.Gui {
	/// <summary>
	/// Represents a <see cref="ToolBarNumericTextBox" /> which fires <see cref="ICommand" />s.
	/// </summary>
	/// <remarks>
	/// The item obtains its behaviour from the associated XML Codon. 
	/// It will include the functionality of the <see cref="ICommand" /> specified.
	/// </remarks>
	public class ToolBarNumericTextBox : System.Windows.Forms.ToolStripTextBox, IStatusUpdate {
		object caller;
		Codon codon;
		AbstractKMToolCommand toolCommand;
		private string description = string.Empty;

		/// <summary>
		/// Creates a new instance of a <see cref="ToolBarNumericTextBox" /> for the associated codon and caller condition set.
		/// </summary>
		/// <param name="codon">
		/// A <see cref="Codon" /> which contains information about the Arguments used to create the
		/// item, where it is placed and how it behaves.
		/// </param>
		/// <param name="caller">
		/// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
		/// </param>
		public ToolBarNumericTextBox(Codon codon, object caller) {
			this.RightToLeft = RightToLeft.Inherit;
			this.caller = caller;
			this.codon = codon;

			// Hooked on the inner TextBox, where PreviewKeyDown is raised.
			this.TextBox.PreviewKeyDown += new PreviewKeyDownEventHandler(TextBox_PreviewKeyDown);

			// find the toolbar button object
			toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
			if (toolCommand != null) {
				toolCommand.Owner = caller;
				toolCommand.ToolbarItem = this;
			} else {
				// Construction fails without a command, so ToolCommand is never null afterwards;
				// OnKeyDown relies on that.
				throw new System.NullReferenceException("Can't create numeric textbox command");
			}
			// UpdateText reads codon without a null check, which holds here because codon was
			// already used above.
			UpdateText();
			UpdateStatus();
		}

		public object Caller {
			get { return this.caller; }
		}

		public string Description {
			get {
				return description;
			}
			set {
				description = value;
			}
		}

		public AbstractKMToolCommand ToolCommand {
			get {
				return this.toolCommand;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode.Equals(System.Windows.Forms.Keys.Return)) {
				// Return runs the command before base key handling.
				ToolCommand.Run();
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			//入力を数値とコントロールキー、Delのみに制限する
			if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar)) {
				if (!e.KeyChar.Equals(System.Windows.Forms.Keys.Delete)) {
					// Digits and control characters such as Backspace pass. Everything else,
					// including signs and the decimal point, is dropped.
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// プレビューキーダウンイベント (Textは変更せずに、入力情報のみ取得するイベント)
		/// </summary>
		/// <param name="sender">イベントの送信元</param>
		/// <param name="e">プレビューキーイベントのデータ</param>
		private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if (e.KeyValue == (int)Keys.Delete) {
				// Marks Delete as input for the text box, so it is not handled as a command key
				// first.
				e.IsInputKey = true;
			}
		}

		/// <summary>
		/// You can override this when you want to control when this item is enabled.
		/// The MSDN specifies that this should not be done, but doesn't explain how to
		/// disable a ToolbarItem.
		/// </summary>
		public override bool Enabled {
			// Reading this property also writes base.Enabled. Here IsEnabled is used for any
			// command, not only an IMenuCommand.
			get {
				if (codon == null) return base.Enabled;
				bool ret = !(codon.GetFailedAction(caller) == ConditionFailedAction.Disable);
				if (toolCommand != null) {
					ret &= toolCommand.IsEnabled;
				}

				base.Enabled = ret;
				return base.Enabled;
			}
		}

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
				// The inner TextBox is disabled separately from the host item.
				this.TextBox.Enabled = check;
			}
		}

		/// <summary>
		/// Updates the text and language for this item.
		/// </summary>
		public virtual void UpdateText() {
			// Label and tooltip are changed only when the codon defines them.
			if (codon.Properties.Contains("label")) {
				this.Text = StringParser.Parse(codon.Properties["label"]);
			}
  
			if (codon.Properties.Contains("tooltip")) {
				string tooltip = StringParser.Parse(codon.Properties["tooltip"]);
				if (tooltip != null) {
					tooltip = tooltip.Replace("&&", "##").Replace("&", "").Replace("##", "&");
				}
				this.ToolTipText = tooltip;
			}
		}

		
		/// <summary>
		/// Updates the text with the parameter.
		/// </summary>
		/// <param name="sNewText">設定したい文字列</param>
		public virtual void UpdateTextTo(string sNewText) {
			// Null clears the box.
			if (sNewText != null) {
				this.Text = sNewText;
			}
			else {
				this.Text = string.Empty;
			}
		}
		void InitializeComponent() {
		}
	}
}
