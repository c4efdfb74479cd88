/*
 * Runs the settings menu. It holds a SettingsProfile saved as SettingsData.json in the persistent
 * data folder, together with the UI controls that edit it. It applies their values to quality
 * settings, the camera, the audio mixer and InputControlManager key bindings. Start fills the
 * resolution list and hooks control listeners, then loads; loading copies the profile into the
 * controls, saving copies the controls back, and both then apply video, audio and input values.
 * Rebinding is two-step: OnClick_KeybindButton arms a button, and the next key event in OnGUI
 * binds it and saves.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;

public class SettingsManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake and read by other code as the shared instance.
    /// </summary>
    public static SettingsManager _current;

    public MainMenuManager _mainMenuManager;
    private enum SettingsMenuSelection : byte { Video, Audio, Input, Network }
    
    [SerializeField] public Canvas _settingsMenuCanvas;
    [SerializeField] public MenuElement _settingsMenuElement;
    [SerializeField] public string _dataPath;
    [SerializeField] private SettingsMenuSelection _currentSettingsMenuSelection;
    public bool _isOpen;

    [Header("Save Profile")]
    public SettingsProfile _settingsProfile;
    public ControlInputProfile _controlsData;
    public string _controlsDataPath;
    public static System.Action UpdatedSettingsReference;

    #region - BEGIN VIDEO SETTINGS PARAMETERS -

    [Header("Video Settings Elements")]
    [SerializeField] public RectTransform _videoTabContent;
    [SerializeField] public MenuElement _videoTabElement;

    [SerializeField] public Toggle _fullScreenToggle;
    [SerializeField] public Dropdown _fullScreenResolutionDropdown;
    [SerializeField] public Dropdown _antiAliasingDropdown;
    [SerializeField] public Dropdown _textureFilterDropdown;
    [SerializeField] public Dropdown _textureQualityDropdown;
    [SerializeField] public Toggle _anisoTropicTexturingToggle;
    [SerializeField] public Toggle _vSyncToggle;

    [SerializeField] public Slider _cameraFieldOfViewSlider;
    [SerializeField] public Text _cameraFieldOfViewText;
    [SerializeField] public Slider _cameraSmoothingSlider;
    [SerializeField] public Slider _cameraHorizPosSlider;
    [SerializeField] public Slider _cameraVertPosSlider;
    [SerializeField] public Dropdown _cameraRenderDistanceDropdown;
    [SerializeField] public Text _cameraSmoothingText;
    [SerializeField] public Text _cameraHorizText;
    [SerializeField] public Text _cameraVertText;

    [SerializeField] public Toggle _cameraBitCrushShaderToggle;
    [SerializeField] public Toggle _cameraUnderwaterShaderToggle;
    [SerializeField] public Toggle _cameraShakeToggle;
    [SerializeField] public Toggle _disableWeaponGlowToggle;
    [SerializeField] public Toggle _jiggleBonesToggle;
    [SerializeField] public Toggle _limitProportionsToggle;
    [SerializeField] public Toggle _clearUnderClothesToggle;

    public Resolution[] _resolutions;
    /// <summary>
    /// Only resolutions at the current refresh rate; each dropdown option index maps directly into
    /// this list.
    /// </summary>
    public List<Resolution> _filteredResolutions;

    public Scr_QualityCrush[] _camCrushes;
    public MilkShake.Shaker[] _camShakes;

    public float _currentRefreshRate;
    /// <summary>
    /// Index in _filteredResolutions of the mode matching the current screen size.
    /// </summary>
    public int _currentResolutionIndex;

    #endregion
    #region - BEGIN AUDIO SETTINGS PARAMETERS -

    [Header("Audio Settings Elements")]
    [SerializeField] public RectTransform _audioTabContent;
    [SerializeField] public MenuElement _audioTabElement;
    [SerializeField] public AudioMixer _masterMixer;

    [SerializeField] public Slider _masterVolumeSlider;
    [SerializeField] public Slider _gameVolumeSlider;
    [SerializeField] public Slider _guiVolumeSlider;
    [SerializeField] public Slider _ambienceVolumeSlider;
    [SerializeField] public Slider _musicVolumeSlider;
    [SerializeField] public Slider _voiceVolumeSlider;
    [SerializeField] public Toggle _muteAllSoundToggle;
    [SerializeField] public Toggle _muteMusicToggle;

    #endregion
    #region - BEGIN INPUT SETTINGS PARAMETERS -

    [Header("Input Settings Elements")]
    public Dropdown _inputAxisTypeDropdown;
    [SerializeField] public RectTransform _inputTabContent;
    [SerializeField] public MenuElement _inputTabElement;

    [SerializeField] public Slider _cameraSensitivitySlider;
    [SerializeField] public Text _cameraSensitivityText;
    
    public Toggle _invertXAxisToggle;
    public Toggle _invertYCameraAxisToggle;

    public Dropdown _inputStrafeMode;
    public Toggle _inputStrafeWhileHoldingWeapon;
    public Toggle _inputStrafeWhileCastingOffensiveSkill;
    
    public float _bindKeyBuffer = 0.5f;
    [Space]
    [SerializeField] public KeyBindButton[] keyBindButtons;
    public KeyBindButton _currentKeyBindButton;

    public Event _keyEvent;
    /// <summary>
    /// True between a key bind button click and the next key event handled in OnGUI.
    /// </summary>
    public bool _waitingForKey;
    public KeyCode _pressedKey;

    #endregion
    #region - BEGIN NETWORK / UI SETTINGS PARAMETERS -

    [Header("Network / UI Settings Elements")]
    [SerializeField] public RectTransform _networkTabContent;
    [SerializeField] public MenuElement _networkTabElement;
    public Toggle _displayEnemyNameTags;
    public Toggle _networkDisplayHostTag;
    public Toggle _networkDisplayLocalNameTag;
    public Toggle _hideDungeonMinimap;
    public Toggle _networkFlagPvPOnMapEnter;
    public Toggle _hideFPSCounter;
    public Toggle _hidePingCounter;

    [Header("Audio")]
    [SerializeField] public AudioSource _keyBindPressAsrc;
    
    #endregion

    #region - SAVE / LOAD SETTINGS DATA FUNCTIONS -
    [ContextMenu("Save Settings Profile")]
    public void Save_SettingsData() {
        // Controls are copied into the profile before writing, so the file holds what the menu
        // shows; the Handle calls also apply those values.
        Bind_SettingsProfile(false);
        Handle_VideoParameters();
        Handle_AudioParameters();
        Handle_InputParameters();

        // Written as pretty-printed JSON, replacing any earlier file; key bindings are saved
        // separately by InputControlManager.
        File.WriteAllText(Path.Combine(_dataPath, "SettingsData.json"), JsonUtility.ToJson(_settingsProfile, true));
        InputControlManager.current.SaveInputData();
    }

    [ContextMenu("Load Settings Profile")]
    public void Load_SettingsData() {
        string _path = Path.Combine(_dataPath, "SettingsData.json");

        // A missing or unreadable file leaves the controls at their defaults.
        if(File.Exists(_path)) {
            try {
                // A null result keeps the current profile. JSON that cannot be parsed throws
                // ArgumentException, caught below, and the controls keep their values.
                _settingsProfile = JsonUtility.FromJson<SettingsProfile>(File.ReadAllText(_path)) ?? _settingsProfile;
                // Writing values into the controls fires their onValueChanged listeners, such as
                // the texture filter one, which writes back into the profile.
                Bind_SettingsProfile(true);
            } catch(System.ArgumentException _e) {
                Debug.LogWarning("Settings Profile unreadable, defaults kept: " + _e.Message);
            }
        }

        // Labels are refreshed from InputControlManager, then every Handle call applies the
        // controls, whether or not a file was read.
        Init_InputBindingButtons();
        Handle_VideoParameters();
        Handle_AudioParameters();
        Handle_InputParameters();
    }

    // Copies each control's value into the settings profile, or (on load) the profile's value into the control.
    private void Bind_SettingsProfile(bool _load) {
        // SettingsProfile is a reference type (it is null-checked and used with ??), so refs into
        // this alias write into _settingsProfile itself.
        SettingsProfile _profile = _settingsProfile;
        Bind(_textureFilterDropdown, ref _profile._textureFilterSetting, _load);
        Bind(_antiAliasingDropdown, ref _profile._antiAliasingSetting, _load);
        Bind(_textureQualityDropdown, ref _profile._textureQualitySetting, _load);
        Bind(_anisoTropicTexturingToggle, ref _profile._anisotropicTextureSetting, _load);
        Bind(_vSyncToggle, ref _profile._isVsync, _load);
        Bind(_cameraFieldOfViewSlider, ref _profile._cameraFieldOfView, _load);
        Bind(_cameraSmoothingSlider, ref _profile._cameraSmoothing, _load);
        Bind(_cameraHorizPosSlider, ref _profile._cameraHoriz, _load);
        Bind(_cameraVertPosSlider, ref _profile._cameraVert, _load);
        Bind(_cameraRenderDistanceDropdown, ref _profile._cameraRenderDistanceValue, _load);
        Bind(_cameraBitCrushShaderToggle, ref _profile._cameraBitCrushEnabled, _load);
        Bind(_cameraUnderwaterShaderToggle, ref _profile._cameraUnderwaterShaderEnabled, _load);
        Bind(_cameraShakeToggle, ref _profile._cameraShakeEnabled, _load);
        Bind(_disableWeaponGlowToggle, ref _profile._disableWeaponGlow, _load);
        Bind(_jiggleBonesToggle, ref _profile._disableJiggleBones, _load);
        Bind(_limitProportionsToggle, ref _profile._limitProportions, _load);
        Bind(_clearUnderClothesToggle, ref _profile._clearUnderClothes, _load);

        Bind(_masterVolumeSlider, ref _profile._masterVolume, _load);
        Bind(_gameVolumeSlider, ref _profile._gameVolume, _load);
        Bind(_guiVolumeSlider, ref _profile._guiVolume, _load);
        Bind(_ambienceVolumeSlider, ref _profile._ambienceVolume, _load);
        Bind(_musicVolumeSlider, ref _profile._musicVolume, _load);
        Bind(_voiceVolumeSlider, ref _profile._voiceVolume, _load);
        Bind(_muteAllSoundToggle, ref _profile._muteApplication, _load);
        Bind(_muteMusicToggle, ref _profile._muteMusic, _load);

        Bind(_inputAxisTypeDropdown, ref _profile._setGamepadType, _load);
        Bind(_cameraSensitivitySlider, ref _profile._cameraSensitivity, _load);
        Bind(_invertXAxisToggle, ref _profile._invertXAxis, _load);
        Bind(_invertYCameraAxisToggle, ref _profile._invertYAxis, _load);
        Bind(_inputStrafeMode, ref _profile._inputStrafeMode, _load);
        Bind(_inputStrafeWhileHoldingWeapon, ref _profile._inputStrafeWhileHoldingWeapon, _load);
        Bind(_inputStrafeWhileCastingOffensiveSkill, ref _profile._inputStrafeWhileCastingOffensiveSkill, _load);

        Bind(_displayEnemyNameTags, ref _profile._displayEnemyNameTags, _load);
        Bind(_networkDisplayHostTag, ref _profile._networkDisplayHostTag, _load);
        Bind(_networkDisplayLocalNameTag, ref _profile._networkDisplayLocalPlayerNameTag, _load);
        Bind(_hideDungeonMinimap, ref _profile._hideDungeonMinimap, _load);
        Bind(_networkFlagPvPOnMapEnter, ref _profile._flagPvPOnEnterMap, _load);
        Bind(_hideFPSCounter, ref _profile._hideFpsCounter, _load);
        Bind(_hidePingCounter, ref _profile._hidePingCounter, _load);
    }

    private static void Bind(Toggle _toggle, ref bool _value, bool _load) {
        // On load the control takes the stored value; on save the stored value takes the
        // control's.
        if(_load) _toggle.isOn = _value; else _value = _toggle.isOn;
    }

    private static void Bind(Slider _slider, ref float _value, bool _load) {
        if(_load) _slider.value = _value; else _value = _slider.value;
    }

    private static void Bind(Dropdown _dropdown, ref int _value, bool _load) {
        if(_load) _dropdown.value = _value; else _value = _dropdown.value;
    }
    #endregion
    #region - BEGIN CORE SCRIPT FUNCTIONS -
    public void Awake() {
        if(_current == null) {
            _current = this;
        } else {
            // A second instance destroys its whole game object, not only this component.
            Destroy(this.gameObject);
        }
    }
    public void Start() {
        // Runs first so the texture filter listener is attached before loading sets that dropdown.
        Init_ResolutionCache();

        _mainMenuManager = MainMenuManager._current;
        // The data path must be set before Load_SettingsData, which builds the file path from it.
        _dataPath = Application.persistentDataPath;
        Load_SettingsData();
    }

    public void Init_InputBindingButtons() {
        for(int i = 0; i < keyBindButtons.Length; i++) {
            // Each button's label shows the key InputControlManager currently holds for its
            // reference.
            KeyBindButton_SearchReference(keyBindButtons[i]);
        }
    }

    public void Set_SettingMenuSelectionIndex(int _index) {
        // Indexes map to 0 Video, 1 Audio, 2 Input, 3 Network; one tab is enabled, and an index
        // outside 0 to 3 enables none.
        _currentSettingsMenuSelection = (SettingsMenuSelection)_index;
        _videoTabElement.EnableElement(_currentSettingsMenuSelection == SettingsMenuSelection.Video);
        _audioTabElement.EnableElement(_currentSettingsMenuSelection == SettingsMenuSelection.Audio);
        _inputTabElement.EnableElement(_currentSettingsMenuSelection == SettingsMenuSelection.Input);
        _networkTabElement.EnableElement(_currentSettingsMenuSelection == SettingsMenuSelection.Network);
    }

    public void Open_SettingsMenu() {
        _isOpen = true;
        _settingsMenuElement.EnableElement(true);
    }
    public void Close_SettingsMenu() {
        _isOpen = false;
        // Closing clears the game's in-menu flag and saves every setting.
        GameManager._current._inMenu = false;
        _settingsMenuElement.EnableElement(false);
        Save_SettingsData();
    }

    public void Update() {
        // When the menu element signals _continueCoroutine while open, both flags are cleared,
        // marking the menu closed without saving.
        if(_settingsMenuElement._continueCoroutine && _isOpen) {
            _settingsMenuElement._continueCoroutine = false;
            _isOpen = false;
        }
    }

    public void Init_ResolutionCache() {
        _filteredResolutions = new List<Resolution>();

        _resolutions = UnityEngine.Screen.resolutions;

        _fullScreenResolutionDropdown.ClearOptions();
        // Refresh rates are truncated to whole numbers, so a 59.94 Hz display counts as 59 and
        // only matches other modes that truncate to 59.
        _currentRefreshRate = (int)UnityEngine.Screen.currentResolution.refreshRateRatio.value;

        for(int i = 0; i < _resolutions.Length; i++) {
            int setRefreshRateValue = (int)_resolutions[i].refreshRateRatio.value;
            //Apply Perferred Display Resolutions based on user's Refresh rate
            if((int)_resolutions[i].refreshRateRatio.value == _currentRefreshRate) {
                // Modes are listed in Screen.resolutions order, keeping each dropdown index equal
                // to its list index.
                _filteredResolutions.Add(_resolutions[i]);

                string option = _resolutions[i].width + " x " + _resolutions[i].height + "  " + setRefreshRateValue + "hz";
                _fullScreenResolutionDropdown.options.Add(new Dropdown.OptionData(option));
                if(_resolutions[i].width == Screen.width && _resolutions[i].height == Screen.height) {
                    // If no listed mode matches the current screen size, the index keeps its
                    // earlier value.
                    _currentResolutionIndex = _filteredResolutions.Count - 1;
                }

            }
        }
        _fullScreenResolutionDropdown.RefreshShownValue();
        //Set _fullScreenToggle on_value_change
        _fullScreenToggle.onValueChanged.AddListener((_isFullScreen) => Set_FullScreenToggle());

        //Set _fullScreenResolutionDropdown on_value_change
        _fullScreenResolutionDropdown.onValueChanged.AddListener((_index) => Set_Resolution(_index));

        //Set _textureFilterDropdown on_value_change
        _textureFilterDropdown.onValueChanged.AddListener((_index) => Set_TextureFilterToggle());

        // Applies the matched mode at startup, using the fullscreen toggle's current state.
        Set_Resolution(_currentResolutionIndex);
    }

    public void Set_FullScreenToggle() {
        // Screen.fullScreen is written only when it differs from the toggle.
        if(_fullScreenToggle.isOn != UnityEngine.Screen.fullScreen) {
            //Set True if _fullScreenToggle is switched on, otherwise set to False
            UnityEngine.Screen.fullScreen = _fullScreenToggle.isOn;
        }
    }

    public void Set_Resolution(int _index) {
        Resolution _selectedResolution = _filteredResolutions[_index];
        UnityEngine.Screen.SetResolution(_selectedResolution.width, _selectedResolution.height, _fullScreenToggle.isOn);
    }

    public void Set_TextureFilterToggle() {
        // Only records the choice in the profile; no quality setting changes here.
        _settingsProfile._textureFilterSetting = _textureFilterDropdown.value;
    }

    public void Handle_VideoParameters() {
        // Dropdown index n above 0 gives 2^n MSAA samples: 1 gives 2, 2 gives 4, 3 gives 8; index
        // 0 turns it off.
        QualitySettings.antiAliasing = _antiAliasingDropdown.value == 0 ? 0 : 1 << _antiAliasingDropdown.value;
        // The texture quality index becomes the mipmap limit, so higher indexes drop more top mip
        // levels.
        QualitySettings.globalTextureMipmapLimit = _textureQualityDropdown.value;
        QualitySettings.anisotropicFiltering = _anisoTropicTexturingToggle.isOn ? AnisotropicFiltering.ForceEnable : AnisotropicFiltering.Disable;
        QualitySettings.vSyncCount = _vSyncToggle.isOn ? 1 : 0;

        // Field of view shows as a whole number and the other camera values to two decimals: 72.6
        // shows 73, 1.234 shows 1.23.
        _cameraFieldOfViewText.text = _cameraFieldOfViewSlider.value.ToString("0");
        _cameraSmoothingText.text = _cameraSmoothingSlider.value.ToString("0.00");
        _cameraHorizText.text = _cameraHorizPosSlider.value.ToString("0.00");
        _cameraVertText.text = _cameraVertPosSlider.value.ToString("0.00");
        Apply_CameraParams();

        foreach(Scr_QualityCrush _crush in _camCrushes) {
            _crush.enabled = _cameraBitCrushShaderToggle.isOn;
        }
        foreach(MilkShake.Shaker _shaker in _camShakes) {
            _shaker.enabled = _cameraShakeToggle.isOn;
        }
    }

    public void Apply_CameraParams() {
        CameraFunction _camera = CameraFunction._current;
        // Without a CameraFunction instance the camera values are not applied until this runs
        // again.
        if(_camera == null) { return; }

        _camera._cam.fieldOfView = _cameraFieldOfViewSlider.value;
        _camera._cameraSmoothing = _cameraSmoothingSlider.value;
        _camera._cameraOffset = new Vector2(_cameraHorizPosSlider.value, _cameraVertPosSlider.value);
    }

    public void Recache_PlayerDisplayRaceModels() {
    }

    public void Handle_AudioParameters() {
        // Slider values go unchanged into the exposed mixer parameters.
        _masterMixer.SetFloat("_masterVolume", _masterVolumeSlider.value);
        _masterMixer.SetFloat("_gameVolume", _gameVolumeSlider.value);
        _masterMixer.SetFloat("_guiVolume", _guiVolumeSlider.value);
        _masterMixer.SetFloat("_ambienceVolume", _ambienceVolumeSlider.value);
        _masterMixer.SetFloat("_musicVolume", _musicVolumeSlider.value);
        _masterMixer.SetFloat("_voiceVolume", _voiceVolumeSlider.value);

        // Mute all silences through the listener volume, leaving mixer values intact.
        AudioListener.volume = _muteAllSoundToggle.isOn ? 0f : 1f;
        if(_muteMusicToggle.isOn) {
            // Runs after the music slider is applied, so muting overrides it with -80, the mixer's
            // lowest volume.
            _masterMixer.SetFloat("_musicVolume", -80f);
        }
    }

    public void Handle_InputParameters() {
        //This will sync Apply_KeyToProfile to ScriptableKeyBinds singleton
        for(int i = 0; i < keyBindButtons.Length; i++) {
            KeyBindButton keyBindButton = keyBindButtons[i];
            // Only rebindable buttons push their key into InputControlManager; Apply_KeyToProfile
            // changes nothing for references it does not list.
            if(keyBindButton._isRebindable) {
                switch(keyBindButton._inputReference){
                    case "MouseX":
                        break;
                    default:
                        Apply_KeyToProfile(keyBindButton, keyBindButton._inputReference);
                        break;
                }
                Apply_KeyToProfile(keyBindButton, keyBindButton._inputReference);
            }
        }

        // Without a profile the sensitivity is not recorded, though the key bindings above are
        // still applied.
        if(_settingsProfile == null) { return; }
        
        _settingsProfile._cameraSensitivity = _cameraSensitivitySlider.value;
    }

    public void OnClick_KeybindButton(int index) {
        KeyBindButton _keybindButton = keyBindButtons[index];
        _currentKeyBindButton = _keybindButton;
        _keyBindPressAsrc.Play();
        // Arms the button; OnGUI binds the next key event to it.
        _keybindButton.waitForKeyPress = true;
        _waitingForKey = true;
    }
    public void ResetAllInputs() {
        for(int i = 0; i < keyBindButtons.Length; i++) {
            keyBindButtons[i].Reset_BindKey();
        }
        // Each button resets its key first, then the keys are pushed into InputControlManager.
        Handle_InputParameters();
    }

    public void KeyBindButton_SearchReference(KeyBindButton _keybindButton) {
        //The key that the button's input reference points at in InputControlManager
        switch (_keybindButton._inputReference) {
        case "Keyboard_Interact":
            _keybindButton._keyBind = InputControlManager.current._interact.ToString();
            break;
        case "Keyboard_UseHotKey":
            _keybindButton._keyBind = InputControlManager.current._consumableSlot_0.ToString();
            break;
        }
        // Buttons whose reference is not listed keep their existing _keyBind text.
        _keybindButton._buttonLabel.text = _keybindButton._keyBind;
    }

    public void OnGUI() {
        _keyEvent = Event.current;

        // Any key event, press or release, completes the bind; the new key is applied and saved at
        // once.
        if(_waitingForKey && _keyEvent.isKey) {
            _pressedKey = _keyEvent.keyCode;
            _currentKeyBindButton._keyBind = _pressedKey.ToString();
            _currentKeyBindButton._buttonLabel.text = _currentKeyBindButton._keyBind;
            _currentKeyBindButton.waitForKeyPress = false;
            _waitingForKey = false;
            Handle_InputParameters();
            Save_SettingsData();
        }
    }
    
    public void Apply_KeyToProfile(KeyBindButton _keybindButton, string _inputRef) {
        //Bind Field key codes to a variable in ScriptableKeyBinds
        switch (_inputRef) {
        case "Keyboard_Interact":
            // Enum.Parse throws if the button text is not a KeyCode name.
            InputControlManager.current._interact = System.Enum.Parse<KeyCode>(_keybindButton._keyBind);
            break;
        case "Keyboard_UseHotKey":
            InputControlManager.current._consumableSlot_0 = System.Enum.Parse<KeyCode>(_keybindButton._keyBind);
            break;
        }
    }

    #endregion
}
