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
    public float _followDistance = 6f;
    public float _followHeight = 3f;
    public float _cameraYaw;
    public float _cameraSmoothing;
    public Vector2 _cameraOffset;

    public void Awake()
    {
        _current = this;

        if (_cam == null)
            _cam = GetComponentInChildren<Camera>();
    }

    // The mouse's horizontal movement turns the camera at the settings' sensitivity, and the local player faces its way;
    // the camera follows it from behind and above, shifted by the settings' offset and easing in over their smoothing
    // time, looking at it.
    public void LateUpdate()
    {
        if (Player._mainPlayer == null)
            return;

        SettingsProfile _settings = SettingsManager._current._settingsProfile;
        _cameraYaw += Input.GetAxis("Mouse X") * _settings._cameraSensitivity * (_settings._invertXAxis ? -1f : 1f);
        Transform _target = Player._mainPlayer.transform;
        _target.rotation = Quaternion.Euler(0f, _cameraYaw, 0f);
        Vector3 _shift = _target.right * _cameraOffset.x + Vector3.up * _cameraOffset.y;
        Vector3 _goal = _target.position - _target.forward * _followDistance + Vector3.up * (_followHeight + _cache_playerCamAdjust) + _shift;
        transform.position = Vector3.Lerp(transform.position, _goal, _cameraSmoothing > 0f ? Time.deltaTime / _cameraSmoothing : 1f);
        transform.LookAt(_target.position + Vector3.up + _shift);
    }

    public void Init_OutOfSafetyZoneEffects()
    {
    }

    public void Handle_FreezeCamRotation(bool _freeze, float _time, bool _lockPitch)
    {
    }
}
