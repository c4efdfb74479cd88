/*
 * Spawns a FloatingValue that follows a networked object: one from the pool of the object's world-space
 * canvas over it (a hundredth of a metre to its unit), else a copy of the start's prefab there, showing
 * the value in the colour that its FloatTextColor names.
 */
using Mirror;
using UnityEngine;

public static class FloatingText
{
    public static FloatingValue _floatValuePrefab;

    public static FloatingValue SpawnFloatingText(TextDamageInfo _info, NetworkIdentity _followID, float _scale, float _speed)
    {
        Transform _canvas = _followID.transform.Find("_floatTextCanvas");
        if (_canvas == null)
        {
            _canvas = new GameObject("_floatTextCanvas").transform;
            _canvas.SetParent(_followID.transform, false);
            _canvas.localPosition = new Vector3(0f, 2f, 0f);
            _canvas.localScale = Vector3.one * 0.01f;
        }
        // one gone back to the pool (inactive in the canvas) is used again
        FloatingValue _floatValue = System.Array.Find(_canvas.GetComponentsInChildren<FloatingValue>(true), _pooled => !_pooled.gameObject.activeSelf);
        if (_floatValue != null)
            _floatValue.gameObject.SetActive(true);
        else
            _floatValue = Object.Instantiate(_floatValuePrefab, _canvas);
        _floatValue._value = _info._value;
        _floatValue._textMesh.text = "" + _info._value;
        _floatValue._textMesh.colorGradientPreset = _floatValue._floatGradients[(int)_info._floatTextColor];
        _floatValue._setFollowObject = _followID.transform;
        _floatValue._floatTextSpeed = _speed;
        _floatValue.transform.localScale = Vector3.one * _scale;
        return _floatValue;
    }
}
