/*
 * Wraps Unity's PlayerPrefs integer and string reads and writes behind the singleton instance,
 * which is set in Awake; each getter returns the given default when the key has no stored value.
 */
using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Access to the player preferences.
    /// </summary>
    public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
    {
        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
