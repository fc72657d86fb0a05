// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Shows error messages in a message box (right-to-left aware).
	/// </summary>
	public static class MessageService
	{
		/// <summary>Shows the exception's message.</summary>
		public static void ShowError(Exception ex)
		{
			ShowError(ex, null);
		}

		/// <summary>Shows <paramref name="message"/> followed by the exception's message.</summary>
		public static void ShowError(Exception ex, string message)
		{
			string text = StringParser.Parse(message);
			if (ex != null)
			{
				text = string.IsNullOrEmpty(text) ? ex.Message : text + Environment.NewLine + ex.Message;
			}
			System.Diagnostics.Trace.WriteLine("MessageService.ShowError: " + text + Environment.NewLine + ex);
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
				? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
				: 0;
			MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
		}
	}
}
