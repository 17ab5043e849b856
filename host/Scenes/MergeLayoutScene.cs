/*
 * Builds the merge-layout scene: the shared objects, a "Center" marker, the slots from
 * LayoutScene.PlaceSlots, and a form whose controller gets the center transform and a slot count
 * field that starts at "1".
 */
using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>merge-layout</c>: MergeSlotLayoutTestContntroller with its InputField
    /// "Canvas/MergeSlotLayoutTest/SlotCount" (starting at 1) and the slots "Slots/Slot1..16" around "Center".
    /// </summary>
    public sealed class MergeLayoutScene : SceneBuilder
    {
        public override string Name => "merge-layout";

        public override void Build()
        {
            var common = CreateCommon();
            var center = Obj("Center", null, 0, -1);
            // The slot array is dropped; only the root is kept, so it can be activated.
            var (slotsRoot, _) = LayoutScene.PlaceSlots();

            var form = Obj("MergeSlotLayoutTest", common.Canvas, 0, 750);
            Add<MergeSlotLayoutTestContntroller>(form,
                ("CenterPos", center.transform),
                ("slotCountInput", InputField(form, "SlotCount", "1")));

            Activate(common.Camera, common.EventSystem, common.AppManager, center, slotsRoot, common.Canvas);
        }
    }
}
