/*
 * Equipment asset for shields: block threshold, combat element, and the mesh, texture and colour
 * adjustment used to show it.
 */
using UnityEngine;

// SHIELD ITEM - WEAPONS ARE NOW SEPARATE SCRIPT CLASS...
[CreateAssetMenu(fileName = "shield_", menuName = "ScriptableObjects/Item/Equipment/Shield", order = 5)]
public class ScriptableShield : ScriptableEquipment
{
    [Header("Shield Parameters")]
    public int _blockDamageThreshold;
    public ScriptableCombatElement _elementType;

    [Header("Shield Visuals")]
    public Mesh _shieldMesh;
    public Texture _shieldTexture;
    public ColorAdjustShader_Profile _textureColorAdjust;

    /// <summary>
    /// Runs the equipment base validation.
    /// </summary>
    public override void OnValidate()
    {
        base.OnValidate();
    }

}
