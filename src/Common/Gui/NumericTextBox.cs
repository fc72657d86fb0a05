using System;
using System.Windows.Forms;

namespace Fenvevo.Core.Common.Gui
{
	/// <summary>
	/// A text box that takes digits only: any other typed character except control keys and
	/// Delete is dropped, as in the toolbar's numeric text box.
	/// </summary>
	public class NumericTextBox : TextBox
	{
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
			{
				if (!e.KeyChar.Equals((char)Keys.Delete))
				{
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}
	}
}
