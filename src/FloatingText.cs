/*
 * Spawns a FloatingValue that follows a networked object.
 */
using Mirror;
using UnityEngine;

public static class FloatingText
{
    public static FloatingValue SpawnFloatingText(TextDamageInfo _info, NetworkIdentity _followID, float _scale, float _speed)
    {
        FloatingValue _floatValue = new GameObject("FloatingValue").AddComponent<FloatingValue>();
        _floatValue._value = _info._value;
        _floatValue._setFollowObject = _followID.transform;
        _floatValue._floatTextSpeed = _speed;
        _floatValue.transform.localScale = Vector3.one * _scale;
        return _floatValue;
    }
}
