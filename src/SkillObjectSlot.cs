/*
 * Pairs a GameObject with a ConditionSlot under a hidden tag.
 */
using UnityEngine;

[System.Serializable]
public class SkillObjectSlot
{
    [HideInInspector] public string _skillObjectTag;
    public GameObject _skillObject;
    public ConditionSlot _skillObjectCondition;
}
