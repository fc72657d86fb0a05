/*
 * Menu command that calls WorkspaceManager.OpenWorkspace with a null path.
 */
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
	public sealed class OpenWSCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			WorkspaceManager.Instance.OpenWorkspace(null);
		}
	}
}
