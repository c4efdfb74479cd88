/*
 * A serializable bundle of character stats: resource maxima and experience, offensive powers and
 * critical rates, and defenses with evasion. The constructor fills a subset of fields from its
 * arguments. Combine returns a copy with another bundle's values added after scaling.
 */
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
        // Zeroes every field first, so fields not assigned below (max health, experience, both
        // critical rates and evasion) start at 0.
        this = default;
        _attackPower = _attack;
        this._defense = _defense;
        _dexPower = _agility;
        _magicPower = _wisdom;
        _magicDefense = _faith;
        _maxStamina = _endurance;
        _maxMana = _spirit;
    }

    /// <summary>
    /// Works on a copy, since both structs are passed by value, so the caller sees the result only
    /// through the return value. Int fields are scaled, then truncated toward zero: 7 at scale 0.5
    /// adds 3, and -7 adds -3, while the three float rates keep their fractions.
    /// </summary>
    public static StatStruct Combine(StatStruct _stats, StatStruct _added, float _scale)
    {
        _stats._maxHealth += (int)(_added._maxHealth * _scale);
        _stats._maxMana += (int)(_added._maxMana * _scale);
        _stats._maxStamina += (int)(_added._maxStamina * _scale);
        _stats._experience += (int)(_added._experience * _scale);
        _stats._attackPower += (int)(_added._attackPower * _scale);
        _stats._dexPower += (int)(_added._dexPower * _scale);
        _stats._magicPower += (int)(_added._magicPower * _scale);
        _stats._criticalRate += _added._criticalRate * _scale;
        _stats._magicCriticalRate += _added._magicCriticalRate * _scale;
        _stats._defense += (int)(_added._defense * _scale);
        _stats._magicDefense += (int)(_added._magicDefense * _scale);
        _stats._evasion += _added._evasion * _scale;
        return _stats;
    }

    public int Server_AssignMaxHealth()
    {
        return _maxHealth;
    }
}
