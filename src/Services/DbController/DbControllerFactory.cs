namespace Fenvevo.Core.Services.DbController
{
	/// <summary>
	/// Hands out the one database controller of the application.
	/// </summary>
	public static class DbControllerFactory
	{
		#region Private Fields

		private static IDbController dbController = null;
		private static object lockController = new object();

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the controller, made on the first call.
		/// </summary>
		public static IDbController GetDbController()
		{
			lock (lockController)
			{
				if (dbController == null)
				{
					dbController = new DbController();
				}
			}
			return dbController;
		}

		#endregion
	}
}
