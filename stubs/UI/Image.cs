// Stand-in for UnityEngine.UI.Image: a sprite and a colour (nothing is drawn).
namespace UnityEngine.UI
{
    /// <summary>A UI picture.</summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public override string StandInDescribe() =>
            isActiveAndEnabled ? $"image{(sprite != null ? " " + sprite.name : "")}{DescribeColor()}" : null;
    }
}
