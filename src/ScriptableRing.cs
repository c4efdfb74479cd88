/*
 * Armour asset for rings, adding nothing to the shared armour fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ring_", menuName = "ScriptableObjects/Item/Equipment/Armor/Ring", order = 4)]
public class ScriptableRing : ScriptableArmor
{
    public override void OnValidate()
    {
    }
}
