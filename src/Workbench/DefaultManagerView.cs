/*
 * Gives a manager view that supports nothing beyond its identity. It holds an id, a type, a data
 * string and a tree node whose text is the view name, while every command does nothing and every
 * query answers empty, zero, false or a blank image. Derived views override the members they
 * support. Because QuickSearchText stays empty and EnablePaste stays false here, the cut/copy and
 * paste condition evaluators disable those items for any view that does not override them.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Default implementation of a manager view; derived views override what they support.
	/// </summary>
	public class DefaultManagerView : IManagerView
	{
		/// <summary>
		/// Values for ViewType. A new view is a view (1) until ManagerViewDoozer converts a
		/// non-empty "type" attribute, so a codon with type="0" makes it a folder.
		/// </summary>
		public const int MV_TYPE_FOLDER = 0;
		public const int MV_TYPE_VIEW = 1;

		private string sId;
		/// <summary>
		/// Created in the constructor and never replaced, so TreeNodeData always returns the same
		/// node, and ViewName reads and writes its Text instead of a field of its own.
		/// </summary>
		private TreeNode treeNode;
		private string sData;
		/// <summary>
		/// Public and never assigned here, so SelectedDeviceRow gives null unless a derived view or
		/// other code sets it.
		/// </summary>
		public DataRow dr;
		private int nType = MV_TYPE_VIEW;

		/// <summary>
		/// The tree images of a view without art of its own: a blank 16 x 16 image, the size of
		/// the workbench image list (which takes no null image).
		/// </summary>
		private static readonly Image blankImage = new Bitmap(16, 16);

		public DefaultManagerView()
		{
			treeNode = new TreeNode();
		}

		public TreeNode TreeNodeData
		{
			get
			{
				return treeNode;
			}
		}

		public string ViewId
		{
			get
			{
				return sId;
			}
			set
			{
				sId = value;
			}
		}

		public string ViewName
		{
			get
			{
				return treeNode.Text;
			}
			set
			{
				treeNode.Text = value;
			}
		}

		public int ViewType
		{
			get
			{
				return nType;
			}
			set
			{
				nType = value;
			}
		}

		public string Data
		{
			get
			{
				return sData;
			}
			set
			{
				sData = value;
			}
		}

		public virtual Control ContentView
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public virtual List<string> SelectedItemIds
		{
			get
			{
				// A new empty list on each call, so a caller that changes it changes nothing in
				// the view.
				return new List<string>();
			}
		}

		public virtual int SelectedItemCount
		{
			get
			{
				return 0;
			}
		}

		public virtual DataRow SelectedDeviceRow
		{
			get
			{
				return dr;
			}
		}

		public virtual string DisplaySearchCriteria
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string SearchCriteria
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string DisplayItemsCriteria
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string QuickSearchCriteria
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string QuickSearchText
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual int DisplayItemTotalCount
		{
			get
			{
				return 0;
			}
		}

		public virtual void SelectAll()
		{
		}

		public virtual void Copy()
		{
		}

		public virtual void Cut()
		{
		}

		public virtual void Paste()
		{
		}

		public virtual bool EnablePaste
		{
			get
			{
				return false;
			}
		}

		public virtual void FocusQuickSearch()
		{
		}

		public virtual void Select(Properties quickViewProperties)
		{
		}

		public virtual Properties AddQuickView(int nQVType)
		{
			return null;
		}

		public virtual bool DeleteQuickView(Properties quickViewProperties)
		{
			// Reports success without deleting anything.
			return true;
		}

		public virtual Properties UpdateQuickView(int nQVType)
		{
			return null;
		}

		public virtual void Search(string sSearchCriteria)
		{
		}

		public virtual void UpdateToolbar()
		{
		}

		public virtual void AddItemsToQV(QuickView qv)
		{
		}

		public virtual bool SupportDrop(string targetViewId)
		{
			return false;
		}

		public virtual Image ManualViewImage
		{
			get
			{
				// The same bitmap is returned by all three image properties of every instance, so
				// disposing or drawing on it through one affects them all.
				return blankImage;
			}
		}

		public virtual Image DynamicViewImage
		{
			get
			{
				return blankImage;
			}
		}

		public virtual Image DefaultViewImage
		{
			get
			{
				return blankImage;
			}
		}

		public virtual bool IsRefreshAllEnabled
		{
			get
			{
				return false;
			}
		}

		public virtual void RefreshAllCommand()
		{
		}

		public virtual bool IsRefreshEnabled
		{
			get
			{
				return false;
			}
		}

		public virtual void RefreshCommand()
		{
		}

		public virtual bool IsRemoveFromViewEnabled
		{
			get
			{
				return false;
			}
		}

		public virtual void RemoveFromViewCommand()
		{
		}
	}
}
