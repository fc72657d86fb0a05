/*
 * Builds the recent-workspaces submenu from the WORKSPACE_HISTORY properties; each item opens its
 * stored path through WorkspaceManager.OpenWorkspace.
 */
using System;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using System.Windows.Forms;

namespace Fenvevo.Core.Workspace
{
    public sealed class RecentWorkspacesMenuBuilder : ISubmenuBuilder
    {

        public ToolStripItem[] BuildSubmenu(Codon codon, object owner)
        {
            Properties wsHistory = PropertyService.Get<Properties>("WORKSPACE_HISTORY", new Properties());

            if (wsHistory.Count > 0)
            {
                // Lists Count - 1 entries keyed from Workspace1 upward. With 3 history entries it
                // builds "1 <path>" and "2 <path>" from Workspace1 and Workspace2; with exactly
                // one entry the submenu is empty.
                MenuCommand[] menus = new MenuCommand[wsHistory.Count - 1];
                for (int iCount = 0; iCount < wsHistory.Count - 1; iCount++)
                {
                    string entryKey = "Workspace" + (iCount + 1).ToString();
                    menus[iCount] = new MenuCommand((iCount + 1).ToString() + " " + wsHistory[entryKey], new EventHandler(LoadRecentWorkspace));
                    // The tag holds the path that LoadRecentWorkspace reads back.
                    menus[iCount].Tag = wsHistory[entryKey];
                }
                return menus;
            }
            else
            {
                // An empty history gives a single disabled placeholder item.
                MenuCommand cmdEmpty = new MenuCommand("${res:menu_empty}");
                cmdEmpty.Enabled = false;
                return new ToolStripItem[1] { cmdEmpty };
            }
        }

        private void LoadRecentWorkspace(object sender, EventArgs e)
        {
            string sWSPath = ((MenuCommand)sender).Tag.ToString();
            WorkspaceManager.Instance.OpenWorkspace(sWSPath);
        }
    }
}
