/*
 * Walk animation that picks its frames from how the renderer's transform moved since the last
 * frame. Movement decides one of four diagonal directions. The direction chooses the up or down
 * sprite set and whether the sprite is mirrored on X, and the frame index advances every
 * Data.Speed seconds of scaled time. Play and Update must run while the object moves, because the
 * direction is read each Update from the position change.
 */
using UnityEngine;

public class CharaFlipWalkAnime : ICharaFlipAnime
{
    private enum Direction
    {
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }

    private Sprite DefaultSprite;
    private int CurrentIdx;
    private float CurrentAnimeDuration;
    /// <summary>
    /// Starts as DownLeft, which uses the down sprites unmirrored.
    /// </summary>
    private Direction CurrentDirection;
    private Transform Transform;
    /// <summary>
    /// Position seen at the last ChangeFlip, used as the baseline for the next direction check.
    /// </summary>
    private Vector3 CurrentPos;
    private float Speed = 1.0f;
    public CharaFlipAnimeState CurrentState { get; private set; }
    public CharaFlipWalkAnimeData Data { get; private set; }

    public CharaFlipWalkAnime(CharaFlipWalkAnimeData flipAnimeData)
    {
        SetData(flipAnimeData);
    }

    public void SetData(CharaFlipWalkAnimeData flipAnimeData)
    {
        Data = flipAnimeData;
        // SetData resets the frame index, timer, position baseline and direction, so a reused
        // instance starts from the first down-left frame.
        DefaultSprite = Data.Renderer.sprite;
        CurrentAnimeDuration = 0.0f;
        CurrentIdx = 0;
        Transform = Data.Renderer.transform;
        CurrentPos = Transform.position;
        CurrentDirection = Direction.DownLeft;
    }

    /// <summary>
    /// Only the arrays change. The index is kept, so the new sets should have enough frames for the
    /// current index.
    /// </summary>
    public void UpdateSprites(Sprite[] goDownSprites, Sprite[] goUpSprites)
    {
        Data.GoDownSprites = goDownSprites;
        Data.GoUpSprites = goUpSprites;
    }

    public void Play()
    {
        CurrentState = CharaFlipAnimeState.Play;
        // Unlike the play animation, Play always shows the current frame at once, then advances
        // the index only if no frame duration is pending.
        ChangeSprite();
        if (CurrentAnimeDuration <= 0.0f)
        {
            UpdateIdx();
            CurrentAnimeDuration = Data.Speed;
        }
    }

    public void ChangeSpeed(float speed)
    {
        Speed = speed;
    }

    public void Update()
    {
        if (CurrentState == CharaFlipAnimeState.Play && CurrentAnimeDuration > 0.0f)
        {
            CurrentAnimeDuration -= UnityEngine.Time.deltaTime * Speed;
            // Direction is checked every frame, not only when a frame expires, so turning swaps
            // sprites and mirroring at once.
            ChangeFlip();
            if (CurrentAnimeDuration <= 0.0f)
            {
                UpdateSprite();
            }
        }
    }

    public void Pause()
    {
        CurrentState = CharaFlipAnimeState.Pause;
    }

    public void Stop()
    {
        if (CurrentState != CharaFlipAnimeState.Compelted && CurrentState != CharaFlipAnimeState.ObjectIsDestroyed)
        {
            Completed();
        }
    }

    public void Destroy()
    {
        CurrentState = CharaFlipAnimeState.ObjectIsDestroyed;
        CurrentAnimeDuration = 0.0f;
        // Clears the arrays on the shared data object.
        Data.GoUpSprites = null;
        Data.GoDownSprites = null;
    }

    private void UpdateSprite()
    {
            UpdateIdx();
            ChangeSprite();
            CurrentAnimeDuration = Data.Speed;
    }

    private void ChangeFlip()
    {
        if (Data.Renderer == null)
        {
            CurrentState = CharaFlipAnimeState.ObjectIsDestroyed;
        }
        else
        {
            var direction = GetDirection();
            if (CurrentDirection != direction)
            {
                CurrentDirection = direction;
                // Only DownRight and UpLeft are mirrored, so the unmirrored down sprites face left
                // and the unmirrored up sprites face right.
                Data.Renderer.flipX = CurrentDirection == Direction.DownRight || CurrentDirection == Direction.UpLeft;
                var sprites = CurrentDirection == Direction.UpLeft || CurrentDirection == Direction.UpRight ? Data.GoUpSprites : Data.GoDownSprites;
                // The swap keeps the current frame index, so the walk cycle continues in the new
                // set.
                Data.Renderer.sprite = sprites[CurrentIdx];
            }

            // The baseline is refreshed every frame, so direction reflects only the latest frame's
            // movement.
            CurrentPos = Transform.position;
        }
    }

    private void ChangeSprite()
    {
        if (Data.Renderer == null)
        {
            CurrentState = CharaFlipAnimeState.ObjectIsDestroyed;
        }
        else
        {
            var sprites = CurrentDirection == Direction.UpLeft || CurrentDirection == Direction.UpRight ? Data.GoUpSprites : Data.GoDownSprites;
            Data.Renderer.sprite = sprites[CurrentIdx];
        }
    }

    /// <summary>
    /// 次のスプライトのindexを取得
    /// </summary>
    private void UpdateIdx()
    {
        var spritesCount = CurrentDirection == Direction.UpLeft || CurrentDirection == Direction.UpRight ? Data.GoUpSprites.Length : Data.GoDownSprites.Length;
        // Wraps to 0 after the last frame of the set for the current direction; with 4 down
        // sprites, index 3 becomes 0.
        CurrentIdx = spritesCount - 1 <= CurrentIdx ? CurrentIdx = 0 : CurrentIdx += 1;
    }

    private Direction GetDirection()
    {
        // With no movement the last direction holds, so a character at rest keeps facing the same
        // way.
        if (CurrentPos == Transform.position)
        {
            return CurrentDirection;
        }

        // Strict comparisons mean equal X counts as left and equal Y as down. A straight drop
        // gives DownLeft, and a flat move to the right gives DownRight.
        var rightDiff = CurrentPos.x < Transform.position.x;
        var upDiff = CurrentPos.y < Transform.position.y;

        if (rightDiff && upDiff)
        {
            return Direction.UpRight;
        }
        else if (!rightDiff && upDiff)
        {
            return Direction.UpLeft;
        }
        else if (rightDiff && !upDiff)
        {
            return Direction.DownRight;
        }
        else
        {
            return Direction.DownLeft;
        }

    }

    private void Completed()
    {
        CurrentState = CharaFlipAnimeState.Compelted;
        CurrentAnimeDuration = 0.0f;
        // Restores the sprite captured in SetData. The frame index is not reset.
        if(Data.Renderer != null)
        {
            Data.Renderer.sprite = DefaultSprite;
        }
    }
}
