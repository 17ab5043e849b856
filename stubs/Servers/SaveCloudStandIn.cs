// Stand-in for the save-cloud server behind SaveManager.SERVER_URI (https://saves.example/...), reached
// in-process through the StandInWeb router. The protocol is the project's own (see Valsara.Save.SaveStorageAndCloud):
// form fields apiKey, key, and data (upload; optional code joins an earlier upload) or code (download).
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Stores uploaded save data under download codes, in a folder so a code survives a restart.
    /// An upload answers the code; a download answers the stored data. A wrong API key answers 403,
    /// an unknown code 404, a request without key or code 400, each with the reason as text.
    /// </summary>
    public static class SaveCloudStandIn
    {
        public const string Host = "saves.example";

        /// <summary>The key the project's SaveManager.SERVER_API_KEY sends.</summary>
        private const string ApiKey = "YOUR_API_KEY";

        /// <summary>Folder of the stored data: one sub-folder per code, one file per store key.</summary>
        private static string Folder;

        /// <summary>
        /// Registers the server. dataDir is the app's data directory; the server keeps its folder
        /// "save-cloud" beside it (in its parent), so a fresh data directory next to the old one
        /// still reaches the uploads, as a device would reach the real server.
        /// </summary>
        public static void Start(string dataDir)
        {
            var parent = Path.GetDirectoryName(Path.GetFullPath(dataDir).TrimEnd('/', '\\')) ?? dataDir;
            Folder = Path.Combine(parent, "save-cloud");
            StandInWeb.Register(Host, Serve);
        }

        private static StandInResponse Serve(StandInRequest request)
        {
            var fields = request.Fields;
            fields.TryGetValue("apiKey", out var apiKey);
            fields.TryGetValue("key", out var key);
            fields.TryGetValue("code", out var code);
            var isUpload = fields.TryGetValue("data", out var data);

            if (apiKey != ApiKey) return Answer(403, "Invalid API key");
            if (!IsName(key)) return Answer(400, "No valid store key");
            if (!isUpload && string.IsNullOrEmpty(code)) return Answer(400, "No download code");
            if (!string.IsNullOrEmpty(code) && (!IsName(code) || !Directory.Exists(Path.Combine(Folder, code))))
            {
                return Answer(404, "Unknown download code: " + code);
            }

            if (isUpload)
            {
                if (string.IsNullOrEmpty(code))
                {
                    do code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
                    while (Directory.Exists(Path.Combine(Folder, code)));
                    Directory.CreateDirectory(Path.Combine(Folder, code));
                }
                File.WriteAllText(Path.Combine(Folder, code, key), data);
                Debug.Log("[SaveCloud] stored " + key + " under " + code);
                return Answer(200, code);
            }

            var path = Path.Combine(Folder, code, key);
            if (!File.Exists(path)) return Answer(404, "No data for " + key + " under " + code);
            Debug.Log("[SaveCloud] sent " + key + " of " + code);
            return Answer(200, File.ReadAllText(path));
        }

        /// <summary>Letters, digits, '_' and '-' only, so a field never leaves the folder.</summary>
        private static bool IsName(string s)
        {
            return !string.IsNullOrEmpty(s) && Regex.IsMatch(s, "^[A-Za-z0-9_-]+$");
        }

        private static StandInResponse Answer(long code, string text)
        {
            return new StandInResponse { Code = code, Text = text };
        }
    }
}
