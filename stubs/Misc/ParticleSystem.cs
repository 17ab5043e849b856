// Stand-in for UnityEngine.ParticleSystem: nothing is emitted; it records whether it is playing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public override string StandInDescribe() => isPlaying ? "particles playing" : null;
    }
}
