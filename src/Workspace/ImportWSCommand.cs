/*
 * Menu command that starts a workspace import through WorkspaceManager.Instance.ImportWorkspace.
 */
using System.Windows.Forms;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Core.Workspace
{
	public sealed class ImportWSCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            WorkspaceManager.Instance.ImportWorkspace();
		}
	}
}
