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
}
