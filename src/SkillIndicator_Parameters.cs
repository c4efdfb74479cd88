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
}
