namespace Fenvevo.Core.Extension
{
	/// <summary>
	/// Lets the start code show a status text on the splash screen.
	/// </summary>
	public interface ISplashUpdator
	{
		/// <summary>
		/// Shows the new status text.
		/// </summary>
		/// <param name="newStatus">The status to be shown</param>
		void UpdateStatus(string newStatus);
	}
}
