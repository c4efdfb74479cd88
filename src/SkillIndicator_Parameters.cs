/*
 * Configures a skill indicator: texture and mesh, confirm and deny colors, distance measuring and
 * a deny threshold, a layer mask, a clamp axis and an angle-snap flag.
 */
using UnityEngine;

[System.Serializable]
public class SkillIndicator_Parameters
{
    [Header("Display")]
    public Texture _indicatorTexture;
    public Mesh _indicatorMesh;
    public Color _confirmColor;
    public Color _denyColor;

    [Header("Distance Calculation")]
    public bool _measureDistanceFromPlayer;
    public float _distanceToDeny;

    [Header("Logic")]
    public LayerMask layerMask;
    public Vector3 _clampAngleAxis;
    public bool _snapAngle;
    public LayerMask _terrLayer;
    public LayerMask _stairLayer;

    [Header("Indicated Ability")]
    public SkillIndicatorObject _skillIndicator;
    public SkillControlType _iType;
    public AbilityInputContext _IC;
    public string _abilityName;
    public Vector3 _playerPos;
    public bool _isOBJInView;
}
