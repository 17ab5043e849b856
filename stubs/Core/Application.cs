// Stand-in for UnityEngine.Application and UnityEngine.SystemInfo: app identity, data path, language,
// URL opening (logged) and the log events Debug raises.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string dataPath;
        private static string companyName = "DefaultCompany";

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static string productName { get; private set; } = "Valsara";
        public static string identifier { get; private set; } = "com.DefaultCompany.Valsara";
        public static string version { get; private set; } = "1.0";

        /// <summary>English unless the host sets another.</summary>
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        /// <summary>
        /// This stub starts it at 0, whereas Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>Folder for saves; default ~/.config/unity3d/&lt;company&gt;/&lt;product&gt;. Created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = dataPath ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d",
                    companyName, productName);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Logs "OpenURL: url" (nothing is opened here).</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void SetDataPath(string dir) => dataPath = dir == null ? null : Path.GetFullPath(dir);

        internal static void Set(string company, string product, string id, string ver)
        {
            companyName = company;
            productName = product;
            identifier = id;
            version = ver;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This stub returns a fixed text, whereas Unity reports the device's actual model.
        /// </summary>
        public static string deviceModel => "Stand-in device";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }
}
