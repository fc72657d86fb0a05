using System.Windows.Forms;

namespace Fenvevo.Core.Common.Gui
{
	/// <summary>
	/// The scrolling container that the options dialog stacks its <see cref="CollapsiblePanel"/>
	/// pages in, one below the other.
	/// </summary>
	public class PropertiesPanel : Panel
	{
		public PropertiesPanel()
		{
			this.AutoScroll = true;
		}
	}
}
