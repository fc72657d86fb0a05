namespace Fenvevo.Core.Workspace
{
    public interface IWSLoadUnload
    {
        #region Methods

        /// <summary>
        /// Will be called by load workspace.
        /// </summary>
        void OnLoaded();

        /// <summary>
        /// Counterpart of OnLoaded, called when the workspace unloads.
        /// </summary>
        void OnUnload();

        #endregion
    }
}
