using Fenvevo.Core.Extension;

namespace Fenvevo.Core.Services.Splash
{
	/// <summary>
	/// ISplashUpdator implementation, provides a way to update the Splash screen
	/// text in runtime.
	/// </summary>
	public class SplashUpdator : ISplashUpdator
	{
		/// <summary>
		/// Sets the new status which should be shown on the splash screen
		/// </summary>
		/// <param name="newStatus">The status to be shown</param>
		public void UpdateStatus(string newStatus) 
		{
			// Only stores the text, so the call has an effect only while a splash is running.
			Splash.SetStatus(newStatus);
		}
	}
}
