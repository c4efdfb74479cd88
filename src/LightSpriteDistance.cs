/*
 * Fades, scales and turns a flare sprite by its distance from the camera, after other updates each
 * frame.
 */
using UnityEngine;

public class LightSpriteDistance : MonoBehaviour
{
	[SerializeField]private Transform _m_Camera;
	[SerializeField]private bool findMainCamera;
	
	[SerializeField]private Transform _flareSpriteTransform;
	[SerializeField]private SpriteRenderer _flareSpriteRenderer;
	[SerializeField]private float _minScale = 2;
	[SerializeField]private float _maxScale = 1;
	[SerializeField]private float _solidDistance = 25f;
	[SerializeField]private float _solidDistModifier = 100.0f;
	private Color _flareColor; // the sprite's own colour, which the opacity scales

	public void Awake()
	{
		_flareColor = _flareSpriteRenderer.color;
	}

	public void LateUpdate()
    {
		if (findMainCamera)
			_m_Camera = Camera.main.transform;

		var distance = Vector3.Distance(_m_Camera.position, transform.position);
		// Beyond _solidDistance the sprite is cleared; inside it, opacity is the remaining
		// distance divided by _solidDistModifier, so with 25 and 100 a camera 5 units away gives
		// 20 / 100 = 0.2, and 0.25 is the most reached.
		var dist = _solidDistance - distance;

		if(dist < 0)
        {
			_flareSpriteRenderer.color = Color.clear;
			return;
        }

		var opacity = dist / _solidDistModifier;

		opacity = Mathf.Clamp(opacity, 0f, 1f);
	
		_flareSpriteRenderer.color = _flareColor * opacity;

		float flareScale = _minScale - Mathf.Clamp(distance / (_solidDistance / (_minScale / _maxScale)), _minScale - _maxScale, 0f);
        _flareSpriteTransform.localScale = new Vector3(flareScale, flareScale, flareScale);
        // Points the sprite's forward from the camera toward the light so that it faces the
        // viewer.
        _flareSpriteTransform.forward = transform.position - _m_Camera.position;
	}
}
