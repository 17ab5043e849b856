// Stand-in for the Slack Web API server (https://slack.com/api/...) that Feedbacker posts to:
// chat.postMessage and files.upload, reached in-process through the StandInWeb router.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Answers slack.com's chat.postMessage and files.upload: a request with a token and a channel
    /// is stored in Received, printed (the token's value never) and answered {"ok":true}; without either
    /// it answers HTTP 400 with {"ok":false,...}. Any other method answers 404.
    /// </summary>
    public static class SlackStandIn
    {
        public const string Host = "slack.com";

        /// <summary>Every accepted request since the last Start, oldest first.</summary>
        public static readonly List<StandInRequest> Received = new List<StandInRequest>();

        /// <summary>Registers the server for slack.com and forgets what was received.</summary>
        public static void Start()
        {
            Received.Clear();
            StandInWeb.Register(Host, Serve);
        }

        private static StandInResponse Serve(StandInRequest request)
        {
            var method = request.Url.Split('?')[0].TrimEnd('/').Split('/').Last();
            string channelField;
            if (method == "chat.postMessage") channelField = "channel";
            else if (method == "files.upload") channelField = "channels";
            else return Answer(404, "unknown_method");

            var fields = request.Fields;
            if (!fields.TryGetValue("token", out var token) || string.IsNullOrEmpty(token))
            {
                return Answer(400, "not_authed");
            }
            if (!fields.TryGetValue(channelField, out var channel) || string.IsNullOrEmpty(channel))
            {
                return Answer(400, "channel_not_found");
            }

            Received.Add(request);
            var log = "[Slack] " + method + " received";
            foreach (var f in fields)
            {
                log += "\n  " + f.Key + ": " + (f.Key == "token" ? "(received)" : f.Value);
            }
            foreach (var f in request.Files.Values)
            {
                log += "\n  " + f.Name + " (file): " + f.FileName + ", " + f.MimeType + ", " + f.Data.Length + " bytes";
            }
            Debug.Log(log);
            return new StandInResponse { Code = 200, Text = "{\"ok\":true}" };
        }

        private static StandInResponse Answer(long code, string error)
        {
            Debug.Log("[Slack] refused: " + error);
            return new StandInResponse { Code = code, Text = "{\"ok\":false,\"error\":\"" + error + "\"}" };
        }
    }
}
