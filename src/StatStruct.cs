using System;
using UnityEngine;

//globally accessable statStruct.
[System.Serializable]
public struct StatStruct
{
    // ------------ Main Stats ------------

    public int _maxHealth;
    public int _maxMana;
    public int _maxStamina;
    public int _experience;

    // ------------ Offensive Stats ------------
    [Space]
    public int _attackPower;
    public int _dexPower;
    public int _magicPower;

    [Space]
    [Range(0, 1)]
    public float _criticalRate;

    [Range(0, 1)]
    public float _magicCriticalRate;

    // ------------ Defensive Stats ------------
    [Space]
    public int _defense;
    public int _magicDefense;

    [Range(0, 1)]
    public float _evasion;

    public StatStruct(float _moveSpeed, int _attack, int _defense, int _speed, int _agility, int _wisdom, float _casting, int _faith, int _endurance, int _spirit)
    {
        this = default;
        _attackPower = _attack;
        this._defense = _defense;
        _dexPower = _agility;
        _magicPower = _wisdom;
        _magicDefense = _faith;
        _maxStamina = _endurance;
        _maxMana = _spirit;
    }

    public static StatStruct Combine(StatStruct _a, StatStruct _b, float _scale)
    {
        _a._maxHealth += (int)(_b._maxHealth * _scale);
        _a._maxMana += (int)(_b._maxMana * _scale);
        _a._maxStamina += (int)(_b._maxStamina * _scale);
        _a._experience += (int)(_b._experience * _scale);
        _a._attackPower += (int)(_b._attackPower * _scale);
        _a._dexPower += (int)(_b._dexPower * _scale);
        _a._magicPower += (int)(_b._magicPower * _scale);
        _a._criticalRate += _b._criticalRate * _scale;
        _a._magicCriticalRate += _b._magicCriticalRate * _scale;
        _a._defense += (int)(_b._defense * _scale);
        _a._magicDefense += (int)(_b._magicDefense * _scale);
        _a._evasion += _b._evasion * _scale;
        return _a;
    }

    public int Server_AssignMaxHealth()
    {
        return _maxHealth;
    }
}
