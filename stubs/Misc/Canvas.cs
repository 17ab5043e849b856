// Stand-in for UnityEngine.Canvas: the root of UI elements and the camera it is drawn with.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>The camera UI positions are converted with.</summary>
        public Camera worldCamera { get; set; }

        public override string StandInDescribe() =>
            isActiveAndEnabled ? $"canvas{(worldCamera != null ? " camera " + worldCamera.name : "")}" : null;
    }
}
