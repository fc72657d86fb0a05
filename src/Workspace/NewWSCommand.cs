/*
 * Menu command that creates a new workspace by calling WorkspaceManager.NewWorkspace with both
 * arguments null.
 */
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Core.Workspace
{
	public sealed class NewWSCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			WorkspaceManager.Instance.NewWorkspace(null, null);
		}
	}
}
