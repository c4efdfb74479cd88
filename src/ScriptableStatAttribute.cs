/*
 * An asset created from the editor's asset menu that pairs an attribute name with its modifier
 * data.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "statAttribute_", menuName = "ScriptableObjects/Game Logic/Stat Attribute", order = 1)]
public class ScriptableStatAttribute : ScriptableObject
{
    [Header("Stat Attribute")]
    public string _attributeName;
    public AttributeModifierStruct _attributeModifier;
}
