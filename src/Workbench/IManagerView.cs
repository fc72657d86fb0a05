using System;

using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.Core;
using System.Drawing;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// this interface defines the methods of a manager view.
	/// </summary>
	public interface IManagerView
	{
		#region Properties

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the tree node.
		/// </summary>
		TreeNode TreeNodeData { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets or sets the Id of the list view.
		/// </summary>
		string ViewId { get; set; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets or sets the name of the list view.
		/// </summary>
		string ViewName { get; set; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets or sets the Type of the list view.
		/// </summary>
		int ViewType { get; set; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets or sets the search criteria.
		/// </summary>
		string Data { get; set; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets or sets the ListView of the manager.
		/// </summary>
		Control ContentView { get; set; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the list of items that are selected in the listview.
		/// </summary>
		List<string> SelectedItemIds { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the selected device row.
		/// </summary>
		DataRow SelectedDeviceRow { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the count of the selected items in the listview.
		/// </summary>
		int SelectedItemCount { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the display search criteria.
		/// </summary>
		string DisplaySearchCriteria { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the search criteria.
		/// </summary>
		string SearchCriteria { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the filter criteria.
		/// </summary>
		string DisplayItemsCriteria { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the quick search criteria.
		/// </summary>
		string QuickSearchCriteria { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the quick search text.
		/// </summary>
		string QuickSearchText { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the total count of items in the view.
		/// </summary>
		Int32 DisplayItemTotalCount { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the manual view image.
		/// </summary>
		Image ManualViewImage { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the dynamic view image.
		/// </summary>
		Image DynamicViewImage { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the default view image.
		/// </summary>
		Image DefaultViewImage { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets a value indicating whether [IsRefreshAllEnabled].
		/// </summary>
		bool IsRefreshAllEnabled { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets a value indicating whether [IsRefreshEnabled].
		/// </summary>
		bool IsRefreshEnabled { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets a value indicating whether [IsRemoveFromViewEnabled].
		/// </summary>
		bool IsRemoveFromViewEnabled { get; }

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets a value indicating whether [enable paste] operation.
		/// </summary>
		bool EnablePaste { get; }
		#endregion

		#region Methods

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Selects all the items in the listview.
		/// </summary>
		void SelectAll();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Focus on the quick search textbox for the manager.
		/// </summary>
		void FocusQuickSearch();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Fires the select event for the manager.
		/// </summary>
		void Select(Properties quickViewProperties);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Adds the quick view.
		/// </summary>
		/// <param name="nQVType">Type of the QV.</param>
		Properties AddQuickView(int nQVType);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Deletes the quick view.
		/// </summary>
		/// <param name="quickViewProperties">The quick view properties.</param>
		bool DeleteQuickView(Properties quickViewProperties);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Updates the quick view.
		/// </summary>
		/// <param name="nQVType">Type of the QV.</param>
		Properties UpdateQuickView(int nQVType);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Searches the specified search criteria.
		/// </summary>
		/// <param name="sSearchCriteria">The search criteria.</param>
		void Search(string sSearchCriteria);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Occurs when the selection is changed in the manager view.
		/// </summary>
		void UpdateToolbar();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Cuts the selected items from the list view.
		/// </summary>
		void Cut();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Pastes the cutted selected items in the list view.
		/// </summary>
		void Paste();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Copies the selected items from the list view.
		/// </summary>
		void Copy();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Adds the selected items to the specified quickview.
		/// </summary>
		/// <param name="qv">The qv.</param>
		void AddItemsToQV(QuickView qv);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Determines whether [is support drop] to the specified target view id.
		/// </summary>
		/// <param name="targetViewId">The target view id.</param>
		/// <returns>
		/// 	<c>true</c> if [is support drop] [the specified target view id]; otherwise, <c>false</c>.
		/// </returns>
		bool SupportDrop(string targetViewId);

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Called when [refresh all command].
		/// </summary>
		void RefreshAllCommand();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Called when [refresh command].
		/// </summary>
		void RefreshCommand();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Called when [remove from view command].
		/// </summary>
		void RemoveFromViewCommand();
		#endregion
	}
}
