/*
 * Opens the data collection dialog modally from a menu command and disposes it once it closes.
 */
using Fenvevo.Core.Workbench.Gui;

namespace Fenvevo.Core.Workbench
{
    public sealed class DataCollectionCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            using (DataCollectionDialog form = new DataCollectionDialog())
            {
                form.ShowDialog();
            }
        }
    }
}
