using UnityEngine;

namespace Valsara.Host
{
    /// <summary>
    /// `save`: the three save test screens on the canvas. Upload (button, code field, text),
    /// Download (button, code field, text) and a button that shows and hides the "Toggle/Target" object.
    /// </summary>
    public sealed class SaveScene : SceneBuilder
    {
        public override string Name => "save";

        public override void Build()
        {
            var common = SceneKit.CreateCommon();
            var upload = Screen<SaveManagerTestUpload>(common.Canvas, "Upload", 500);
            var download = Screen<SaveManagerTestDownload>(common.Canvas, "Download", 0);

            var toggle = SceneKit.Obj("Toggle", common.Canvas, 0, -500);
            var target = SceneKit.Obj("Target", toggle, 0, -150);
            SceneKit.Text(target, "Text", "Toggled object");
            var button = SceneKit.Button(toggle, "Button", "Show / hide");
            SceneKit.Add<SaveManagerTestObjectActiveBtn>(button.gameObject, ("btn", button), ("obj", target));

            SceneKit.Activate(common.Camera, common.EventSystem, common.AppManager, common.Canvas, upload, download, toggle);
        }

        /// <summary>A screen object holding T, wired to its child "Button", "Field" and "Text".</summary>
        private static GameObject Screen<T>(GameObject canvas, string name, float y) where T : Component
        {
            var screen = SceneKit.Obj(name, canvas, 0, y);
            SceneKit.Add<T>(screen,
                ("btn", SceneKit.Button(screen, "Button", name, 0, 100)),
                ("field", SceneKit.InputField(screen, "Field", "", 0, 0)),
                ("txt", SceneKit.Text(screen, "Text", "", 0, -100)));
            return screen;
        }
    }
}
