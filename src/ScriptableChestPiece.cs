/*
 * Armour asset for chestpieces, bundling chest, robe-skirt and arm-cuff render assets with their
 * textures, plus collar, shoulder-pad and overlay settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "chestPiece_", menuName = "ScriptableObjects/Item/Equipment/Armor/Chestpiece", order = 1)]
public class ScriptableChestpiece : ScriptableArmor
{
    /// <summary>
    /// Says which shoulders carry the pad mesh. It is stored as a byte, and None comes first, so it
    /// is the default.
    /// </summary>
    public enum ShoulderPadDisplayType : byte
    {
        None,
        Both,
        Left,
        Right
    }
    [Header("Chestpiece Params")]
    // LEG BLINGS:
    public Texture _legOverlayTexture; // HIPS TRIM RIBBON

	// BOOBS!!!
	public Texture _boobOverrideTexture;
	public bool _lockBoobs;
	public bool _disableJiggleBoobBones;

	[Header("Collar Display")]
	// NECK COLLAR:
	public Mesh _neckCollarMesh;
	public Texture _neckCollarTexture;

	/// <summary>
	/// Each render asset here is paired with the texture for that piece.
	/// </summary>
	[Header("Chestpiece Render Display")]
	// CHEST METAL RENDERER
	public ScriptableArmorRender _chestRenderDisplay;
    public Texture _chestRenderTexture;
	public Texture _chestRenderBoobTexture;

	[Header("Robeskirt Display")]
	// SKIRT METAL RENDERER
	public ScriptableArmorRender _robeSkirtRender;
	public Texture _robeSkirtTexture;

	[Header("Arms Display")]
	// ARM METAL RENDERER
	public ScriptableArmorRender _armCuffRender;
	// ARM COLOR
	public bool _textureArms;

	[Header("Shoulderpad Display")]
	// SHOULDER PAD MESH RENDERER
	public ShoulderPadDisplayType _shoulderPadDisplayType;
	public Mesh _shoulderpadMesh;
	public Texture _shoulderpadTexture;
    /// <summary>
    /// Validation adds nothing beyond the base armour.
    /// </summary>
    public override void OnValidate()
    {
    }

}
