/*
 * Builds the mediation test screen under the canvas: five stacked buttons, each paired with its
 * label text, a status text and two hidden native panels. All of them are handed to
 * TestValsaraMediation as named fields. The shared objects are activated last.
 */
using UnityEngine;
using static Valsara.Host.SceneKit;

namespace Valsara.Host.Scenes
{
    /// <summary>
    /// <c>mediation</c>: TestValsaraMediation at "Canvas/TestValsaraMediation" with the buttons "Banner",
    /// "Inter", "Video", "Native1", "Native2", the "Status" text, and the hidden panels "NativePanel1"/
    /// "NativePanel2", each with its "CloseBtn".
    /// </summary>
    public sealed class MediationScene : SceneBuilder
    {
        public override string Name => "mediation";

        public override void Build()
        {
            var common = CreateCommon();
            var screen = Obj("TestValsaraMediation", common.Canvas);

            string[] names = { "Banner", "Inter", "Video", "Native1", "Native2" };
            var btns = new TestValsaraMediation.BtnState[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Buttons step down 200 from y 700: Banner at 700, Inter at 500, Video at 300,
                // Native1 at 100 and Native2 at -100. The label is looked up even on inactive
                // children.
                var btn = Button(screen, names[i], names[i], 0, 700 - i * 200);
                btns[i] = new TestValsaraMediation.BtnState { Btn = btn, Txt = btn.GetComponentInChildren<UnityEngine.UI.Text>(true) };
            }
            // The two native panels sit side by side at x -250 and 250.
            var (panel1, close1) = NativePanel(screen, "NativePanel1", -250);
            var (panel2, close2) = NativePanel(screen, "NativePanel2", 250);

            Add<TestValsaraMediation>(screen,
                ("Btns", btns),
                ("StatusTxt", Text(screen, "Status", "", 0, -300)),
                ("NativeObjPanelWrap", panel1), ("NativeCloseBtn", close1),
                ("NativeObjPanelWrap2", panel2), ("NativeCloseBtn2", close2));

            Activate(common.Camera, common.EventSystem, common.AppManager, common.Canvas);
        }

        private static (GameObject, UnityEngine.UI.Button) NativePanel(GameObject parent, string name, float x)
        {
            var panel = Obj(name, parent, x, -600);
            panel.AddComponent<UnityEngine.UI.Image>();
            var close = Button(panel, "CloseBtn", "Close", 0, -200);
            // Deactivated after its close button is added, so the panel and its button both start
            // hidden.
            panel.SetActive(false);
            return (panel, close);
        }
    }
}
