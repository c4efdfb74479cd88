/*
 * Unity asset, made from the editor's Create menu, grouping the visual and audio effects for a
 * skill's charge and cast. It also holds a ground glyph's texture, rotation speed, spot angle,
 * intensity and color, plus per-sound pitch values.
 */
using UnityEngine;

/// <summary>
/// fileName sets the default name for new assets, and order places the entry within its menu group.
/// </summary>
[CreateAssetMenu(fileName = "castEffect_", menuName = "ScriptableObjects/Skill/Cast Effect Collection", order = 1)]
public class CastEffectCollection : ScriptableObject
{
	[Header("Cast Effect Collection")]
	public GameObject _chargeSkillEffect;

	public GameObject _castSkillEffect;

	[Header("Ground Glyph Display")]
	public Texture _channelGroundGlyphTexture;

	public float _channelGroundGlyphRotationSpeed;

	public float _groundGlyphSpotAngleSize;

	public float _groundGlyphIntensity;

	public Color _groundGlyphColor;

	[Header("Cast Effect Audio")]
	public AudioClip _channelSound;

	public AudioClip _castSound;

	public float _channelSoundPitch;

	public float _castSoundPitch;
}
