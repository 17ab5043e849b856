using UnityEngine;
using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>layout</c>: AutoLayoutSlotTestController with its InputFields under "Canvas/AutoLayoutSlotTest"
    /// ("Row", "Col", "MarginRight", "MarginBottom", "Matrix"; a 4 by 4 matrix of all 16 slots to start)
    /// and the slots "Slots/Slot1..16" laid out around "Center".
    /// </summary>
    public sealed class LayoutScene : SceneBuilder
    {
        public const int SLOTS = 16;

        public override string Name => "layout";

        public override void Build()
        {
            var common = CreateCommon();
            var center = Obj("Center", null, 0, -1);
            var (slotsRoot, slots) = PlaceSlots();

            var form = Obj("AutoLayoutSlotTest", common.Canvas, 0, 750);
            Add<AutoLayoutSlotTestController>(form,
                ("CenterPos", center.transform),
                ("rowInput", InputField(form, "Row", "4", -300, 0)),
                ("colInput", InputField(form, "Col", "4", -100, 0)),
                ("marginRightInput", InputField(form, "MarginRight", "0.1", 100, 0)),
                ("marginBottomInput", InputField(form, "MarginBottom", "0.1", 300, 0)),
                ("matrixInput", InputField(form, "Matrix", "1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16", 0, -150)),
                ("slots", slots));

            Activate(common.Camera, common.EventSystem, common.AppManager, center, slotsRoot, common.Canvas);
        }

        /// <summary>"Slots/Slot1..16", copies of the board's slot prefab (slot sprite).</summary>
        public static (GameObject root, ItemSlot[] slots) PlaceSlots()
        {
            var root = Obj("Slots");
            var slots = new ItemSlot[SLOTS];
            for (int i = 0; i < SLOTS; i++)
            {
                var slot = Place("Board/MergeSlot", root);
                slot.name = "Slot" + (i + 1);
                slots[i] = slot.GetComponent<ItemSlot>();
            }
            return (root, slots);
        }
    }
}
