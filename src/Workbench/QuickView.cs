/*
 * QuickView keeps its identity and display state as string entries in a Properties bag under the
 * keys "Id", "Name", "ParentFolder", "Type", "ManagerView" and "Expanded", and the typed
 * properties read and write those entries. The manager view object is held in a separate field,
 * and its ViewId is mirrored into the bag whenever the constructors or the ManagerView setter take
 * it. Most getters catch any exception, log it at debug level and return a default: an empty
 * string, QV_TYPE_UNKNOWN, false or null. The Changed flag lives outside the bag, and none of the
 * setters here touch it.
 */
using System;

using Fenvevo.Core.Services.Configuration;

using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// QuickView Collection Class
	/// </summary>
	public class QuickView
	{
		public const int		QV_TYPE_UNKNOWN		= -1;
		/// <summary>
		/// None shares the value -1 with unknown, so a view whose "Type" entry is absent or
		/// unreadable reads back as none.
		/// </summary>
		public const int		QV_TYPE_NONE		= QV_TYPE_UNKNOWN;
		public const int		QV_TYPE_FOLDER		= 0;
		public const int		QV_TYPE_DYNAMIC		= 1;
		public const int		QV_TYPE_MANUAL		= 2;
		public const string		QV_NAME_INVALID_CHAR = @"@.,!/\<>";

		private IManagerView	pManagerView;
		private Properties		proData;
		private bool			bChanged;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public QuickView()
		{
			// Only "Type" and "Expanded" are seeded, so a new view starts as dynamic and
			// collapsed, with no id, name, folder or manager entries.
			proData = new Properties();
			proData["Type"]		= QV_TYPE_DYNAMIC.ToString();
			proData["Expanded"]	= bool.FalseString;
		}

		/// <summary>
		/// Constructor via parameters
		/// </summary>
		/// <param name="sQuickViewId"></param>
		/// <param name="sName"></param>
		/// <param name="sFolderId"></param>
		/// <param name="nType"></param>
		/// <param name="pManagerView"></param>
		public QuickView(string sQuickViewId, string sName, string sFolderId, int nType, IManagerView pManagerView)
		{
			proData = new Properties();
			proData["Id"]				= sQuickViewId;
			proData["Name"]				= sName;
			proData["ParentFolder"]		= sFolderId;
			proData["Type"]				= nType.ToString();
			// A null manager view is stored as an empty string, so the entry is always written.
			proData["ManagerView"]		= (pManagerView == null) ? string.Empty : pManagerView.ViewId;
			proData["Expanded"]			= bool.FalseString;

			this.pManagerView			= pManagerView;
		}

		/// <summary>
		/// Constructor via properties
		/// </summary>
		/// <param name="proData"></param>
		/// <param name="pManagerView"></param>
		public QuickView(Properties proData, IManagerView pManagerView)
		{
			// The bag comes from Configuration.CopyProperties rather than the argument itself, and
			// the "ManagerView" entry is not rewritten from pManagerView here.
			this.proData = Configuration.CopyProperties(proData);
			this.pManagerView = pManagerView;
		}

		/// <summary>
		/// Property for ViewID
		/// </summary>
		public string ViewID
		{
			get
			{
				try
				{				
					return this.proData["Id"];
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.ViewID.get", exp );
					}
				}

				return string.Empty;
			}
			set
			{
				this.proData["Id"] = value;
			}
		}

		/// <summary>
		/// Property for ViewName
		/// </summary>
		public string ViewName
		{
			get
			{
				try
				{
					return this.proData["Name"];
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.ViewName.get", exp );
					}
				}

				return string.Empty;
			}
			set
			{
				this.proData["Name"] = value;
			}
		}

		/// <summary>
		/// Property for ViewType
		/// </summary>
		public int ViewType
		{
			get
			{
				try
				{
					if( this.proData != null && this.proData.Contains("Type") )
					{
						// Convert.ToInt32 parses the stored string, so "2" yields QV_TYPE_MANUAL;
						// text that is not a number throws FormatException, which the catch below
						// turns into QV_TYPE_UNKNOWN.
						return Convert.ToInt32( this.proData["Type"] );
					}

					return QV_TYPE_UNKNOWN;
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.ViewType.get", exp );
					}
				}

				return QV_TYPE_UNKNOWN;
			}
			set
			{
				this.proData["Type"] = value.ToString();
			}
		}

		/// <summary>
		/// Property for ManagerView
		/// </summary>
		public IManagerView ManagerView
		{
			get
			{
				try
				{	
					return this.pManagerView;
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.ManagerView.get", exp );
					}
				}

				return null;
			}
			set
			{
				this.pManagerView = value;
				// Reads the field assigned on the line above, so the stored id always matches the
				// view object now held.
				this.proData["ManagerView"] = (pManagerView == null) ? string.Empty : pManagerView.ViewId;
			}
		}

		/// <summary>
		/// Property for FolderId
		/// </summary>
		public string FolderId
		{
			get
			{
				try
				{	
					return this.proData["ParentFolder"];
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.FolderId.get", exp );
					}
				}

				return string.Empty;
			}
			set
			{
				this.proData["ParentFolder"] = value;
			}
		}

		/// <summary>
		/// Property for Expand (Context Task)
		/// </summary>
		public bool Expanded
		{
			get
			{
				try
				{
					// A missing or non-boolean entry makes bool.Parse throw, and the catch reports
					// the view as collapsed.
					return bool.Parse( this.proData["Expanded"] );
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.Expanded.get", exp );
					}
				}

				return false;
			}
			set
			{
				this.proData["Expanded"] = value ? bool.TrueString : bool.FalseString;
			}
		}

		/// <summary>
		/// Property for Changed
		/// </summary>
		public bool Changed
		{
            get { return bChanged; }
            set { bChanged = value; }
        }

		/// <summary>
		/// Property for Properties
		/// </summary>
		public Properties Properties
		{
			get
			{
				return this.proData;
			}
			set
			{
				try
				{
					// The six core entries are read before the bag is replaced, so the incoming
					// bag can bring other settings but cannot change the view's id, name, folder,
					// type, manager or expanded state.
					string saveId	 = this.proData["Id"];
					string saveName	 = this.proData["Name"];
					string saveFolder= this.proData["ParentFolder"];
					string saveType	 = this.proData["Type"];
					string saveMrgr	 = this.proData["ManagerView"];
					string saveExpd	 = this.proData["Expanded"];
                    // A null value gives an empty bag, which the lines below refill with the saved
                    // core entries.
                    if (value == null)
                        this.proData	 = new Properties();
                    else
	                    this.proData = Configuration.CopyProperties( value );

					this.proData["Id"] = saveId;
					this.proData["Name"] = saveName;
					this.proData["ParentFolder"] = saveFolder;
					this.proData["Type"] = saveType;
					this.proData["ManagerView"] = saveMrgr;
					this.proData["Expanded"] = saveExpd;
				}
				catch(Exception exp)
				{
					if(WorkbenchForm.logger.IsDebugEnabled)
					{
						WorkbenchForm.logger.Debug( "QuickView.Properties.set", exp );
					}
				}
			}
		}

		/// <summary>
		/// To String Overload
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Delegates to the bag's own ToString, so the text shows the stored entries rather
			// than a formatted view name.
			return this.proData.ToString();
		}
	}
}
