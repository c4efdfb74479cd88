/*
 * Armour asset for helms, with a render asset, an override mesh, a blend amount, and flags for
 * hiding hair, ears and misc.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "helm_", menuName = "ScriptableObjects/Item/Equipment/Armor/Helm", order = 0)]
public class ScriptableHelm : ScriptableArmor
{
    [Header("Helm Params")]
    public ScriptableArmorRender _helmRender;
    public Mesh _helmOverrideMesh;

	/// <summary>
	/// Inspector slider from 0 to 100.
	/// </summary>
	[Range(0f, 100f)]
	public float _blendHelmValue;

	// HAIR/EAR COVERING PARAMS
	public bool _useHelmHairDisplay;
	public bool _hideHair;
	public bool _hideEars;
	public bool _hideMisc;

    public override void OnValidate()
    {
    }
}
