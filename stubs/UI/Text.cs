// Stand-in for UnityEngine.UI.Text: a label string and a colour (nothing is drawn).
namespace UnityEngine.UI
{
    /// <summary>A UI label.</summary>
    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public override string StandInDescribe() =>
            isActiveAndEnabled ? $"text \"{(text ?? "").Replace("\n", "\\n")}\"{DescribeColor()}" : null;
    }
}
