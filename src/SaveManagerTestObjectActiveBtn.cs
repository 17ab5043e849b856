/*
 * Toggles the target GameObject on each button click. The decision reads activeInHierarchy, so
 * while a parent is inactive every click sets the object active.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public sealed class SaveManagerTestObjectActiveBtn : MonoBehaviour
{
    [SerializeField]
    private Button btn = default;
    [SerializeField]
    private GameObject obj = default;

    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        obj.SetActive(!obj.activeInHierarchy);
    }
}
