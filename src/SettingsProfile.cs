/*
 * Holds every user setting as serializable values in four groups: video and camera, audio volumes
 * and mutes, input and gamepad options, and network and UI display toggles. Several choices are
 * stored as plain integers rather than enums, so their meaning rests with the code that reads
 * them.
 */
using UnityEngine;

[System.Serializable]
public class SettingsProfile
{
    [Header("Video Settings")]
    public int _textureFilterSetting;
    public int _antiAliasingSetting;
    public int _textureQualitySetting;
    public bool _anisotropicTextureSetting;
    public bool _isVsync;
    public float _cameraFieldOfView;
    public float _cameraSmoothing;
    public float _cameraHoriz;
    public float _cameraVert;
    public int _cameraRenderDistanceValue;
    public bool _cameraBitCrushEnabled;
    public bool _cameraUnderwaterShaderEnabled;
    public bool _cameraShakeEnabled;
    public bool _disableWeaponGlow;
    public bool _disableJiggleBones;
    public bool _limitProportions;
    public bool _clearUnderClothes;

    [Header("Audio Settings")]
    public float _masterVolume;
    public float _gameVolume;
    public float _guiVolume;
    public float _ambienceVolume;
    public float _musicVolume;
    public float _voiceVolume;
    public bool _muteApplication;
    public bool _muteMusic;
    public bool _fadeMusicOutOfWindow;

    [Header("Input Settings")]
    public int _setGamepadType;
    public float _cameraSensitivity;
    public bool _invertXAxis;
    public bool _invertYAxis;
    public int _inputStrafeMode;
    public bool _inputStrafeWhileHoldingWeapon;
    public bool _inputStrafeWhileCastingOffensiveSkill;

    [Header("Network / UI Settings")]
    public bool _displayEnemyNameTags;
    public bool _networkDisplayHostTag;
    public bool _networkDisplayLocalPlayerNameTag;
    public bool _hideDungeonMinimap;
    public bool _flagPvPOnEnterMap;
    public bool _hideFpsCounter;
    public bool _hidePingCounter;
}
