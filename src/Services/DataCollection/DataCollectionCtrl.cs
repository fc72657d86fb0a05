using ICSharpCode.Core;

namespace Fenvevo.Core.Services.DataCollection
{
    /// <summary>
    /// Holds the user's choice about the usage data collection, kept in the global properties.
    /// </summary>
    public sealed class DataCollectionCtrl
    {
        #region Constants

        private const string FLAG_PROPERTY = "DataCollectionFlag";
        private const string INACTIVE_PROPERTY = "DataCollectionInActive";

        #endregion

        #region Private Fields

        private static DataCollectionCtrl instance = new DataCollectionCtrl();

        #endregion

        #region Public Properties

        /// <summary>
        /// The single instance.
        /// </summary>
        public static DataCollectionCtrl Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True when the user agreed to the collection; false until a choice is saved.
        /// </summary>
        public bool DataCollectionFlag
        {
            get { return PropertyService.Get(FLAG_PROPERTY, false); }
            set
            {
                PropertyService.Set(FLAG_PROPERTY, value);
                PropertyService.Save();
            }
        }

        /// <summary>
        /// True when the collection is switched off for this installation, so that no user is
        /// offered the choice.
        /// </summary>
        public bool DataCollectionInActive
        {
            get { return PropertyService.Get(INACTIVE_PROPERTY, false); }
        }

        #endregion
    }
}
