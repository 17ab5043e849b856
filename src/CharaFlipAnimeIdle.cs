/*
 * Picks an idle sprite at random and assigns it to the renderer. UpdateSprite swaps the pool that
 * later picks use.
 */
using UnityEngine;

public class CharaFlipAnimeIdle : ICharaFlipAnimeIdle
{
    private SpriteRenderer Renderer;
    private Sprite[] IdleSprites;

    public CharaFlipAnimeIdle(SpriteRenderer renderer, Sprite[] idleSprites)
    {
        Renderer = renderer;
        IdleSprites = idleSprites;
    }

    public void UpdateSprite(Sprite[] idleSprites)
    {
        IdleSprites = idleSprites;
    }

    public Sprite GetSprite()
    {
        // The integer Range excludes its max, so 3 sprites give 0, 1 or 2. An empty array throws.
        var idx = IdleSprites.Length > 1 ? UnityEngine.Random.Range(0, IdleSprites.Length) : 0;
        return IdleSprites[idx];
    }

    public void SetSprite()
    {
        Renderer.sprite = GetSprite();
    }
}
