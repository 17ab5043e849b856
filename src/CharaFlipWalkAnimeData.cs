/*
 * Renderer, up and down walk frames and per-frame duration for CharaFlipWalkAnime.
 */
using UnityEngine;

public class CharaFlipWalkAnimeData
{
    public SpriteRenderer Renderer;
    public Sprite[] GoUpSprites;
    public Sprite[] GoDownSprites;
    public float Speed;
}
