using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.DiffuseX
{
    /// <summary>
    /// Cross-promotion of the apps in the DiffuseX file: more games, like us, about us.
    /// </summary>
    public class DiffuseManager : Singleton<DiffuseManager>
    {
        /// <summary>
        /// Path of the app list under the streaming assets.
        /// </summary>
        public string configFile;

        /// <summary>
        /// Address of the like-us page.
        /// </summary>
        public string likeUsUrl;

        public GameObject moreGamePanel;
        public Text moreGameText;
        public GameObject aboutUsPanel;

        private DiffuseData diffuseData;
        private int diffuseCounter;
        private int nextApp;

        private void Start()
        {
            StartCoroutine(StreamingAsset.Read(configFile, fileData => diffuseData = JsonUtility.FromJson<DiffuseData>(fileData)));
        }

        /// <summary>
        /// Show the more-games panel with the apps' names.
        /// </summary>
        public void ShowMoreGame()
        {
            if (diffuseData != null)
            {
                moreGameText.text = string.Join("\n", diffuseData.apps.Select(app => app.name));
            }
            moreGamePanel.SetActive(true);
        }

        /// <summary>
        /// Open the like-us page.
        /// </summary>
        /// <param name="flag">Every caller passes false; nothing reads it.</param>
        public void ShowLikeUs(bool flag)
        {
            Application.OpenURL(likeUsUrl);
        }

        public void ShowAboutUs()
        {
            aboutUsPanel.SetActive(true);
        }

        /// <summary>
        /// Count the calls and open the next app's market page on every n-th one.
        /// </summary>
        public void Diffuse(int n)
        {
            diffuseCounter++;
            if (diffuseCounter % n == 0 && diffuseData != null && diffuseData.apps.Length > 0)
            {
                Application.OpenURL(diffuseData.apps[nextApp % diffuseData.apps.Length].market_url);
                nextApp++;
            }
        }
    }
}
