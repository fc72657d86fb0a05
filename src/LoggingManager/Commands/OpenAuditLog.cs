/*
 * Menu command that opens the audit log viewer as a modal dialog and disposes it once closed.
 */
using ICSharpCode.Core;
using Fenvevo.Core.LoggingManager.Gui;

namespace Fenvevo.Core.LoggingManager.Commands
{
	public sealed class OpenAuditLog : AbstractMenuCommand
	{
		#region -- Auxiliary Methods --

		public override void Run()
		{
			using (LogVewer logVewer = new LogVewer())
			{
				logVewer.ShowDialog();
			}
		}

		#endregion
	}
}
