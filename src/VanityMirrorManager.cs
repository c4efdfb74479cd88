/*
 * Runs the appearance editor for the local player. Init_MenuElement binds to the main player's
 * PlayerVisual and copies its current appearance into the sliders and toggles; the selector and
 * randomize methods then write IDs straight into that visual's appearance struct and set change
 * flags, while colour and body values stay in the sliders. Send_NewCharacterAppearance gathers
 * IDs, slider values, toggles and flags into the profile's appearance struct, copies them onto the
 * player's visual, sends it to the server and stores it back in the profile. The reset paths send
 * the struct as well and refresh the display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class VanityMirrorManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the last instance to wake is the one other code reaches.
    /// </summary>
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

    /// <summary>
    /// Neither cost nor stone count is read or written by the methods of this class.
    /// </summary>
    public int _currentAppearanceCost;
    public int _illusionStoneCount;

    public bool _isOpen;

    public bool _isRotatingDisplay;
    public float _rotationValue;

    public bool _clothesOff;
    /// <summary>
    /// Change flags are raised by the selector methods and copied into the profile on send; nothing
    /// in this class lowers them.
    /// </summary>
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
        // The model turns only while the editor is open and a model is bound.
        if (_isOpen) {
            if (_setRaceModel != null) {
                Handle_RaceModelViewport();
            }
        }
    }

    /// <summary>
    /// Binds to the player's model, then sets each slider and toggle from the stored appearance
    /// before showing the menu, so the editor opens on the current look. The closing 0.1 second
    /// wait runs after the menu is already open.
    /// </summary>
    public IEnumerator Init_MenuElement() {
        Apply_RaceModelDisplayParams();
        // its sliders and toggles start at the player's look
        PlayerAppearanceStruct _look = _pVisual._playerAppearanceStruct;
        _headSlider_headWidth.value = _look._headWidth;
        _headSlider_muzzle.value = _look._muzzleWeight;
        _voicePitchSlider.value = _look._voicePitch;
        _hairIsBodyColorToggle.isOn = _look._hairIsBodyColor;
        _hueSlider.value = _look._bodyColorHue;
        _brightnessSlider.value = _look._bodyColorBrightness;
        _contrastSlider.value = _look._bodyColorContrast;
        _saturationSlider.value = _look._bodyColorSaturation;
        _hairHueSlider.value = _look._hairStyleHue;
        _hairBrightnessSlider.value = _look._hairStyleBrightness;
        _hairContrastSlider.value = _look._hairStyleContrast;
        _hairSaturationSlider.value = _look._hairStyleSaturation;
        _miscHueSlider.value = _look._miscHue;
        _miscBrightnessSlider.value = _look._miscBrightness;
        _miscContrastSlider.value = _look._miscContrast;
        _miscSaturationSlider.value = _look._miscSaturation;
        _bodySlider_height.value = _look._heightWeight;
        _bodySlider_width.value = _look._widthWeight;
        _bodySlider_armWidth.value = _look._armWeight;
        _bodySlider_chestSize.value = _look._boobWeight;
        _bodySlider_bellySize.value = _look._bellyWeight;
        _bodySlider_bottomWidth.value = _look._bottomWeight;
        _leftHandedToggle.isOn = _look._isLeftHanded;
        _displayBoobs = _look._displayBoobs;
        _menuElement.EnableElement(true);
        _isOpen = true;
        yield return new WaitForSeconds(.1f);
    }

    #region ~~~ Character Viewport Management ~~~
    public void Handle_RaceModelViewport() {
        if (_isRotatingDisplay) {
            // The rotation value is in degrees per second around the up axis: 16 turns the model
            // 16 degrees each second.
            _setRaceModel.transform.Rotate(Vector3.up * _rotationValue * Time.deltaTime);
        }
    }
    #endregion
    #region ~~~ Button Management ~~~
    public void Set_CustomizationTab(int _index) {
        _currentCustomizationTab = _index;
        // Hides and disables every tab, then enables only the one at the given index; an index out
        // of range leaves all tabs hidden. Sound 19 plays either way.
        for (int i = 0; i < _customizationTabs.Length; i++) {
            _customizationTabs[i]._canvasGroup.alpha = 0f;
            _customizationTabs[i]._canvasGroup.interactable = false;
            _customizationTabs[i]._canvasGroup.blocksRaycasts = false;
            _customizationTabs[i].isEnabled = false;
            if (i == _index) {
                _customizationTabs[i]._canvasGroup.alpha = 1f;
                _customizationTabs[i]._canvasGroup.interactable = true;
                _customizationTabs[i]._canvasGroup.blocksRaycasts = true;
                _customizationTabs[i].isEnabled = true;
            }
        }
        AudioManager.instance.sounds[19].source.Play(); // Tab Click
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
        _pVisual._playerAppearanceStruct._textureID = _value;
        _changedColor = true;
    }
    public void Randomize_ColorSliders() {
        Randomize_BodyColor();
        Randomize_HairColor();
        Randomize_MiscColor();
    }
    public void Randomize_BodyColor() {
        // Unity's float Random.Range can return both ends of each range, e.g. hue anywhere from -1
        // to 1.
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

    /// <summary>
    /// Neutral colour values: all brightness, contrast and saturation at 1, hues at 0, 0.1 and 0.2,
    /// and voice pitch at 50.
    /// </summary>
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
        _pVisual._playerAppearanceStruct._earID = _value;
        _changedHead = true;
        // An ear value of 0 or below hides the ear selector; positive values show it.
        if (_value <= 0) {
            _earSelectorObj.SetActive(false);
        } else {
            _earSelectorObj.SetActive(true);
        }
    }
    public void Apply_EyeValue(int _value) {
        _pVisual._playerAppearanceStruct._eyeID = _value;
        _changedHead = true;
    }
    public void Apply_MouthValue(int _value) {
        _pVisual._playerAppearanceStruct._mouthID = _value;
        _changedHead = true;
        // A mouth value of 1 or above hides the mouth selector and sets facial hair to 0; mouth 0
        // shows the selector.
        if (_value >= 1) {
            _mouthSelectorObj.SetActive(false);
            _pVisual._facialHair_Int = 0;
        } else {
            _mouthSelectorObj.SetActive(true);
        }
    }
    public void Apply_HairValue(int _value) {
        _pVisual._playerAppearanceStruct._hairStyleID = _value;
        _changedHead = true;
    }
    public void Apply_MiscValue(int _value) {
        _pVisual._playerAppearanceStruct._miscID = _value;
        _changedHead = true;
    }
    /// <summary>
    /// Sets every head ID and facial hair to 0 and the head sliders to 1, with voice pitch at 50.
    /// </summary>
    public void Reset_Head() {
        _pVisual._playerAppearanceStruct._earID = 0;
        _pVisual._playerAppearanceStruct._eyeID = 0;
        _pVisual._playerAppearanceStruct._mouthID = 0;
        _pVisual._playerAppearanceStruct._hairStyleID = 0;
        _pVisual._playerAppearanceStruct._miscID = 0;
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
        // Unity's integer Random.Range excludes its maximum, so (Length - 1) + 1 picks an index
        // from 0 to Length - 1; with 5 hair meshes it gives 0 to 4.
        _pVisual._playerAppearanceStruct._hairStyleID = Random.Range(0, (_pVisual._playerRaceModel._scriptablePlayerRace._hairStyleMeshes.Length - 1)+1);
    }
    public void Randomize_Misc() {
        _miscHueSlider.value = Random.Range(-1f, 1f);
        _miscContrastSlider.value = Random.Range(.8f, 2f);
        _miscBrightnessSlider.value = Random.Range(.7f, 2.8f);
        _miscSaturationSlider.value = Random.Range(-.5f, 1f);
        _pVisual._playerAppearanceStruct._miscID = Random.Range(0, (_pVisual._playerRaceModel._miscDisplays.Length - 1)+1);
    }
    public void Randomize_Face() {
        _pVisual._playerAppearanceStruct._earID = Random.Range(0, (_pVisual._playerRaceModel._earDisplays.Length - 1)+1);
        _pVisual._playerAppearanceStruct._eyeID = Random.Range(0, (_pVisual._playerRaceModel._scriptablePlayerRace._eyeTextures.Length - 1) + 1 );
        _pVisual._playerAppearanceStruct._mouthID = Random.Range(0, (_pVisual._playerRaceModel._scriptablePlayerRace._mouthTextures.Length - 1) + 1);
        // Facial hair is picked from 0, 1 or 2.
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
        _pVisual._playerAppearanceStruct._tailID = _value;
        _changedBody = true;
    }
    public void Randomize_BodySliders() {
        _bodySlider_height.value = Random.Range(.8f, 1.2f);
        // Only the height is also pushed straight onto the race model; the other body sliders
        // change just the sliders.
        _pVisual._playerRaceModel._heightWeight = _bodySlider_height.value;

        _bodySlider_width.value = Random.Range(.7f, 1.3f);
        _bodySlider_armWidth.value = Random.Range(.8f, 2f);
        _bodySlider_chestSize.value = Random.Range(.1f, 2f);
        _bodySlider_bellySize.value = Random.Range(.9f, 3f);
        _bodySlider_bottomWidth.value = Random.Range(.9f, 2f);
    }
    public void ToggleBoobs() {
        // Flips the flag and shows the icon for the other state, so with the flag on the torso
        // icon is shown, then redraws the character.
        if (_displayBoobs) {
            _displayBoobs = false;
            _chestIcon.sprite = _boobIcoSprite;
        } else {
            _displayBoobs = true;
            _chestIcon.sprite = _torsoIcoSprite;
        }
        _pVisual.Apply_NetworkedCharacterDisplay();
    }
    /// <summary>
    /// Resets tail and body sliders to their defaults, then sends the appearance struct and redraws
    /// the character.
    /// </summary>
    public void Reset_Body() {
        _pVisual._playerAppearanceStruct._tailID = 0;
        _pVisual._playerRaceModel._heightWeight = 1f;
        _bodySlider_height.value = 1f;
        _bodySlider_width.value = 1f;
        _bodySlider_armWidth.value = 1f;
        _bodySlider_chestSize.value = 1f;
        _bodySlider_bellySize.value = 1f;
        _bodySlider_bottomWidth.value = 1f;
        _pVisual.Cmd_SendNew_PlayerAppearanceStruct(_pVisual._playerAppearanceStruct);
        _pVisual.Apply_NetworkedCharacterDisplay();
    }
    #endregion


    /// <summary>
    /// Resets colours, head, texture and body, clears the chest display flag, sends the struct,
    /// then waits 0.1 seconds before rebinding to the model and redrawing it.
    /// </summary>
    public IEnumerator Init_ResetParams() {
        Reset_Colors();
        Reset_Head();
        Apply_TextureValue(0);
        Reset_Body();
        _displayBoobs = false;
        _chestIcon.sprite = _boobIcoSprite;
        _pVisual.Cmd_SendNew_PlayerAppearanceStruct(_pVisual._playerAppearanceStruct);
        yield return new WaitForSeconds(.1f);
        Apply_RaceModelDisplayParams();
    }

    #region ~~~ Application ~~~
    public void Apply_RaceModelDisplayParams() {
        // the editor works on the local player's own model
        _pVisual = Player._mainPlayer._pVisual;
        _setRaceModel = _pVisual._playerRaceModel;
        _scriptRace = _setRaceModel._scriptablePlayerRace;
        _pVisual.Apply_NetworkedCharacterDisplay();
    }

    public void Send_NewCharacterAppearance() {
        // Starts from the profile's saved appearance and overwrites every edited field, so fields
        // this editor does not touch keep their saved values.
        PlayerAppearanceStruct _pap = ProfileDataManager._current._characterFile._appearanceProfile;

        _pap._setRaceTag = _pVisual._playerAppearanceStruct._setRaceTag;

        _pap._hasChangedHead = _changedHead;
        _pap._earID = _pVisual._playerAppearanceStruct._earID;
        _pap._eyeID = _pVisual._playerAppearanceStruct._eyeID;
        _pap._hairStyleID = _pVisual._playerAppearanceStruct._hairStyleID;
        _pap._mouthID = _pVisual._playerAppearanceStruct._mouthID;
        _pap._facialHairValue = _pVisual._facialHair_Int;
        _pap._miscID = _pVisual._playerAppearanceStruct._miscID;
        _pap._headWidth = _headSlider_headWidth.value;
        _pap._muzzleWeight = _headSlider_muzzle.value;
        _pap._voicePitch = _voicePitchSlider.value;

        _pap._hasChangedColor = _changedColor;
        _pap._textureID = _pVisual._playerAppearanceStruct._textureID;
        _pap._hairIsBodyColor = _hairIsBodyColorToggle.isOn;
        _pap._bodyColorHue = _hueSlider.value;
        _pap._bodyColorBrightness = _brightnessSlider.value;
        _pap._bodyColorContrast = _contrastSlider.value;
        _pap._bodyColorSaturation = _saturationSlider.value;

        _pap._hairStyleHue = _hairHueSlider.value;
        _pap._hairStyleBrightness = _hairBrightnessSlider.value;
        _pap._hairStyleContrast = _hairContrastSlider.value;
        _pap._hairStyleSaturation = _hairSaturationSlider.value;

        _pap._miscHue = _miscHueSlider.value;
        _pap._miscBrightness = _miscBrightnessSlider.value;
        _pap._miscContrast = _miscContrastSlider.value;
        _pap._miscSaturation = _miscSaturationSlider.value;

        _pap._hasChangedBody = _changedBody;
        _pap._heightWeight = _bodySlider_height.value;
        _pap._widthWeight = _bodySlider_width.value;
        _pap._armWeight = _bodySlider_armWidth.value;
        _pap._boobWeight = _bodySlider_chestSize.value;
        _pap._bellyWeight = _bodySlider_bellySize.value;
        _pap._bottomWeight = _bodySlider_bottomWidth.value;
        _pap._tailID = _pVisual._playerAppearanceStruct._tailID;

        _pap._isLeftHanded = _leftHandedToggle.isOn;
        _pap._displayBoobs = _displayBoobs;

        Send_NewCommand_AppearanceSequence();

        // Copies each field onto the main player's visual, sends the struct to the server and
        // saves it as the profile's appearance; voice pitch is copied too, but the change flags
        // are not copied onto the visual.
        void Send_NewCommand_AppearanceSequence() {
            Player _player = Player._mainPlayer;
            Debug.Log("Applying new appearance...");
            ProfileDataManager _profileData = ProfileDataManager._current;

            _player._pVisual._playerAppearanceStruct._setRaceTag = _pap._setRaceTag;

            _player._pVisual._playerAppearanceStruct._earID = _pap._earID;
            _player._pVisual._playerAppearanceStruct._eyeID = _pap._eyeID;
            _player._pVisual._playerAppearanceStruct._mouthID = _pap._mouthID;
            _player._pVisual._playerAppearanceStruct._hairStyleID = _pap._hairStyleID;
            _player._pVisual._playerAppearanceStruct._miscID = _pap._miscID;
            _player._pVisual._playerAppearanceStruct._headWidth = _pap._headWidth;
            _player._pVisual._playerAppearanceStruct._muzzleWeight = _pap._muzzleWeight;

            _player._pVisual._playerAppearanceStruct._textureID = _pap._textureID;

            _player._pVisual._playerAppearanceStruct._bodyColorHue = _pap._bodyColorHue;
            _player._pVisual._playerAppearanceStruct._bodyColorContrast = _pap._bodyColorContrast;
            _player._pVisual._playerAppearanceStruct._bodyColorBrightness = _pap._bodyColorBrightness;
            _player._pVisual._playerAppearanceStruct._bodyColorSaturation = _pap._bodyColorSaturation;

            _player._pVisual._playerAppearanceStruct._hairIsBodyColor = _pap._hairIsBodyColor;
            _player._pVisual._playerAppearanceStruct._hairStyleHue = _pap._hairStyleHue;
            _player._pVisual._playerAppearanceStruct._hairStyleContrast = _pap._hairStyleContrast;
            _player._pVisual._playerAppearanceStruct._hairStyleBrightness = _pap._hairStyleBrightness;
            _player._pVisual._playerAppearanceStruct._hairStyleSaturation = _pap._hairStyleSaturation;

            _player._pVisual._playerAppearanceStruct._miscHue = _pap._miscHue;
            _player._pVisual._playerAppearanceStruct._miscContrast = _pap._miscContrast;
            _player._pVisual._playerAppearanceStruct._miscBrightness = _pap._miscBrightness;
            _player._pVisual._playerAppearanceStruct._miscSaturation = _pap._miscSaturation;

            _player._pVisual._playerAppearanceStruct._heightWeight = _pap._heightWeight;
            _player._pVisual._playerAppearanceStruct._widthWeight = _pap._widthWeight;
            _player._pVisual._playerAppearanceStruct._bottomWeight = _pap._bottomWeight;
            _player._pVisual._playerAppearanceStruct._bellyWeight = _pap._bellyWeight;
            _player._pVisual._playerAppearanceStruct._boobWeight = _pap._boobWeight;
            _player._pVisual._playerAppearanceStruct._armWeight = _pap._armWeight;
            _player._pVisual._playerAppearanceStruct._tailID = _pap._tailID;
            _player._pVisual._playerAppearanceStruct._isLeftHanded = _pap._isLeftHanded;
            _player._pVisual._playerAppearanceStruct._displayBoobs = _pap._displayBoobs;

            _player._pVisual._playerAppearanceStruct._voicePitch = _pap._voicePitch;

            _player._pVisual.Cmd_SendNew_PlayerAppearanceStruct(_pap);
            _profileData._characterFile._appearanceProfile = _pap;
        }
    }

    #endregion

}
