using System.IO;
using System.Collections;
using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Reads a file of the streaming assets.
    /// </summary>
    public static class StreamingAsset
    {
        /// <summary>
        /// Reads the file and hands its text on; a missing file is logged and nothing is handed on.
        /// </summary>
        /// <param name="file">Path of the file under the streaming assets.</param>
        /// <param name="onRead">Takes the file's text.</param>
        public static IEnumerator Read(string file, System.Action<string> onRead)
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, file);
            // Platforms whose streaming assets live at a URL, e.g. inside an Android package, can't be read with File.
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;
                onRead(www.text);
                www.Dispose();
            }

            else if (File.Exists(filePath))
            {
                onRead(File.ReadAllText(filePath));
            }

            else
            {
                Debug.LogError("Cannot find file [" + filePath + "]");
            }
        }
    }
}
