/*
 * ScriptableObject asset with downward and upward walk sprite sequences.
 */
using UnityEngine;

public class CharaWalkAnimeData : ScriptableObject
{
    public Sprite[] GoDownSprites;
    public Sprite[] GoUpSprites;
}
