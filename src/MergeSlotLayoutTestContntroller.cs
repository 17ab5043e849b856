/*
 * Test controller that numbers every ItemSlot found in the scene by its index in the
 * FindObjectsOfType result. It registers them with a MergeSlotLayout around CenterPos using 0.1
 * margins, and re-runs UpdateSlots whenever the slot-count field changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeSlotLayoutTestContntroller : MonoBehaviour
{
    [SerializeField]
    private Transform CenterPos;

    [SerializeField]
    private InputField slotCountInput = default;

    [SerializeField]
    protected MergeSlotsController SlotsController;

    private MergeSlotLayout slotLayout;

    // Start is called before the first frame update
    void Start()
    {
        slotLayout = new MergeSlotLayout();
        var slots = Object.FindObjectsOfType<ItemSlot>();
        for(var i = 0 ; i < slots.Length ; i++)
        {
            slots[i].SetSlotID(i);
        }
        slotLayout.SetSlots(slots, CenterPos.position, 0.1f, 0.1f);
        // Lays the slots out for a count of 1 before any input arrives.
        slotLayout.UpdateSlots(1);

        slotCountInput.onValueChanged.AddListener(_ =>
        {
            var result = 0;
            // On unparsable text TryParse leaves result at 0, so the field turns red and
            // UpdateSlots(0) is still called.
            if(int.TryParse(slotCountInput.text, out result))
            {
                slotCountInput.GetComponent<Image>().color = Color.white;
            }
            else
            {
                slotCountInput.GetComponent<Image>().color = Color.red;
            }
            slotLayout.UpdateSlots(result);
        });
    }
}
