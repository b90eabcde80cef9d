/*
 * Runs plugins one at a time: each plugin's Run receives this context and calls RunNext to start
 * the next one, and after the last plugin, foundation stage 3 runs once.
 */
using System.Collections.Generic;

namespace Hive
{
    /// <summary>
    /// Gives functionality of all plugins launching. 
    /// </summary>
    internal class HostRunningContext : IHostRunningContext
    {
        private IList<IHivePlugin> _plugins;
        /// <summary>
        /// Starts at -1 because RunNext pre-increments, so the first call runs index 0.
        /// </summary>
        private int _currentIndex = -1;
        private bool _completed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="plugins">All plugins. order defines run order.</param>
        public HostRunningContext(IList<IHivePlugin> plugins) {
            _plugins = plugins;
        }

        #region IHostRunningContext impl

        public void RunNext() {
            if (_completed)
                return;
            
            // Example with two plugins: the first and second calls run indexes 0 and 1, and the
            // third call marks completion and runs stage 3. Later calls return at once, and a null
            // list goes straight to stage 3.
            if (_plugins != null && (++_currentIndex) < _plugins.Count) {
                _plugins[_currentIndex].Run(this);
            } else {
                _completed = true;
                HiveFoundation.Instance.RunStage3();
            }
        }

        #endregion
    }
}
