/*
 * Frame-by-frame sprite animation driven by CharaFlipAnimeExecuter calling Update. Play starts or
 * resumes it. Each expired frame duration advances the index, and every wrap to index 0 counts a
 * loop that can insert an Interval pause. Once the total played time reaches AnimeTime, the next
 * wrap completes the animation. Completing restores the sprite captured in SetData and fires
 * EndAnimeAction.
 */
using UnityEngine;

public class CharaFlipPlayAnime : ICharaFlipAnime
{
    private Sprite DefaultSprite;
    private int CurrentIdx;
    /// <summary>
    /// Loops finished since the last interval pause. It resets to 0 when a pause is taken.
    /// </summary>
    private float CurrentLoopCount;
    private float CurrentAnimeDuration;
    /// <summary>
    /// Total scaled time played. UpdateSprite compares it with Data.AnimeTime to decide when to
    /// end.
    /// </summary>
    private float CurrentAnimeTime;
    private float Speed = 1.0f;
    /// <summary>
    /// Set after each frame step when AnimeTime has been reached; the next loop wrap then completes
    /// the animation.
    /// </summary>
    private bool IsEndNextLoopLast;
    public CharaFlipAnimeState CurrentState { get; private set; }
    public CharaFlipPlayAnimeData Data { get; private set; }

    public CharaFlipPlayAnime(CharaFlipPlayAnimeData flipAnimeData)
    {
        SetData(flipAnimeData);
    }

    public void SetData(CharaFlipPlayAnimeData flipAnimeData)
    {
        Data = flipAnimeData;
        // The renderer's current sprite becomes the one restored by Completed, so Renderer must be
        // set before this call.
        DefaultSprite = Data.Renderer.sprite;
    }

    public void Play()
    {
        CurrentState = CharaFlipAnimeState.Play;

        // Only a fresh or completed animation shows a frame and gets a new duration. Resuming
        // after Pause keeps the remaining duration. A single sprite is held for AnimeTime, not for
        // Speed.
        if (CurrentAnimeDuration <= 0.0f)
        {
            ChangeSprite();
            UpdateIdx();
            if (Data.Sprites.Length > 1)
            {
                CurrentAnimeDuration = Data.Speed;
            }
            else
            {
                CurrentAnimeDuration = Data.AnimeTime;
            }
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
            // Speed is the ChangeSpeed multiplier, not Data.Speed; at 2, a 0.1s frame lasts 0.05s
            // of real time.
            var dt = UnityEngine.Time.deltaTime * Speed;
            CurrentAnimeDuration -= dt;
            CurrentAnimeTime += dt;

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
        // Skipping finished states keeps a repeated Stop from restoring the sprite or firing
        // EndAnimeAction again.
        if (CurrentState != CharaFlipAnimeState.Compelted && CurrentState != CharaFlipAnimeState.ObjectIsDestroyed)
        {
            Completed();
        }
    }

    public void Destroy()
    {
        CurrentState = CharaFlipAnimeState.ObjectIsDestroyed;
        CurrentAnimeDuration = 0.0f;

        // This clears Sprites on the shared data object, so anything else holding that data sees
        // null afterwards.
        Data.Sprites = null;
    }

    private void UpdateSprite()
    {
        var isIntervalLoopCount = false;
        var isEndLoop = UpdateIdx();
        if (isEndLoop)
        {
            CurrentLoopCount++;
            // The pause triggers only when both settings are positive. With StartIntervalLoopCount
            // 2, every second wrap waits Interval seconds and leaves the current sprite showing.
            if (Data.StartIntervalLoopCount > 0 && Data.Interval > 0.0f && CurrentLoopCount >= Data.StartIntervalLoopCount)
            {
                isIntervalLoopCount = true;
                CurrentLoopCount = 0;
            }
        }

        if (isEndLoop && IsEndNextLoopLast)
        {
            Completed();
        }
        else if (isIntervalLoopCount)
        {
            CurrentAnimeDuration = Data.Interval;
        }
        else
        {
            ChangeSprite();
            CurrentAnimeDuration = Data.Speed;
        }
        // Evaluated after the branch, so completion happens at the first loop end after AnimeTime
        // has been passed, never in the middle of a loop.
        IsEndNextLoopLast = CurrentAnimeTime >= Data.AnimeTime;
    }

    /// <summary>
    /// スプライトの変更
    /// </summary>
    private void ChangeSprite()
    {
        if (Data.Renderer == null)
        {
            // A destroyed renderer compares equal to null in Unity. Marking the state lets the
            // executer drop this entry.
            CurrentState = CharaFlipAnimeState.ObjectIsDestroyed;
        }
        else
        {
            Data.Renderer.sprite = Data.Sprites[CurrentIdx];
        }
    }

    /// <summary>
    /// 次のスプライトのindexを取得
    /// trueでindexは0リセットされていることを表す
    /// </summary>
    private bool UpdateIdx()
    {
        // Wraps to 0 from the last index and otherwise adds 1. With 3 sprites, index 2 becomes 0
        // and the method returns true.
        CurrentIdx = Data.Sprites.Length - 1 <= CurrentIdx ? CurrentIdx = 0 : CurrentIdx += 1;
        return CurrentIdx == 0;
    }

    private void Completed()
    {
        // Restores the sprite captured in SetData, then runs EndAnimeAction if one is set. The
        // timers are cleared, so a later Play starts a full new run.
        CurrentState = CharaFlipAnimeState.Compelted;
        CurrentAnimeDuration = 0.0f;
        CurrentAnimeTime = 0.0f;
        IsEndNextLoopLast = false;

        if(Data.Renderer != null)
        {
            Data.Renderer.sprite = DefaultSprite;
        }

        if (Data.EndAnimeAction != null)
        {
            Data.EndAnimeAction();
        }
    }
}
