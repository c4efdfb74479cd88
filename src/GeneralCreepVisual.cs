/*
 * Groups a creep's serializable visual settings: scale, shadow scale, death despawn delay, health
 * bar and marker offsets, and blood and gib effect sizes and colors. Header and Space only arrange
 * fields in the Inspector and change no behavior.
 */
using UnityEngine;

[System.Serializable]
public class GeneralCreepVisual
{
    public float _creepVisualScale;
    public float _shadowProjectionScale;

    [Space]
    public float _deathAnimDespawnTime;

    [Header("UI")]
    public bool _showHealthBar;
    public float _healthBarYPosition;
    public Vector3 _healthBarSize;

    [Space]
    public float _targeterOffset;
    public float _lockonArrowOffset;
    public float _aggroiconYPosition;

    [Header("Blood / Gibs")]
    public float _bloodEffectSize;
    public float _gibEffectSize;
    public bool _canGib;

    [Space]
    public Color _creepBloodColor;
    public Color _creepBloodSubColor;
    public Color _creepGibColor;
    public Color _creepGibSubColor;
}
