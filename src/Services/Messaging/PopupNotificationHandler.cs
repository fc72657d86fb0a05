using System.Windows.Forms;

namespace Fenvevo.Core.Services.Messaging
{
	/// <summary>
	/// Holds the main window that pop-up notifications are shown over; WorkbenchForm sets it when
	/// it is built.
	/// </summary>
	public static class PopupNotificationHandler
	{
		/// <summary>
		/// The main window, or null before the workbench exists.
		/// </summary>
		public static Form mainForm;
	}
}
