namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// View types beyond the quick view types of QuickView (folder 0, dynamic 1, manual 2). A tool
    /// view is sorted after every other view by QuickViewTreeNodeSorter.
    /// </summary>
    public static class MenuViewType
    {
        public const int TOOL = 3;
    }
}
