/*
 * Pairs an item asset with a drop chance and a drop quantity.
 */
using UnityEngine;

[System.Serializable]
public class ItemDrop
{
    [HideInInspector] public string _itemTag;
    public ScriptableItem _item;
    /// <summary>
    /// Range limits only Inspector edits to 0–1 here and to 1–20 below, so values set from code are
    /// not clamped.
    /// </summary>
    [Range(0f, 1f)] public float _dropChance;
    [Range(1, 20)] public int _dropQuantity;
}
