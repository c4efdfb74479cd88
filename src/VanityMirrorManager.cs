using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class VanityMirrorManager : MonoBehaviour {

    public static VanityMirrorManager _current;

    public Transform _raceModelDisplayContainer;

    public ScriptablePlayerRace _scriptRace;
    public PlayerRaceModel _setRaceModel;
    public RaceModelEquipDisplay _eD;
    public PlayerVisual _pVisual;

    [Header("Vanity Mirror Management")]
    [SerializeField] MenuElement _menuElement;
    [SerializeField] Button _applyAppearanceButton;
    [SerializeField] Text _illusionStoneQuantityCounter;
    [SerializeField] Text _appearanceCostCounter;
    [SerializeField] Toggle _clothesOffToggle;

    public int _currentAppearanceCost;
    public int _illusionStoneCount;

    public bool _isOpen;

    public bool _isRotatingDisplay;
    public float _rotationValue;

    public bool _clothesOff;
    public bool _changedColor;
    public bool _changedHead;
    public bool _changedBody;

    public bool _initOpenWindow;

    [Header("Customization Tabs")]
    [SerializeField] MenuElement[] _customizationTabs;
    [SerializeField] int _currentCustomizationTab;

    [Header("Color Customization")]
    [SerializeField] Image _bodyHueSliderImage;
    [SerializeField] Image _hairHueSliderImage;
    [SerializeField] Text _colorMiscTag;
    [SerializeField] Slider _hueSlider;
    [SerializeField] Slider _brightnessSlider;
    [SerializeField] Slider _contrastSlider;
    [SerializeField] Slider _saturationSlider;
    [Space]
    [SerializeField] Toggle _hairIsBodyColorToggle;
    [SerializeField] Slider _hairHueSlider;
    [SerializeField] Slider _hairBrightnessSlider;
    [SerializeField] Slider _hairContrastSlider;
    [SerializeField] Slider _hairSaturationSlider;
    [SerializeField] Slider _miscHueSlider;
    [SerializeField] Slider _miscBrightnessSlider;
    [SerializeField] Slider _miscContrastSlider;
    [SerializeField] Slider _miscSaturationSlider;

    [Header("Body Customization")]
    [SerializeField] Slider _bodySlider_height;
    [SerializeField] Slider _bodySlider_width;
    [SerializeField] Slider _bodySlider_armWidth;
    [SerializeField] Slider _bodySlider_chestSize;
    [SerializeField] Slider _bodySlider_bellySize;
    [SerializeField] Slider _bodySlider_bottomWidth;
    [SerializeField] Toggle _leftHandedToggle;
    [SerializeField] Image _chestIcon;
    [SerializeField] Sprite _boobIcoSprite;
    [SerializeField] Sprite _torsoIcoSprite;

    public bool _displayBoobs;

    [Header("Head Customization")]
    [SerializeField] GameObject _earSelectorObj;
    [SerializeField] GameObject _mouthSelectorObj;
    [SerializeField] Text _miscTag;
    [SerializeField] Slider _headSlider_headWidth;
    [SerializeField] Slider _headSlider_muzzle;

    [Header("Audio")]
    [SerializeField] Slider _voicePitchSlider;

    public void Awake() {
        _current = this;
    }
    public void Update() {
        if (_isOpen) {
            if (_setRaceModel != null) {
                Handle_RaceModelViewport();
            }
        }
    }

    public IEnumerator Init_MenuElement() {
        Apply_RaceModelDisplayParams();
        UIManager._current.Open_MenuElement(_menuElement);
        _isOpen = true;
        yield return new WaitForSeconds(.1f);
        VanityMirror _vM = UIManager._current._activeVanityMirror;
        _setRaceModel = _vM._raceModel[PlayerDataManager._current._currentPlayerSlot];
    }

    #region ~~~ Character Viewport Management ~~~
    public void Handle_RaceModelViewport() {
        if (_isRotatingDisplay) {
            _setRaceModel.transform.Rotate(Vector3.up * _rotationValue * Time.deltaTime);
        }
    }
    #endregion
    #region ~~~ Button Management ~~~
    public void Set_CustomizationTab(int _index) {
        _currentCustomizationTab = _index;
        for (int i = 0; i < _customizationTabs.Length; i++) {
            _customizationTabs[i]._canvasGroup.alpha = 0f;
            _customizationTabs[i]._canvasGroup.interactable = false;
            _customizationTabs[i]._canvasGroup.blocksRaycasts = false;
            _customizationTabs[i]._isActive = false;
            if (i == _index) {
                _customizationTabs[i]._canvasGroup.alpha = 1f;
                _customizationTabs[i]._canvasGroup.interactable = true;
                _customizationTabs[i]._canvasGroup.blocksRaycasts = true;
                _customizationTabs[i]._isActive = true;
            }
        }
        UIManager._current.AudioManager_PlayAudioSource(19); // Tab Click
    }
    public void Start_RaceModelDisplayRotation_Left() {
        _isRotatingDisplay = true;
        _rotationValue = 16f;
    }
    public void Start_RaceModelDisplayRotation_Right() {
        _isRotatingDisplay = true;
        _rotationValue = -16f;
    }
    public void Stop_RaceModelDisplayRotation() {
        _isRotatingDisplay = false;
        _rotationValue = 0f;
    }
    public void Reset_RaceModelDisplayRotation() {
        _isRotatingDisplay = false;
        _rotationValue = 0f;
        _setRaceModel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    public void RandomizeAll() {
        Randomize_ColorSliders();
        Randomize_HeadSettings();
        Randomize_BodySliders();
    }
    #endregion
    #region ~~~ Color Customization ~~~
    public void Apply_TextureValue(int _value) {
        _pVisual._textureValue = _value;
        _changedColor = true;
    }
    public void Randomize_ColorSliders() {
        Randomize_BodyColor();
        Randomize_HairColor();
        Randomize_MiscColor();
    }
    public void Randomize_BodyColor() {
        _hueSlider.value = Random.Range(-1f, 1f);
        _contrastSlider.value = Random.Range(.8f, 1.2f);
        _brightnessSlider.value = Random.Range(-.8f, 1.2f);
        _saturationSlider.value = Random.Range(-.3f, 3f);
    }
    public void Randomize_HairColor() {
        _hairHueSlider.value = Random.Range(-1f, 1f);
        _hairContrastSlider.value = Random.Range(.8f, 1.2f);
        _hairBrightnessSlider.value = Random.Range(-.1f, .1f);
        _hairSaturationSlider.value = Random.Range(.8f, 1.4f);
    }
    public void Randomize_MiscColor() {
        _miscHueSlider.value = Random.Range(-1f, 1f);
        _miscContrastSlider.value = Random.Range(.8f, 2f);
        _miscBrightnessSlider.value = Random.Range(.7f, 2.8f);
        _miscSaturationSlider.value = Random.Range(-.5f, 1f);
    }

    public void Reset_Colors() {
        _hairIsBodyColorToggle.isOn = false;
        _hueSlider.value = 0f;
        _hairHueSlider.value = 0.1f;
        _miscHueSlider.value = 0.2f;
        _brightnessSlider.value = 1f;
        _hairBrightnessSlider.value = 1f;
        _miscBrightnessSlider.value = 1f;
        _contrastSlider.value = 1f;
        _hairContrastSlider.value = 1f;
        _miscContrastSlider.value = 1f;
        _saturationSlider.value = 1f;
        _hairSaturationSlider.value = 1f;
        _miscSaturationSlider.value = 1f;
        _voicePitchSlider.value = 50f;
    }
    #endregion
    #region ~~~ Head Customization ~~~
    public void Apply_EarValue(int _value) {
        _pVisual._earValue = _value;
        _changedHead = true;
        if (_value <= 0) {
            _earSelectorObj.SetActive(false);
        } else {
            _earSelectorObj.SetActive(true);
        }
    }
    public void Apply_EyeValue(int _value) {
        _pVisual._eyeValue = _value;
        _changedHead = true;
    }
    public void Apply_MouthValue(int _value) {
        _pVisual._mouthValue = _value;
        _changedHead = true;
        if (_value >= 1) {
            _mouthSelectorObj.SetActive(false);
            _pVisual._facialHair_Int = 0;
        } else {
            _mouthSelectorObj.SetActive(true);
        }
    }
    public void Apply_HairValue(int _value) {
        _pVisual._hairValue = _value;
        _changedHead = true;
    }
    public void Apply_MiscValue(int _value) {
        _pVisual._miscValue = _value;
        _changedHead = true;
    }
    public void Reset_Head() {
        _pVisual._earValue = 0;
        _pVisual._eyeValue = 0;
        _pVisual._mouthValue = 0;
        _pVisual._hairValue = 0;
        _pVisual._miscValue = 0;
        _pVisual._facialHair_Int = 0;
        _headSlider_headWidth.value = 1f;
        _headSlider_muzzle.value = 1f;
        _voicePitchSlider.value = 50f;
    }

    public void Randomize_HeadSettings() {
        Randomize_HairStyle();
        Randomize_Misc();
        Randomize_Face();
    }
    public void Randomize_HairStyle() {
        _hairHueSlider.value = Random.Range(-1f, 1f);
        _hairContrastSlider.value = Random.Range(.8f, 1.2f);
        _hairBrightnessSlider.value = Random.Range(-.1f, .1f);
        _hairSaturationSlider.value = Random.Range(.8f, 1.4f);
        _pVisual._hairValue = Random.Range(0, _pVisual._maxHairStyle+1);
    }
    public void Randomize_Misc() {
        _miscHueSlider.value = Random.Range(-1f, 1f);
        _miscContrastSlider.value = Random.Range(.8f, 2f);
        _miscBrightnessSlider.value = Random.Range(.7f, 2.8f);
        _miscSaturationSlider.value = Random.Range(-.5f, 1f);
        _pVisual._miscValue = Random.Range(0, _pVisual._maxMiscStyle+1);
    }
    public void Randomize_Face() {
        _pVisual._earValue = Random.Range(0, _pVisual._maxEarIndex+1);
        _pVisual._eyeValue = Random.Range(0, _pVisual._maxEyeIndex + 1 );
        _pVisual._mouthValue = Random.Range(0, _pVisual._maxMouthIndex + 1);
        _pVisual._facialHair_Int = Random.Range(0, 3);
        _headSlider_headWidth.value = Random.Range(.8f, 1.2f);
        _headSlider_muzzle.value = Random.Range(.8f, 1.2f);
    }
    #endregion
    #region ~~~ Body Customization ~~~
    public void SelectBodyPreset_Male() {
        _pVisual.Apply_BodyPreset(0);
    }
    public void SelectBodyPreset_Female() {
        _pVisual.Apply_BodyPreset(1);
    }
    public void Apply_TailValue(int _value) {
        _pVisual._tailValue = _value;
        _changedBody = true;
    }
    public void Randomize_BodySliders() {
        _bodySlider_height.value = Random.Range(.8f, 1.2f);
        _pVisual._raceModel._height = _bodySlider_height.value;

        _bodySlider_width.value = Random.Range(.7f, 1.3f);
        _bodySlider_armWidth.value = Random.Range(.8f, 2f);
        _bodySlider_chestSize.value = Random.Range(.1f, 2f);
        _bodySlider_bellySize.value = Random.Range(.9f, 3f);
        _bodySlider_bottomWidth.value = Random.Range(.9f, 2f);
    }
    public void ToggleBoobs() {
        if (_displayBoobs) {
            _displayBoobs = false;
            _chestIcon.sprite = _boobIcoSprite;
        } else {
            _displayBoobs = true;
            _chestIcon.sprite = _torsoIcoSprite;
        }
        _pVisual.Apply_RaceModelParameters();
    }
    public void Reset_Body() {
        _pVisual._tailValue = 0;
        _pVisual._raceModel._height = 1f;
        _bodySlider_height.value = 1f;
        _bodySlider_width.value = 1f;
        _bodySlider_armWidth.value = 1f;
        _bodySlider_chestSize.value = 1f;
        _bodySlider_bellySize.value = 1f;
        _bodySlider_bottomWidth.value = 1f;
        _pVisual.Send_RaceModelParameters(0);
        _pVisual.Apply_RaceModelParameters();
    }
    #endregion


    public IEnumerator Init_ResetParams() {
        Reset_Colors();
        Reset_Head();
        Apply_TextureValue(0);
        Reset_Body();
        _displayBoobs = false;
        _chestIcon.sprite = _boobIcoSprite;
        _pVisual.Send_RaceModelParameters(0);
        yield return new WaitForSeconds(.1f);
        Apply_RaceModelDisplayParams();
    }

    #region ~~~ Application ~~~
    public void Apply_RaceModelDisplayParams() {
        _pVisual._scriptRace = UIManager._current._tempVanity_scriptRace;
        _pVisual._raceModel = _setRaceModel;
        _pVisual._eD = GetComponent<RaceModelEquipDisplay>();
        _pVisual._eD._raceModel = _setRaceModel;
        _pVisual._eD._scriptRace = _scriptRace;
        _pVisual._modelType = UIManager._current._tempVanity_modelType;
        _pVisual.Instantiate_NonEquipRaceModel();
        _pVisual.Apply_AppearanceData(0);
        UIManager._current._tempVanity_pVisual.Instantiate_RaceModel(0);
    }

    public void Send_NewCharacterAppearance() {
        PlayerAppearance_Profile _pap = PlayerDataManager._current._playerCharacter_Data._profile[PlayerDataManager._current._currentPlayerSlot]._playerAppearance;

        _pap._raceID = _pVisual._raceValue;
        _pap._modelType = _pVisual._modelType;

        _pap._hasChangedHead = _changedHead;
        _pap._earValue = _pVisual._earValue;
        _pap._eyeValue = _pVisual._eyeValue;
        _pap._hairValue = _pVisual._hairValue;
        _pap._mouthValue = _pVisual._mouthValue;
        _pap._facialHairValue = _pVisual._facialHair_Int;
        _pap._miscValue = _pVisual._miscValue;
        _pap._headWidth = _headSlider_headWidth.value;
        _pap._muzzleValue = _headSlider_muzzle.value;
        _pap._voicePitch = _voicePitchSlider.value;

        _pap._hasChangedColor = _changedColor;
        _pap._colorID = _pVisual._colorSwapID;
        _pap._textureValue = _pVisual._textureValue;
        _pap._lockHairToBodyColor = _hairIsBodyColorToggle.isOn;
        _pap._bodyHue = _hueSlider.value;
        _pap._bodyBrightness = _brightnessSlider.value;
        _pap._bodyContrast = _contrastSlider.value;
        _pap._bodySaturation = _saturationSlider.value;

        _pap._hairHue = _hairHueSlider.value;
        _pap._hairBrightness = _hairBrightnessSlider.value;
        _pap._hairContrast = _hairContrastSlider.value;
        _pap._hairSaturation = _hairSaturationSlider.value;

        _pap._miscHue = _miscHueSlider.value;
        _pap._miscBrightness = _miscBrightnessSlider.value;
        _pap._miscContrast = _miscContrastSlider.value;
        _pap._miscSaturation = _miscSaturationSlider.value;

        _pap._hasChangedBody = _changedBody;
        _pap._height = _bodySlider_height.value;
        _pap._width = _bodySlider_width.value;
        _pap._armWidth = _bodySlider_armWidth.value;
        _pap._chestSize = _bodySlider_chestSize.value;
        _pap._bellySize = _bodySlider_bellySize.value;
        _pap._bottomWidth = _bodySlider_bottomWidth.value;
        _pap._tailValue = _pVisual._tailValue;

        _pap._equipLeftHanded = _leftHandedToggle.isOn;
        _pap._displayBoobs = _displayBoobs;

        Send_NewCommand_AppearanceSequence();

        void Send_NewCommand_AppearanceSequence() {
            Player _player = UIManager._current._localPlayer;
            Debug.Log("Applying new appearance...");
            PlayerUISlotData _pUISD = UIManager._current._playerUISlotData[UIManager._current._activePlayerUI];

            _player._pAppearance._raceID = _pap._raceID;

            _player._pAppearance._hasChangedHead = _pap._hasChangedHead;
            _player._pAppearance._earValue = _pap._earValue;
            _player._pAppearance._eyeValue = _pap._eyeValue;
            _player._pAppearance._mouthValue = _pap._mouthValue;
            _player._pAppearance._hairValue = _pap._hairValue;
            _player._pAppearance._miscValue = _pap._miscValue;
            _player._pAppearance._facialHairValue = _pap._facialHairValue;
            _player._pAppearance._headWidth = _pap._headWidth;
            _player._pAppearance._muzzleValue = _pap._muzzleValue;

            _player._pAppearance._hasChangedColor = _pap._hasChangedColor;
            _player._pAppearance._colorID = _pap._colorID;
            _player._pAppearance._textureValue = _pap._textureValue;

            _player._pAppearance._bodyHue = _pap._bodyHue;
            _player._pAppearance._bodyContrast = _pap._bodyContrast;
            _player._pAppearance._bodyBrightness = _pap._bodyBrightness;
            _player._pAppearance._bodySaturation = _pap._bodySaturation;

            _player._pAppearance._lockHairToBodyColor = _pap._lockHairToBodyColor;
            _player._pAppearance._hairHue = _pap._hairHue;
            _player._pAppearance._hairContrast = _pap._hairContrast;
            _player._pAppearance._hairBrightness = _pap._hairBrightness;
            _player._pAppearance._hairSaturation = _pap._hairSaturation;

            _player._pAppearance._miscHue = _pap._miscHue;
            _player._pAppearance._miscContrast = _pap._miscContrast;
            _player._pAppearance._miscBrightness = _pap._miscBrightness;
            _player._pAppearance._miscSaturation = _pap._miscSaturation;

            _player._pAppearance._hasChangedBody = _pap._hasChangedBody;
            _player._pAppearance._height = _pap._height;
            _player._pAppearance._width = _pap._width;
            _player._pAppearance._bottomWidth = _pap._bottomWidth;
            _player._pAppearance._bellySize = _pap._bellySize;
            _player._pAppearance._chestSize = _pap._chestSize;
            _player._pAppearance._armWidth = _pap._armWidth;
            _player._pAppearance._tailValue = _pap._tailValue;
            _player._pAppearance._equipLeftHanded = _pap._equipLeftHanded;
            _player._pAppearance._displayBoobs = _pap._displayBoobs;

            _player._pAppearance._voicePitch = _pap._voicePitch;

            VanityMirror _vMirror = UIManager._current._activeVanityMirror;
            _vMirror.CmdSend_NewCharacterAppearance(_pap, _clothesOff, _vMirror._pointIndex);
            UIManager._current._characterSelector.Set_CharacterButtonVisualData(_pap, _pUISD._slotIndex);
        }
    }

    #endregion

}
