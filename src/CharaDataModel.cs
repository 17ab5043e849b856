/*
 * Serializable entry pairing a character Id with an unlocked flag.
 */
using UnityEngine;
using System;

[Serializable]
public class CharaDataModel : SaveData {
    public int Id;
    public bool unlocked;
}
