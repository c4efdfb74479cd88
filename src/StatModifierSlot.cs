/*
 * Serializable pairing of a stat modifier with a 0 to 1 chance, plus an Inspector-hidden tag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StatModifierSlot
{
    [HideInInspector]
    public string _equipModifierTag;

    public ScriptableStatModifier _equipModifier;
    [Range(0, 1)]
    public float _modifierChance;
}
