using UnityEngine;
using static Valsara.Host.SceneKit;

namespace Valsara.Host.Scenes
{
    /// <summary>
    /// <c>menu</c>: under "Canvas/Menu", buttons wired as a scene would wire them: "FeedbackBtn" to
    /// Feedbacker.Open, "OtherAppsBtn" to the GarriRixppsDialog's OpenDialog, "Game1Btn"/"Game2Btn" to
    /// anotherGame. The dialog is "Canvas/GarriRixppsDialog" with four app buttons "App1".."App4".
    /// The feedback form is the root "Feedbacker(Clone)" that AppManager creates.
    /// </summary>
    public sealed class MenuScene : SceneBuilder
    {
        public override string Name => "menu";

        public override void Build()
        {
            var common = CreateCommon();

            var dialogObj = Obj("GarriRixppsDialog", common.Canvas, 0, 300);
            var appBtns = new UnityEngine.UI.Button[4];
            for (int i = 0; i < appBtns.Length; i++)
            {
                appBtns[i] = Button(dialogObj, "App" + (i + 1), "", -360 + i * 240, 0);
            }
            var dialog = Add<GarriRixppsDialog>(dialogObj, ("btns", appBtns));

            var menu = Obj("Menu", common.Canvas, 0, -300);
            var links = Add<anotherGame>(Obj("AnotherGame", menu));
            Button(menu, "FeedbackBtn", "Feedback", 0, 0).onClick.AddListener(Feedbacker.Open);
            Button(menu, "OtherAppsBtn", "Other Apps", 0, -150).onClick.AddListener(dialog.OpenDialog);
            Button(menu, "Game1Btn", "Game 1", -200, -300).onClick.AddListener(links.onGame1Click);
            Button(menu, "Game2Btn", "Game 2", 200, -300).onClick.AddListener(links.onGame2Click);

            Activate(common.Camera, common.EventSystem, common.AppManager, common.Canvas);
        }
    }
}
