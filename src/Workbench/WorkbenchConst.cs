/*
 * Holds the string keys under which the workbench stores window state, bounds and splitter
 * positions, the last shown view, quick views with their folders, columns and sorting, plus the
 * add-in name for manager views. Each value is the literal key, so changing one means a setting
 * stored under the old string no longer matches.
 */
namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// WorkbenchConst class contains all constants used in the workbench application
	/// </summary>
	public class WorkbenchConst
	{
		//---------------- used for User Settings -----------------
		// workbench state
		public const string WORKBENCH_WINDOWSTATE = "WBWndState";
		public const string WORKBENCH_BOUNDS = "WBWndBounds";
		public const string WORKBENCH_SPLITTERDIST = "WBWndSplitterDist";
		public const string WORKBENCH_LP_SPLITTERDIST = "WBWndLPnlSplitterDist";
		public const string LASTVIEW_TYPE = "LastViewType";
		public const string LASTVIEW_ID = "LastViewId";

		// constants used for quick views
		public const string ID = "Id";
		public const string NAME = "Name";
		public const string TYPE = "Type";
		public const string STYLE = "Style";
		public const string DATA = "Data";
		public const string EXPANDED = "Expanded";
		public const string PARENT_FOLDER = "ParentFolder";

		public const string QUICKVIEWS = "QuickViews";
		public const string QUICKVIEW_FOLDER = "QVF";
		public const string QUICKVIEW = "QV";
		/// <summary>
		/// The two counts are kept as keys of their own beside the folder and view entries they
		/// count.
		/// </summary>
		public const string QUICKVIEW_FOLDER_COUNT = "QVFCount";
		public const string QUICKVIEW_COUNT = "QVCount";

		public const string COLUMNS = "Columns";
		public const string COLUMN_WIDTH = "ColumnWidth";
		public const string SORTCOLUMN = "SortColumn";
		public const string DEVICES = "Devices";
		public const string CRITERIA = "Criteria";

		public const string ASCENDING = "Ascending";

		// constants used for AddIn
		public const string MANAGERVIEW = "ManagerView";
	}
}
