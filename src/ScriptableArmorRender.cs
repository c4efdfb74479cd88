/*
 * Holds an array of RaceArmorRender entries; chestpiece, helm and leggings assets point to it for
 * their render pieces.
 */
using UnityEngine;

// CONTAINS ARMOR METAL MESH DISPLAYS
[CreateAssetMenu(fileName = "armorRender_", menuName = "ScriptableObjects/Item/Equipment/RenderDisplayData", order = 0)]
public class ScriptableArmorRender : ScriptableObject
{
    [Header("Armor Render Display")]
    public RaceArmorRender[] _raceArmorRenders;

    public void OnValidate()
    {
        
    }
}
