/*
 * Serializable settings that give hue slider sprites and paired bounds for body color, body-shape
 * weights and audio pitch.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterParamsGroup
{
	[Header("Color")]
	public Sprite _bodyHueSliderSprite;

	public Sprite _miscHueSliderSprite;

	/// <summary>
	/// Each Vector2 below holds two bounds in its x and y components.
	/// </summary>
	[Space]
	public Vector2 _bodyHueRange;

	public Vector2 _bodyBrightnessRange;

	public Vector2 _bodyContrastRange;

	public Vector2 _bodySaturationRange;

	[Header("Weights")]
	public Vector2 _headWidthRange;

	public Vector2 _headModRange;

	public Vector2 _heightRange;

	public Vector2 _widthRange;

	public Vector2 _torsoRange;

	public Vector2 _boobRange;

	public Vector2 _armRange;

	public Vector2 _bellyRange;

	public Vector2 _bottomRange;

	[Header("Audio")]
	public Vector2 _pitchRange;
}
