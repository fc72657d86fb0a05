/*
 * Menu command that runs WorkspaceManager.Instance.ExportWorkspace when chosen.
 */
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
	public sealed class ExportWSCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            WorkspaceManager.Instance.ExportWorkspace();
		}
	}
}
