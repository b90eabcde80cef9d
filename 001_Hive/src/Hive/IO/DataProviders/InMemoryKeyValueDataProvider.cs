/*
 * Key-value provider that is itself a Dictionary, so its data lasts only as long as this object;
 * the explicit interface members just forward to the dictionary.
 */
using System.Collections.Generic;

namespace Hive.IO.DataProviders
{
    /// <summary>
    /// Implements IKeyValueDataProvider interface for storaging key-value data into local memory dictionary.
    /// </summary>
    public class InMemoryKeyValueDataProvider : Dictionary<string, string>, IKeyValueDataProvider
    {
        public InMemoryKeyValueDataProvider()
        {
        }

        /// <summary>
        /// There is nothing to persist, so saving does nothing.
        /// </summary>
        public void Save()
        {
        }

        #region Overrides
        bool IKeyValueDataProvider.ContainsKey(string key)
        {
            return base.ContainsKey(key);
        }

        bool IKeyValueDataProvider.Remove(string key)
        {
            return base.Remove(key);
        }

        bool IKeyValueDataProvider.TryGetValue(string key, out string value)
        {
            return base.TryGetValue(key, out value);
        }

        string IKeyValueDataProvider.this[string key]
        {
            get
            {
                // A missing key throws KeyNotFoundException from the dictionary indexer instead of
                // returning a default.
                return base[key];
            }
            set
            {
                base[key] = value;
            }
        }
        #endregion
    }
}
