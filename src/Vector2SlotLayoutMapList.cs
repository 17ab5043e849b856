/*
 * Project asset, created from the Create menu, that holds several slot offset maps.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "ScriptableObject/Vector2SlotLayoutMapList")]
public class Vector2SlotLayoutMapList : ScriptableObject
{
    [SerializeField]
    public Vector2SlotLayoutMap[] LayoutList;
}
