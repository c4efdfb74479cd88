/*
 * Checks and placement for ground-targeted abilities: whether one may be activated or cast, and its position kept within range.
 */
using UnityEngine;

public static class CombatHelper
{
    public static bool _isOnCooldown;

    public static bool Check_CanActivateAbility(Player _player, SkillIndicatorObject _skillIndicator, SkillControlType _iType, bool _onCooldown)
    {
        return !_onCooldown;
    }

    public static bool Check_CanCastAbility(Player _player, SkillIndicatorObject _skillIndicator, SkillControlType _iType, string _abilityName, bool _onCooldown)
    {
        return !_onCooldown && !string.IsNullOrEmpty(_abilityName);
    }

    // the target position, pulled back toward the origin to lie within the indicator's max range
    public static Vector3 AbilityRange(SkillIndicatorObject _skillIndicator, Vector3 _origin, Vector3 _target)
    {
        Vector3 _offset = _target - _origin;
        if (_offset.magnitude > _skillIndicator._maxRange)
            _offset = _offset.normalized * _skillIndicator._maxRange;

        return _origin + _offset;
    }
}
