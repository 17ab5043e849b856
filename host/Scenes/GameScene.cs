/*
 * Builds the `game` scene and wakes it. SceneKit creates every object inactive, so all fields are
 * wired here before any Awake runs. The board is built first because the room and
 * GameSceneController take its MergeSlotsController, touch controller and items provider. Two
 * Activate calls then wake the objects: first the frame and the board group, then the room's
 * roots. The room's parts are returned to the caller.
 */
using UnityEngine;
using Valsara.AspectFit;
using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>game</c>: the merge board ("MergeSlots/Slots/MergeSlot1..16", "TrashItemBox") and the room
    /// (<see cref="GameRoom"/>), joined by GameSceneController. The board sits in the lower half,
    /// centred at (0, -2.6); the room uses the upper half.
    /// </summary>
    public sealed class GameScene : SceneBuilder
    {
        public const int MERGE_SLOTS = 16;

        public override string Name => "game";

        public override void Build() => BuildGame();

        /// <summary>
        /// Builds and wakes the whole game scene: AppManager, GameMasterData and GameSceneController
        /// first, then the camera, the board and the room. Returns the room's parts.
        /// </summary>
        public static GameRoomParts BuildGame()
        {
            var common = CreateCommon();
            var master = Obj("GameMasterData");
            Add<GameMasterData>(master,
                ("TargetItemDetails", Load<ItemDetails>("Master/ItemDetails")),
                ("TargetLevelRewards", Load<LevelRewards>("Master/LevelRewards")));
            var controllerObj = Obj("GameSceneController");
            // Fits the main camera made by CreateCommon to the screen, the same way the `aspect`
            // scene's cameras are fitted.
            Add<AspectFitCamera>(common.Camera, ("targetCamera", common.Camera.GetComponent<Camera>()));

            var touchObj = Obj("UserTouchController");
            var touch = Add<UserTouchController>(touchObj);
            var itemsObj = Obj("ItemsProvider");
            var items = Add<ItemsProvider>(itemsObj,
                ("UserTouchController", touch),
                ("ItemPrefab", Load<Item>("Board/Item")),
                ("PresentItemPrefab", Load<Item>("Board/PresentItem")),
                ("ItemInRoomPrefab", Load<Item>("Board/ItemInRoom")));

            var board = Obj("MergeSlots");
            var center = Obj("Center", board, 0, -2.6f);
            var slots = Obj("Slots", board);
            // Runs from 1 to 16 inclusive. Place names each copy after the prefab, so renaming it
            // gives each slot its own path, such as "MergeSlots/Slots/MergeSlot3". Slots sits
            // under the sleeping board, so each copy wakes with it.
            for (int i = 1; i <= MERGE_SLOTS; i++)
            {
                Place("Board/MergeSlot", slots).name = "MergeSlot" + i;
            }
            var merge = Add<MergeSlotsController>(board,
                ("UserTouchController", touch),
                ("ItemSlotsParent", slots),
                ("ItemProvider", items),
                ("CenterPos", center.transform),
                ("SlotMarginRight", 0.1f),
                ("SlotMarginBottom", 0.1f));

            var trash = Obj("TrashItemBox", null, 2.3f, -4.5f);
            var trashSprite = Load<Sprite>("Board/trash");
            Add<SpriteRenderer>(trash, ("sprite", trashSprite));
            Add<TrashItemBox>(trash,
                ("normalSprite", trashSprite),
                ("grabbingSprite", Load<Sprite>("Board/trash_grab")),
                ("UserTouchController", touch),
                ("ItemsProvider", items));

            // The room has to come after the board, because its PlaySlotsController is wired to
            // `merge`, to the touch controller and to `items`.
            var room = GameRoom.Build(common, touchObj, items, merge);
            Add<GameSceneController>(controllerObj,
                ("ItemsProvider", items),
                ("MergeSlotsController", merge),
                ("PlaySlotsController", room.PlaySlots),
                ("CoinSpawner", room.Coins));

            // Awakes run in this order. AppManager, the master tables and the controller come
            // before the camera, the UI and the board.
            Activate(common.AppManager, master, controllerObj, common.Camera, common.Canvas, common.EventSystem,
                touchObj, itemsObj, board, trash);
            // This is a separate call, so every room Awake runs after the board's, in the order
            // that GameRoom gives in Roots.
            Activate(room.Roots);
            return room;
        }
    }
}
