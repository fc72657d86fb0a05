using System;
using System.Collections.Generic;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// Tells the IWSLoadUnload add-ins when a workspace has been loaded and when it unloads.
	/// </summary>
	internal sealed class WSLoadUnload
	{
		#region Constants

		/// <summary>
		/// Path of the IWSLoadUnload add-ins.
		/// </summary>
		internal const string PATH_WS_LOAD_UNLOAD = "/Fenvevo/Workspace/LoadUnload";

		#endregion

		#region Private Fields

		private static WSLoadUnload instance = new WSLoadUnload();
		private ILog logger = LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// The add-ins told of the load; the same objects are told of the unload.
		/// </summary>
		private List<IWSLoadUnload> listLoaded = null;

		#endregion

		#region Constructors

		private WSLoadUnload()
		{
		}

		#endregion

		#region Public Properties

		public static WSLoadUnload Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Points the database controller at the loaded workspace's database, then calls OnLoaded
		/// of every add-in.
		/// </summary>
		public void WSLoaded()
		{
			if (Configuration.WorkspaceProperty != null)
			{
				string sDBFullPath = Configuration.WorkspaceProperty.Get("DBFullPath");
				if (!String.IsNullOrEmpty(sDBFullPath))
				{
					DbControllerFactory.GetDbController().SetDbSource(sDBFullPath);
				}
			}
			listLoaded = AddInTree.BuildItems<IWSLoadUnload>(PATH_WS_LOAD_UNLOAD, null, false);
			foreach (IWSLoadUnload loadUnload in listLoaded)
			{
				try
				{
					loadUnload.OnLoaded();
				}
				catch (Exception e)
				{
					logger.Error("WSLoadUnload.WSLoaded() " + loadUnload.GetType().FullName, e);
				}
			}
		}

		/// <summary>
		/// Calls OnUnload of the add-ins that were told of the load.
		/// </summary>
		public void WSUnload()
		{
			if (listLoaded == null)
			{
				return;
			}
			foreach (IWSLoadUnload loadUnload in listLoaded)
			{
				try
				{
					loadUnload.OnUnload();
				}
				catch (Exception e)
				{
					logger.Error("WSLoadUnload.WSUnload() " + loadUnload.GetType().FullName, e);
				}
			}
			listLoaded = null;
		}

		#endregion
	}
}
