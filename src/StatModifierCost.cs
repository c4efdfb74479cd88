using System;
using UnityEngine;

// Serializable class to bridge the gap between video game stat scaling and item modification crafting.
[System.Serializable]
public class StatModifierCost
{
    public ScriptableItem _scriptItem;
    public int _scriptItemQuantity;
}
