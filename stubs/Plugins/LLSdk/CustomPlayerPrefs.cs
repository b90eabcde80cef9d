// Stand-in for the LL SDK's CustomPlayerPrefs: the SDK's saved values, kept in Unity's PlayerPrefs.
using UnityEngine;

namespace Hive.PellaVik
{
    public static class CustomPlayerPrefs
    {
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
