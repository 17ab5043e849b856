// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation and DownloadHandler:
// a request sent through StandInWeb; it completes on the engine's next tween step, so a coroutine that
// yields it resumes on the following frame.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Networking
{
    /// <summary>The received body.</summary>
    public class DownloadHandler
    {
        /// <summary>The body as text ("" before the request is done).</summary>
        public string text { get; internal set; } = "";
    }

    /// <summary>What SendWebRequest returns; yield it to wait for the request.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    /// <summary>An HTTP request to a server stand-in.</summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly List<UnityWebRequest> Pending = new List<UnityWebRequest>();
        private readonly StandInRequest request;
        private UnityWebRequestAsyncOperation operation;

        /// <summary>Outcome of a request.</summary>
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
        }

        static UnityWebRequest()
        {
            StandInLoop.TweenStep += _ => CompletePending();
            StandInLoop.Unloading += Pending.Clear;
        }

        private UnityWebRequest(string method, string uri, WWWForm form)
        {
            request = new StandInRequest { Method = method, Url = uri };
            if (form == null) return;
            request.Fields = new Dictionary<string, string>(form.Fields);
            request.Files = new Dictionary<string, StandInFile>(form.Files);
        }

        public Result result { get; private set; } = Result.InProgress;

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public bool isNetworkError => result == Result.ConnectionError;

        public bool isHttpError => result == Result.ProtocolError;

        /// <summary>A POST of the form's fields and files.</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest("POST", uri, formData);

        /// <summary>Sends the request; it is answered on the next tween step of the engine loop.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be reused");
            operation = new UnityWebRequestAsyncOperation();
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
                result = Result.ConnectionError;
                error = "Cannot resolve destination host";
            }
            else
            {
                responseCode = response.Code;
                downloadHandler.text = response.Text ?? "";
                result = response.Code >= 400 ? Result.ProtocolError : Result.Success;
                if (result == Result.ProtocolError) error = $"HTTP/1.1 {response.Code} {Reason(response.Code)}";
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
