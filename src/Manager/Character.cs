using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
     /// <summary>
     /// An object entity for one character.
     /// </summary>
    [System.Serializable]
    public class Character
    {
        /// <summary>
        /// Character's name.
        /// </summary>
        public string characterName;

        public string characterPrefKey;

        /// <summary>
        /// Indicates character is active or not.
        /// </summary>
        /// <returns>True if chaaracter is active; False otherwise.</returns>
        public bool IsActive()
        {
            // The preference key is the character key followed by "_ACTIVE"; missing preferences
            // read as inactive.
            string key = string.Format("{0:G}_ACTIVE", characterPrefKey);
            if (PlayerPrefsManager.instance != null)
            {
                return PlayerPrefsManager.instance.GetInt(key, 0) != 0;
            }

            return false;
        }

        public void SetActive(bool active)
        {
            string key = string.Format("{0:G}_ACTIVE", characterPrefKey);
            if (PlayerPrefsManager.instance != null)
            {
                // Stored as 1 or 0 because preferences have no bool type.
                PlayerPrefsManager.instance.SetInt(key, active? 1 : 0);
            }
        }
    }
}
