/*
 * Base for saved models; ToString returns pretty-printed JsonUtility JSON.
 */
using UnityEngine;

public abstract class SaveData
{
    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
