using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>dialogs</c>: ResourcesLoadDialogTest with its seven buttons under "Canvas/ResourcesLoadDialogTest"
    /// ("NewItem", "WelcomeGame", "LevelUpCoin", "LevelUpSlot", "Present", "AllItemComplete", "Review").
    /// A dialog opens as "Canvas/&lt;DialogClass&gt;".
    /// </summary>
    public sealed class DialogsScene : SceneBuilder
    {
        public override string Name => "dialogs";

        public override void Build()
        {
            var common = CreateCommon();
            var master = Obj("GameMasterData");
            Add<GameMasterData>(master,
                ("TargetItemDetails", Load<ItemDetails>("Master/ItemDetails")),
                ("TargetLevelRewards", Load<LevelRewards>("Master/LevelRewards")));

            var screen = Obj("ResourcesLoadDialogTest", common.Canvas);
            Add<ResourcesLoadDialogTest>(screen,
                ("NewItemDialogBtn", Button(screen, "NewItem", "NewItemDialog", 0, 450)),
                ("WelcomeGameDialogBtn", Button(screen, "WelcomeGame", "WelcomeGameDialog", 0, 300)),
                ("LevelUpDialogBtnCoin", Button(screen, "LevelUpCoin", "LevelUpDialog Coin", 0, 150)),
                ("LevelUpDialogBtnSlot", Button(screen, "LevelUpSlot", "LevelUpDialog Slot", 0, 0)),
                ("PresentDialogBtn", Button(screen, "Present", "PresentDialog", 0, -150)),
                ("AllItemCompleteDialogBtn", Button(screen, "AllItemComplete", "AllItemCompleteDialog", 0, -300)),
                ("ReviewDialogBtn", Button(screen, "Review", "GameReviewDialog", 0, -450)));

            // AppManager first (settings and saves), then the master tables, then the screen, whose
            // Awake builds the progress data.
            Activate(common.Camera, common.EventSystem, common.AppManager, master, common.Canvas);
        }
    }
}
