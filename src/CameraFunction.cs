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

    public void Awake()
    {
        _current = this;

        if (_cam == null)
            _cam = GetComponentInChildren<Camera>();
    }

    // The mouse's horizontal movement turns the camera at the settings' sensitivity, and the local player faces its way;
    // the camera follows it from behind and above, looking at it.
    public void LateUpdate()
    {
        if (Player._mainPlayer == null)
            return;

        SettingsProfile _settings = SettingsManager._current._settingsProfile;
        _cameraYaw += Input.GetAxis("Mouse X") * _settings._cameraSensitivity * (_settings._invertXAxis ? -1f : 1f);
        Transform _target = Player._mainPlayer.transform;
        _target.rotation = Quaternion.Euler(0f, _cameraYaw, 0f);
        transform.position = _target.position - _target.forward * _followDistance + Vector3.up * (_followHeight + _cache_playerCamAdjust);
        transform.LookAt(_target.position + Vector3.up);
    }

    public void Init_OutOfSafetyZoneEffects()
    {
    }

    public void Handle_FreezeCamRotation(bool _freeze, float _time, bool _lockPitch)
    {
    }
}
