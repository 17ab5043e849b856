// Stand-in for UnityEngine.Coroutine: a running coroutine and the scheduler the loop drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A coroutine of a MonoBehaviour. It runs synchronously to its first yield; nested IEnumerators run
    /// inline until they end. It dies with its behaviour or when the behaviour's object is deactivated.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        internal readonly MonoBehaviour Owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private int yieldFrame;
        private double resumeTime;
        internal bool Done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Running.Add(co);
            co.Step();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in Running)
                if (co.Owner == (object)owner) co.Done = true;
        }

        /// <summary>Resumes every coroutine whose wait is over; endOfFrame selects WaitForEndOfFrame waits.</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in Running.ToArray())
            {
                if (co.Done) continue;
                if (co.Owner.IsDestroyed || !co.Owner.gameObject.activeInHierarchy) co.Done = true;
                else if (co.Ready(endOfFrame)) co.Step();
            }
            Running.RemoveAll(c => c.Done);
        }

        private bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame) return endOfFrame && StandInLoop.FrameCount >= yieldFrame;
            if (endOfFrame || StandInLoop.FrameCount <= yieldFrame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.PreciseTime >= resumeTime - 1e-6;
                case AsyncOperation op: return op.isDone;
                // In this stub any other yielded value, a Coroutine included, resumes on the next
                // frame, whereas in Unity yielding a Coroutine waits until that coroutine has
                // finished.
                default: return true;
            }
        }

        private void Step()
        {
            try
            {
                while (!Done)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0) Done = true;
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    waitingOn = yielded;
                    yieldFrame = StandInLoop.FrameCount;
                    if (yielded is WaitForEndOfFrame && !StandInLoop.BeforeEndOfFrame) yieldFrame++;
                    if (yielded is WaitForSeconds wait) resumeTime = Time.PreciseTime + wait.Seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Done = true;
                Debug.LogException(e);
            }
        }
    }
}
