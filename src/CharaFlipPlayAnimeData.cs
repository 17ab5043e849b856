/*
 * Settings for one CharaFlipPlayAnime run: renderer, frames, timing, interval pause and completion
 * callback.
 */
using UnityEngine;
using System;

public class CharaFlipPlayAnimeData
{
    public SpriteRenderer Renderer;
    public Sprite[] Sprites;
    public int StartIntervalLoopCount;
    public float AnimeTime;
    public float Interval;
    public float Speed;
    public Action EndAnimeAction;
}
