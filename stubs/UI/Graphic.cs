// Stand-in for UnityEngine.UI.Graphic: the coloured base of Image and Text (nothing is drawn).
namespace UnityEngine.UI
{
    /// <summary>A UI element that a renderer would draw, tinted by color.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        /// <summary>The colour as the host's `show` prints it, empty for plain white.</summary>
        internal string DescribeColor() =>
            color == Color.white ? "" : $" color({color.r:0.##},{color.g:0.##},{color.b:0.##},{color.a:0.##})";
    }
}
