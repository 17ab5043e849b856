// Part of the UnityWebRequest stand-in (UnityEngine.Networking): the in-process router. No machine here
// reaches the internet, so requests go to server stand-ins registered per host name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>A request as a server stand-in sees it.</summary>
    public sealed class StandInRequest
    {
        public string Url;
        public Dictionary<string, string> Fields;
        public Dictionary<string, StandInFile> Files;
    }

    /// <summary>A file of a multipart form.</summary>
    public sealed class StandInFile
    {
        public string Name;
        public string FileName;
        public string MimeType;
        public byte[] Data;
    }

    /// <summary>A server stand-in's answer.</summary>
    public sealed class StandInResponse
    {
        public long Code = 200;
        public string Text = "";
    }

    /// <summary>Host name → server stand-in. Cleared when the engine unloads everything.</summary>
    public static class StandInWeb
    {
        private static readonly Dictionary<string, Func<StandInRequest, StandInResponse>> Servers =
            new Dictionary<string, Func<StandInRequest, StandInResponse>>(StringComparer.OrdinalIgnoreCase);

        static StandInWeb()
        {
            StandInLoop.Unloading += Servers.Clear;
        }

        /// <summary>Serves every request to this host (e.g. "slack.com") with the function.</summary>
        public static void Register(string host, Func<StandInRequest, StandInResponse> server) => Servers[host] = server;

        public static void Unregister(string host) => Servers.Remove(host);

        /// <summary>The answer of the host's server, or null when no server is registered for it.</summary>
        internal static StandInResponse Send(StandInRequest request) =>
            Uri.TryCreate(request.Url, UriKind.Absolute, out Uri uri) &&
            Servers.TryGetValue(uri.Host, out Func<StandInRequest, StandInResponse> server)
                ? server(request)
                : null;
    }
}
