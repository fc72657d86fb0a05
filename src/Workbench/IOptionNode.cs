using System.Windows.Forms;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// This interface defines methods to be implemented by an option node.
	/// </summary>
	public interface IOptionNode
	{
		#region Properties

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the help topic of the node.
		/// </summary>
		string HelpTopic { get; }

		#endregion

		#region Methods

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Gets the tree node of this node.
		/// </summary>
		TreeNode GetTreeNode();

		/// <summary>
		/// 
		/// 
		/// Summary:
		/// 	Saves the changes of this node.
		/// </summary>
		bool Save();
		#endregion
	}
}
