using UnityEngine;

public class CameraFunction : MonoBehaviour
{
    public static CameraFunction _current;

    [Header("Camera Params")]
    public Camera _cam;
    public Camera _fogInSceneCamera;
    public GameObject _cameraTarget;
    public float _cache_playerCamAdjust;
    public float _cam_screenshakeAvg = 1f;

    public void Awake()
    {
        _current = this;

        if (_cam == null)
            _cam = GetComponentInChildren<Camera>();
    }

    public void Init_OutOfSafetyZoneEffects()
    {
    }

    public void Handle_FreezeCamRotation(bool _freeze, float _time, bool _lockPitch)
    {
    }
}
