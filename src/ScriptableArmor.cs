/*
 * Base for worn armour, holding the texture and colour-adjust settings that item drops apply.
 */
using UnityEngine;

public class ScriptableArmor : ScriptableEquipment
{
    [Header("Armor Visuals")]
    public Texture _armorTexture;
    public bool _canDyeArmor;
    public ColorAdjustShader_Profile _colorAdjustParams;

    public override void OnValidate()
    {
    }
}
