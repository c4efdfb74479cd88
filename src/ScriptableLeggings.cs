/*
 * Armour asset for leggings, with up to four render-and-texture pairs and flags that limit
 * texturing to the upper leg or add the feet.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "leggings_", menuName = "ScriptableObjects/Item/Equipment/Armor/Leggings", order = 2)]
public class ScriptableLeggings : ScriptableArmor
{
	/// <summary>
	/// Each render asset is paired with the texture on the line below it.
	/// </summary>
	[HeaderAttribute("Leggings Params")]
	public ScriptableArmorRender _legPieceRender_01;
	public Texture _legPieceTexture_01;

	[Space]
	public ScriptableArmorRender _legPieceRender_02;
	public Texture _legPieceTexture_02;

	[Space]
	public ScriptableArmorRender _legPieceRender_03;
	public Texture _legPieceTexture_03;

	[Space]
	public ScriptableArmorRender _legPieceRender_04;
	public Texture _legPieceTexture_04;

	[Space]
	public bool _textureUpperLegOnly;
	public bool _textureFeet;

    public override void OnValidate()
    {
    }

}
