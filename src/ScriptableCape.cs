/*
 * Armour asset for capes, adding only a mesh to the shared armour fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "cape_", menuName = "ScriptableObjects/Item/Equipment/Armor/Cape", order = 3)]
public class ScriptableCape : ScriptableArmor
{
    [Header("Cape Params")]
    public Mesh _capeMesh;

    public override void OnValidate()
    {
    }
}
