/*
 * Loads every AudioClip under one Resources folder and indexes it by clip name, so callers can
 * fetch clips by name instead of by array position.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioClips
{
    public AudioClip[] Clips;
    public Dictionary<string, int> Idx = new Dictionary<string, int>();

    public AudioClips(string resouceFolderName)
    {
        Clips = Resources.LoadAll<AudioClip>(resouceFolderName);
        for (int i = 0; i < Clips.Length; i++)
        {
            // When two clips share a name, the later array index overwrites the earlier one in the
            // lookup.
            Idx[Clips[i].name] = i;
        }
    }

    public int Count()
    {
        return this.Clips.Length;
    }

    /// <summary>
    /// Key名が登録されているか
    /// </summary>
    public bool HasName(string souceName)
    {
        return Idx.ContainsKey(souceName);
    }

    /// <summary>
    /// 指定した名前のAudioClipを返す
    /// </summary>
    public AudioClip GetSouce(string souceName)
    {
        if (!Idx.ContainsKey(souceName)) return null;
        return this.Clips[Idx[souceName]];
    }
}
