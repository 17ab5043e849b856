/*
 * ScriptableObject asset with play frames, frame speed and interval settings.
 */
using UnityEngine;

public class CharaPlayAnimeData : ScriptableObject
{
    public Sprite[] Sprites;
    public float Speed;
    public float IntervalTime;
    public int StartIntervalLoopCount;
}
