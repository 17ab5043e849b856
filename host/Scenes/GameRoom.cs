using UnityEngine;
using UnityEngine.UI;

namespace Valsara.Host
{
    /// <summary>The room's parts that the game scene joins (see GameScene).</summary>
    public sealed class GameRoomParts
    {
        public GameObject[] Roots;
        public PlaySlotsController PlaySlots;
        public CoinSpawner Coins;
    }

    /// <summary>
    /// The room part of the `game` scene (y > 0): "Room", "PlaySlots" (3 play slots), "CharaMoveArea", "Charas"
    /// (CharaSpawner), "Coins" (CoinSpawner with "DropLeft"/"DropRight"), and on the canvas "Wallet", "SpeedUp"
    /// (SpeedUpManager with "Button", "Magnification", "Time"), "FieldText" (FieldTextProvider).
    /// </summary>
    public static class GameRoom
    {
        public const float PlaySlotY = 1.2f;
        public static readonly float[] PlaySlotX = { -1.6f, 0f, 1.6f };
        public static readonly Vector2[] DropAreas = { new Vector2(-1.4f, 3.4f), new Vector2(1.4f, 3.4f) };
        public static readonly Vector2 DropAreaSize = new Vector2(2.2f, 1.2f);

        /// <summary>Creates the room inactive; the caller activates <see cref="GameRoomParts.Roots"/> in order.</summary>
        public static GameRoomParts Build(SceneKit.Common common, GameObject touchController, ItemsProvider items,
                                          MergeSlotsController merge)
        {
            var canvas = common.CanvasComponent;

            var room = SceneKit.Obj("Room", null, 0, 2.5f);
            var floor = SceneKit.Add<SpriteRenderer>(SceneKit.Obj("Floor", room), ("sprite", SceneKit.Load<Sprite>("Room/floor")));
            // The zPoint at the room's top edge gives the room the depth of its back wall.
            SceneKit.Add<Room>(room, ("zPoint", SceneKit.Obj("ZPoint", room, 0, 2.5f).transform), ("renders", new[] { floor }));

            var moveArea = SceneKit.Obj("CharaMoveArea");
            var area = SceneKit.Add<CharaMoveArea>(moveArea, ("offsetTop", 1f));

            // UI parts are made under the sleeping canvas; those with an Awake are put to sleep themselves so
            // that they wake, as roots of the room, after the board.
            var wallet = SceneKit.Obj("Wallet", common.Canvas, -380, 880);
            var walletRect = SceneKit.Add<RectTransform>(wallet, ("sizeDelta", new Vector2(240, 80)));
            wallet.AddComponent<Image>();
            SceneKit.Text(wallet, "Text", "Wallet");

            var speedUp = Sleeping(SceneKit.Obj("SpeedUp", common.Canvas, 380, 880));
            var particle = SceneKit.Add<ParticleSystem>(SceneKit.Obj("SpeedUpParticle", null, 0, 2.5f));
            var speedUpManager = SceneKit.Add<SpeedUpManager>(speedUp,
                ("SpeedUpBtn", SceneKit.Button(speedUp, "Button", "Speed up")),
                ("SpeedUpMagnificationTxt", Below(SceneKit.Text(speedUp, "Magnification"), speedUp)),
                ("SpeedUpTimeTxt", Below(SceneKit.Text(speedUp, "Time"), speedUp)),
                ("BgParticle", particle));

            var fieldText = Sleeping(SceneKit.Obj("FieldText", common.Canvas));
            var textPrefab = SceneKit.Text(fieldText, "Text");
            textPrefab.gameObject.SetActive(false);
            var textProvider = SceneKit.Add<FieldTextProvider>(fieldText, ("textPrefab", textPrefab), ("canvas", canvas));

            var charas = SceneKit.Obj("Charas");
            var spawner = SceneKit.Add<CharaSpawner>(charas,
                ("CharasRoot", charas.transform),
                ("CharaPrefab", SceneKit.Load<Chara>("Chara/Chara")),
                ("ReaCharaPrefab", SceneKit.Load<Chara>("Chara/ReaChara")),
                ("SpeedUpManager", speedUpManager),
                ("charaMoveArea", area));

            var playSlots = SceneKit.Obj("PlaySlots");
            var slotSprite = SceneKit.Load<Sprite>("Board/slot");
            for (var i = 0; i < PlaySlotX.Length; i++)
            {
                var slot = SceneKit.Obj("PlaySlot" + (i + 1), playSlots, PlaySlotX[i], PlaySlotY);
                var focus = SceneKit.Obj("Focus", slot);
                SceneKit.Add<SpriteRenderer>(focus, ("sprite", SceneKit.Load<Sprite>("Board/slot_focus")));
                focus.SetActive(false);
                SceneKit.Add<PlaySlot>(slot,
                    ("Renderer", SceneKit.Add<SpriteRenderer>(slot, ("sprite", slotSprite))),
                    ("FocusObject", focus),
                    ("coinParticle", SceneKit.Add<ParticleSystem>(SceneKit.Obj("CoinParticle", slot))));
            }
            var playSlotsController = SceneKit.Add<PlaySlotsController>(playSlots,
                ("SlotsController", merge),
                ("CharaSpawner", spawner),
                ("SpeedUpManager", speedUpManager),
                ("textProvider", textProvider),
                ("UserTouchController", touchController.GetComponent<UserTouchController>()),
                ("ItemsProvider", items));
            SceneKit.Set(spawner, "SlotsController", playSlotsController);

            var coins = SceneKit.Obj("Coins");
            var dropAreas = new CoinDropArea[DropAreas.Length];
            for (var i = 0; i < DropAreas.Length; i++)
            {
                var drop = SceneKit.Obj(i == 0 ? "DropLeft" : "DropRight", coins, DropAreas[i].x, DropAreas[i].y);
                dropAreas[i] = SceneKit.Add<CoinDropArea>(drop,
                    ("collider2d", SceneKit.Add<BoxCollider2D>(drop, ("size", DropAreaSize))));
            }
            var coinSpawner = SceneKit.Add<CoinSpawner>(coins,
                ("coinPrefab", SceneKit.Load<Coin>("Coin/Coin")),
                ("dropAreas", dropAreas),
                ("collectedPosUI", walletRect),
                ("canvas", canvas));

            return new GameRoomParts
            {
                // The speed-up reads the settings in its Awake; the play slots register with it and the text
                // provider in theirs; the spawner's Start needs the move area's bounds.
                Roots = new[] { room, moveArea, particle.gameObject, speedUp, fieldText, playSlots, coins, charas },
                PlaySlots = playSlotsController,
                Coins = coinSpawner,
            };
        }

        /// <summary>Places a text just below its parent (in world units, whatever the canvas scale).</summary>
        private static Text Below(Text text, GameObject parent)
        {
            text.transform.position = parent.transform.position + new Vector3(0, -0.3f, 0);
            return text;
        }

        private static GameObject Sleeping(GameObject go)
        {
            go.SetActive(false);
            return go;
        }
    }
}
