// Stand-in for UnityEngine.Time: simulated time advanced by the loop (1/60 s per frame).
namespace UnityEngine
{
    /// <summary>Frame time. Time only moves when StandInLoop runs frames.</summary>
    public static class Time
    {
        /// <summary>Scaled seconds since the last unload (WaitForSeconds, audio stand-ins).</summary>
        internal static double PreciseTime;

        /// <summary>Seconds the last frame took (always StandInLoop.FrameTime).</summary>
        public static float deltaTime { get; private set; } = StandInLoop.FrameTime;

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            PreciseTime += dt;
        }

        internal static void Reset()
        {
            deltaTime = StandInLoop.FrameTime;
            PreciseTime = 0;
        }
    }
}
