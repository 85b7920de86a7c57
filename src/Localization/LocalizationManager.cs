using System.Collections.Generic;
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    /// <summary>
    /// The localized strings of the system language, Chinese or else English.
    /// </summary>
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        /// <summary>
        /// Path of the English strings under the streaming assets.
        /// </summary>
        public string englishFile = "Localization/en.json";

        /// <summary>
        /// Path of the Chinese strings under the streaming assets.
        /// </summary>
        public string chineseFile = "Localization/zh.json";

        /// <summary>
        /// Indicates the strings are Chinese.
        /// </summary>
        public bool isChinese { get; private set; }

        private Dictionary<string, string> localizedText;

        private void Start()
        {
            isChinese = Application.systemLanguage == SystemLanguage.Chinese;
            StartCoroutine(StreamingAsset.Read(isChinese ? chineseFile : englishFile, Load));
        }

        private void Load(string fileData)
        {
            var text = new Dictionary<string, string>();
            foreach (LocalizationItem item in JsonUtility.FromJson<LocalizationData>(fileData).items)
            {
                text[item.key] = item.value;
            }
            localizedText = text;
        }

        /// <summary>
        /// Indicates the strings are loaded.
        /// </summary>
        public bool IsReady()
        {
            return localizedText != null;
        }

        /// <summary>
        /// The string of the key; the key itself when it has none.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string value;
            if (localizedText != null && localizedText.TryGetValue(key, out value))
            {
                return value;
            }

            return key;
        }
    }

    /// <summary>
    /// A localization file.
    /// </summary>
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
