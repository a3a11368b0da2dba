// Stand-in for Unity's Application: the persistent data folder (UNITY_PERSISTENT_DATA_PATH), URLs and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Logs and sets a flag; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandIn.QuitRequested = true;
        }
    }
}
