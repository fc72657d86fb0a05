namespace Fenvevo.Core.LoggingManager.Gui
{
}
