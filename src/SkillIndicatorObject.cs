/*
 * A ground-target skill indicator's shape: its range, radius and scale, how it predicts the cast vector, and whether it is laid flat.
 */
using UnityEngine;

[System.Serializable]
public class SkillIndicatorObject
{
    public enum AbilityVectorPredictor
    {
        TARGETED,
        DIRECTION_ARROW
    }

    [Header("Indicator")]
    public AbilityVectorPredictor _vPredictor;
    public float _maxRange;
    public float _maxRadius;
    public float _indic_RadiusScale;
    public bool _hasRotations;
}
