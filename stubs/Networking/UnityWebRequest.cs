// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation and DownloadHandler:
// a request sent through StandInWeb; it completes on the engine's next tween step, so a coroutine that
// yields it resumes on the following frame.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        /// <summary>The body as text ("" before the request is done).</summary>
        public string text { get; internal set; } = "";
    }

    /// <summary>What SendWebRequest returns; yield it to wait for the request.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>
    /// An HTTP request to a server stand-in. A host without a server is a network error ("Cannot resolve
    /// destination host"); an answer of code 400 or more an HTTP error ("HTTP/1.1 404 Not Found"), its body
    /// still in downloadHandler.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly List<UnityWebRequest> Pending = new List<UnityWebRequest>();
        private readonly StandInRequest request;
        private readonly UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();

        static UnityWebRequest()
        {
            StandInLoop.TweenStep += _ => CompletePending();
            StandInLoop.Unloading += Pending.Clear;
        }

        private UnityWebRequest(string uri, WWWForm form)
        {
            request = new StandInRequest
            {
                Url = uri,
                Fields = new Dictionary<string, string>(form.Fields), Files = new Dictionary<string, StandInFile>(form.Files),
            };
        }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Pending.Add(this);
            return operation;
        }

        public void Dispose() => Pending.Remove(this);

        private static void CompletePending()
        {
            UnityWebRequest[] due = Pending.ToArray();
            Pending.Clear();
            foreach (UnityWebRequest web in due) web.Complete(StandInWeb.Send(web.request));
        }

        private void Complete(StandInResponse response)
        {
            if (response == null)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else
            {
                downloadHandler.text = response.Text ?? "";
                isHttpError = response.Code >= 400;
                if (isHttpError) error = $"HTTP/1.1 {response.Code} {Reason(response.Code)}";
            }
            operation.Complete();
        }

        /// <summary>Reason phrase of a status code, e.g. 404 → "Not Found".</summary>
        private static string Reason(long code) =>
            Enum.IsDefined(typeof(System.Net.HttpStatusCode), (int)code)
                ? Regex.Replace(((System.Net.HttpStatusCode)(int)code).ToString(), "(?<=[a-z])(?=[A-Z])", " ")
                : "Error";
    }
}
