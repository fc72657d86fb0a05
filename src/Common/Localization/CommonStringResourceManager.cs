using System.Resources;

namespace Fenvevo.Core.Common.Localization
{
	/// <summary>
	/// Strings shared by several modules (help file paths, name checks and the display names of the
	/// installed features, keyed by the lower-cased feature name).
	/// </summary>
	public static class CommonStringResourceManager
	{
		#region Private Fields

		private static ResourceManager stringResourceManager = null;

		#endregion

		#region Public Properties

		/// <summary>
		/// The manager of CommonStringResource.resx, made on the first call.
		/// </summary>
		public static ResourceManager StringResourceManager
		{
			get
			{
				if (stringResourceManager == null)
				{
					stringResourceManager = new ResourceManager("Fenvevo.Core.Common.Localization.CommonStringResource",
																 typeof(CommonStringResourceManager).Assembly);
				}
				return stringResourceManager;
			}
		}

		#endregion
	}
}
