// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame and AsyncOperation:
// the values a coroutine may yield (see Coroutine for how each one is waited on).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once this many seconds of scaled time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after every Update and tween.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// An operation that finishes later; a coroutine yielding it resumes on a frame after it is done.
    /// Stand-ins that derive from it call Complete().
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Complete() => isDone = true;
    }
}
