// Stand-in for Easy Save 3's ES3File: a key/value store kept in memory and written on Sync() to a
// PlayerPrefs key or to a file under Application.persistentDataPath. Values are JSON (Newtonsoft) with
// Easy Save's field rules: public and [SerializeField] fields (base classes too), no properties, no
// [NonSerialized] or readonly fields; DateTime round-trips exactly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>One save file (or PlayerPrefs entry) of keyed values.</summary>
public class ES3File
{
    private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new FieldsResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    });

    private readonly string path;
    private readonly bool usePlayerPrefs;
    private JObject content;

    /// <summary>
    /// Reads what is stored now: the PlayerPrefs key `path`, or the file `path` relative to
    /// persistentDataPath (absolute paths as they are). Nothing stored, or "", means no keys.
    /// </summary>
    public ES3File(string path, bool usePlayerPrefs)
    {
        this.path = path;
        this.usePlayerPrefs = usePlayerPrefs;
        string text = usePlayerPrefs ? PlayerPrefs.GetString(path, "") : File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
        content = string.IsNullOrEmpty(text) ? new JObject() : Parse(text);
    }

    private string FilePath => Path.Combine(Application.persistentDataPath, path);

    /// <summary>Stores a value in memory (written by Sync).</summary>
    public void Save<T>(string key, T value) =>
        content[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);

    /// <summary>A fresh copy of the stored value, or defaultValue when the key is absent.</summary>
    public T Load<T>(string key, T defaultValue) =>
        content.TryGetValue(key, out JToken token) ? token.ToObject<T>(Serializer) : defaultValue;

    /// <summary>Removes every key, in memory.</summary>
    public void Clear() => content = new JObject();

    /// <summary>Writes the whole content where it was read from.</summary>
    public void Sync()
    {
        string text = LoadRawString();
        if (usePlayerPrefs)
        {
            PlayerPrefs.SetString(path, text);
            PlayerPrefs.Save();
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllText(FilePath, text);
    }

    /// <summary>The whole content as one JSON object text.</summary>
    public string LoadRawString() => content.ToString(Formatting.None);

    /// <summary>Replaces the content with a text LoadRawString gave; throws, changing nothing, on anything else.</summary>
    public void SaveRaw(string text) => content = Parse(text ?? throw new ArgumentNullException(nameof(text)));

    private static JObject Parse(string text)
    {
        using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
        {
            JObject parsed = JObject.Load(reader);
            if (reader.Read()) throw new JsonReaderException("Unexpected text after the saved content.");
            return parsed;
        }
    }

    /// <summary>Easy Save's member rules: serializable fields only.</summary>
    private sealed class FieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var fields = new List<MemberInfo>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = property.Writable = true;
            return property;
        }
    }
}
