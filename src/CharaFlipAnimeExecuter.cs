/*
 * Runs flip animations each frame from one list of slots. Add fills a slot that IsNullOrDestroyed
 * reports as empty before it grows the list. Remove stops an entry, and Update then nulls the slot
 * of any entry whose state is Compelted or ObjectIsDestroyed, so the list never shrinks and its
 * slots are reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaFlipAnimeExecuter : MonoBehaviour
{
    private List<ICharaFlipAnime> FlipAnimes = new List<ICharaFlipAnime>();

    public void Add(ICharaFlipAnime data)
    {
        // Lookup is by reference, so adding the same animation twice is a no-op.
        var findAnget = FlipAnimes.Find(_obj => _obj == data);
        if(findAnget != null)
        {
            return;
        }

        for (var i = 0; i < FlipAnimes.Count; i++)
        {
            if (FlipAnimes[i].IsNullOrDestroyed())
            {
                FlipAnimes[i] = data;
                return;
            }
        }

        FlipAnimes.Add(data);
    }

    public void Remove(ICharaFlipAnime data)
    {
        // The slot is not cleared here. Stop moves the animation to Compelted, and the next Update
        // nulls the slot.
        var idx = FlipAnimes.FindIndex(_obj => _obj == data);
        if (idx > -1 && FlipAnimes[idx] != null)
        {
            FlipAnimes[idx].Stop();
        }
    }

    private void Update()
    {
        if(FlipAnimes.Count == 0)
        {
            return;
        }

        for (var i = 0; i < FlipAnimes.Count; i++)
        {
            if (!FlipAnimes[i].IsNullOrDestroyed())
            {
                var state = FlipAnimes[i].CurrentState;
                if (state == CharaFlipAnimeState.Compelted || state == CharaFlipAnimeState.ObjectIsDestroyed)
                {
                    // Finished entries are dropped instead of ticked, so a completed animation is
                    // never advanced again.
                    FlipAnimes[i] = null;
                }
                else
                {
                    FlipAnimes[i].Update();
                }
            }
        }
    }
}
