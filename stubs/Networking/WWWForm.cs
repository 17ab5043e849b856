// Stand-in for UnityEngine.WWWForm: form fields and files for UnityWebRequest.Post.
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>A form to post: text fields and binary files.</summary>
    public class WWWForm
    {
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, StandInFile> Files = new Dictionary<string, StandInFile>();

        public void AddField(string fieldName, string value) => Fields[fieldName] = value ?? "";

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            Files[fieldName] = new StandInFile { Name = fieldName, FileName = fileName, MimeType = mimeType, Data = contents };
    }
}
