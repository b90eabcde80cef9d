/*
 * Key-value provider backed by Unity PlayerPrefs that stores every value as a string; writes reach
 * disk when Save calls PlayerPrefs.Save.
 */
using UnityEngine;

namespace Hive.IO.DataProviders
{
    /// <summary>
    /// Implements IKeyValueDataProvider interface with PlayerPrefs functions.
    /// </summary>
    public class PlayerPrefsDataProvider : IKeyValueDataProvider
    {
        public PlayerPrefsDataProvider()
        {
        }

        public bool ContainsKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public bool Remove(string key)
        {
            // Checking HasKey first lets Remove report whether the key existed.
            var res = PlayerPrefs.HasKey(key);
            if (res)
            {
                PlayerPrefs.DeleteKey(key);
            }

            return res;
        }

        public bool TryGetValue(string key, out string value)
        {
            var res = PlayerPrefs.HasKey(key);
            // When the key is absent, the out value is null and the method returns false.
            value = res ? PlayerPrefs.GetString(key) : null;

            return res;
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        public string this[string key]
        {
            get
            {
                // Unlike TryGetValue, this does no HasKey check, so an absent key yields
                // PlayerPrefs' default string rather than null.
                return PlayerPrefs.GetString(key);
            }
            set
            {
                PlayerPrefs.SetString(key, value);
            }
        }
    }
}
