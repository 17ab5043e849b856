/*
 * Serializable list of slot offsets, one Vector2 for each slot in order.
 */
using UnityEngine;
[System.Serializable]
public class Vector2SlotLayoutMap
{
    [SerializeField]
    public Vector2[] Pos;
}
