using System.Collections.Generic;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// View model for Linux/Laser related services
    /// </summary>
    public abstract class ViewModelService : ViewModelBaseDispatcher
    {
        /// <summary>
        /// Gets whether this is a laser
        /// </summary>
        public abstract uint IsLaser
        {
            get;
        }

        #region Private Fields

        /// <summary>
        /// Clear Old Pairs
        /// </summary>
        private bool clearOldPairs;

        /// <summary>
        /// Standard pairs to keep track of
        /// </summary>
        private Dictionary<string, string> standardPairs;
        #endregion

        #region Constructor (Abstract)

        /// <summary>
        /// Construct new service with keys
        /// </summary>
        /// <param name="defaults">Default Dictionary</param>
        /// <param name="keyList">List of keys to update</param>
        public ViewModelService(Dictionary<string, string> defaults, Dictionary<string, string> keyList)
        {
            standardPairs = new Dictionary<string, string>();
            InsertDictionary(defaults, keyList);
        }
        #endregion

        #region Key Value Sending

        /// <summary>
        /// Send Key/Value Pairs
        /// </summary>
        public void SendKeyValuePairs()
        {
            if (clearOldPairs)
            {
                ViewModelMain.ClearKeyValuePairs(IsLaser);
            }
            clearOldPairs = true;
            foreach (KeyValuePair<string, string> pair in standardPairs)
            {
                ViewModelMain.AddKeyValuePair(IsLaser, pair.Key, pair.Value);
            }
        }
        #endregion

        #region Standard Dictionary Support

        /// <summary>
        /// Insert a dictionary
        /// </summary>
        /// <param name="defaults">Default dictionary at start</param>
        /// <param name="keys">Keys to insert</param>
        public void InsertDictionary(Dictionary<string, string> defaults, Dictionary<string, string> keys)
        {
            foreach (KeyValuePair<string, string> item in defaults)
            {
                InsertPair(item);
            }
            foreach (KeyValuePair<string, string> item in keys)
            {
                InsertPair(item);
            }
        }

        /// <summary>
        /// Insert a KVP
        /// </summary>
        /// <param name="pair">Pair to insert</param>
        protected void InsertPair(KeyValuePair<string, string> pair)
        {
            this.standardPairs[pair.Key] = pair.Value;
        }
        /// <summary>
        /// Standard Pairs
        /// </summary>
        public Dictionary<string, string> StandardPairs
        {
            get
            {
                return this.standardPairs;
            }
            set
            {
                if (value != this.standardPairs)
                {
                    this.standardPairs = value;
                    OnPropertyChanged(nameof(StandardPairs));
                }
            }
        }
        #endregion
    }
}
