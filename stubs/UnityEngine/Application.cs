// Stand-in for UnityEngine.Application: play state, data folder, version, OpenURL (logged) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Always 1.0 here; Unity gives the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        // UNITY_PERSISTENT_DATA_PATH (default ./persistent), made absolute and created on each read.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = "./persistent";
                p = Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                string m = Environment.GetEnvironmentVariable("UNITY_DEVICE_MODEL");
                return string.IsNullOrEmpty(m) ? "PC" : m;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity's current screen size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
