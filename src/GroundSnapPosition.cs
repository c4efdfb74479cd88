/*
 * Stores serialized ground-detection and snapping settings and a public hit normal; the per-frame
 * method holds no code, so nothing here moves or rotates the target transform.
 */
using UnityEngine;

public class GroundSnapPosition : MonoBehaviour
{
    [SerializeField] private Transform _transformObject;
    [SerializeField] private Renderer _objectRend;
    [SerializeField] private float _groundDetectRadius;
    [SerializeField] private float _groundDetectLength;
    [SerializeField] private float _groundDetectionAdjust;
    [SerializeField] private Vector3 _snapPositionAdjust;
    [SerializeField] private bool _snapToGround;
    [SerializeField] private bool _applyRotationAngle;
    [SerializeField] private bool _useLocalPosition;
    [SerializeField] private bool _useLocalRotation;  

    public Vector3 _hitPointNormal;

    public void Update()
    {
    }
}
