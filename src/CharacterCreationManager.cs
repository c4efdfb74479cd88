/*
 * Drives the character creation screen. Every frame it copies the appearance being edited into the
 * UI controls and onto the race's display model, and each UI handler writes back into that same
 * appearance, which is element 3 claimed from GameManager. Picking a race swaps the visible model
 * and the slider bounds. A race template plus random colors, body and head values then fill the
 * appearance, and attribute points are spent between a floor of 5 and a pool of 20.
 * Create_Character checks the name, builds a CharacterFile from the appearance, the attributes and
 * the starting equipment, saves it through ProfileDataManager and rebuilds the character select
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public partial class CharacterCreationManager : MonoBehaviour
{
    /// <summary>
    /// Its list is rebuilt from the saved files after a new character is stored.
    /// </summary>
    public CharacterSelectManager _charSelectManager;

    [Header("Character Creation Manager")]
    public ScriptablePlayerRace[] _scriptablePlayerRaces;
    public PlayerRaceModel[] _raceDisplayModels;
    /// <summary>
    /// The model shown for the selected race. SelectRace sets it and Update feeds it the appearance
    /// every frame, so it must be set before the first Update.
    /// </summary>
    public PlayerRaceModel _currentRaceModel;
    /// <summary>
    /// Equipment display of the current race model; Handle_CharacterCreationDisplay turns armor on
    /// only when this and its body mesh exist.
    /// </summary>
    public RaceModelEquipDisplay _eD;
    public Animator _raceModelAnim;
    [Space]
    public ParticleSystem _characterRefreshEffect;
    public AudioSource _characterRefreshSound;

    [SerializeField] public InputField _characterNameInputField;
    [SerializeField] public Button _createCharacterButton;
    public int _setTemplateNameIndex;

    [Header("Race Selection Tab")]
    [SerializeField] public  int _currentRaceSelected;
    [SerializeField] public Image _raceEmblemIcon;
    [SerializeField] public  Image[] _raceIcons;
    [Space]
    [SerializeField] public  Text _raceDescriptionHeader;
    [SerializeField] public  Text _raceDescriptorField;
    [Space]
    [SerializeField] public  Image _raceInitialSkillIcon;
    [SerializeField] public  Text _raceInitialSkillTag;
    [SerializeField] public  Text _raceInitialSkillDescriptor;

    [Header("Customization Tabs")]
    [SerializeField] public  MenuElement[] _customizationTabs;
    [SerializeField] public  int _currentCustomizationTab;

    [Header("Color Customization")]
    [SerializeField] public Image _bodyHueSliderImage;
    [SerializeField] public Image _hairHueSliderImage;
    [SerializeField] public  Text _colorMiscTag;
    [SerializeField] public  Slider _hueSlider;
    [SerializeField] public  Slider _brightnessSlider;
    [SerializeField] public  Slider _contrastSlider;
    [SerializeField] public  Slider _saturationSlider;
    [Space]
    [SerializeField] public  Toggle _hairIsBodyColorToggle;
    [SerializeField] public  Slider _hairHueSlider;
    [SerializeField] public  Slider _hairBrightnessSlider;
    [SerializeField] public  Slider _hairContrastSlider;
    [SerializeField] public  Slider _hairSaturationSlider;
    [SerializeField] public  Slider _miscHueSlider;
    [SerializeField] public  Slider _miscBrightnessSlider;
    [SerializeField] public  Slider _miscContrastSlider;
    [SerializeField] public  Slider _miscSaturationSlider;
    /// <summary>
    /// Shader property names are resolved once to integer IDs when the class loads.
    /// </summary>
    public static readonly int _HUE = Shader.PropertyToID("_HuePowa");
    public static readonly int _SATURATION = Shader.PropertyToID("_SATURATION");
    public static readonly int _BRIGHTNESS = Shader.PropertyToID("_BRIGHTNESS");
    public static readonly int _CONTRAST = Shader.PropertyToID("_CONTRAST");
    public static readonly int _TINT = Shader.PropertyToID("_Tint");

    [Header("Body Customization")]
    [SerializeField] public  Slider _bodySlider_height;
    [SerializeField] public  Slider _bodySlider_width;
    [SerializeField] public  Slider _bodySlider_armWidth;
    [SerializeField] public  Slider _bodySlider_chestSize;
    [SerializeField] public  Slider _bodySlider_bellySize;
    [SerializeField] public  Slider _bodySlider_bottomWidth;
    [SerializeField] public  Image _chestIcon;
    [SerializeField] public  Sprite _boobIcoSprite;
    [SerializeField] public  Sprite _torsoIcoSprite;
    [SerializeField] public  Toggle _leftHandedToggle;

    [Header("Head Customization")]
    [SerializeField] public GameObject _earSelectorObj;
    [SerializeField] public GameObject _mouthSelectorObj;
    [SerializeField] public  Text _miscTag;
    [SerializeField] public  Slider _headSlider_headWidth;
    [SerializeField] public  Slider _headSlider_muzzle;
    [SerializeField] public Vector3 _cameraHeadPosition;

    [Header("Audio")]
    [SerializeField] public  Slider _voicePitchSlider;
    [SerializeField] public  AudioSource _aSrcCharacterVoice;

    [Header("Trait Customization")]
    [SerializeField] public  Text _unspentPointsCounter;
    [SerializeField] public  Text _strengthCounter;
    [SerializeField] public  Text _mindCounter;
    [SerializeField] public  Text _dexterityCounter;
    [SerializeField] public  Text _vitalityCounter;
    [Space]
    [SerializeField] public  Button _statResetPointButton;
    [SerializeField] public  Button _statRollButton;
    [Space]
    [SerializeField] public Button[] _addPointButtons;
    [SerializeField] public Button[] _subtractPointButtons;
    [Space]
    [SerializeField] public Toggle _clothesOffToggle;

    public ScriptableArmorDye[] _armorDyes;

    /// <summary>
    /// True from Roll_AttributePoints until Stop_StatRoll.
    /// </summary>
    public bool _isRollingStats;

    public bool _clothesOff;

    /// <summary>
    /// Handle_InterfaceParameters sets this back to 20 on every call and compares the unspent
    /// points against it.
    /// </summary>
    public int _availableAttributePoints;
    /// <summary>
    /// Floor for each attribute, in the order strength, mind, dexterity, vitality. The subtract
    /// buttons and Subtract_PointToAttribute stop at these values. Reset_AttributePoints writes the
    /// same 5s separately, so both must change together.
    /// </summary>
    public readonly int[] _attributeBaseValues = { 5, 5, 5, 5 };
    public int _setArmorDyeIndex;
    public int _setWeaponIndex;
    public int _setChestpieceIndex;
    public int _setLeggingsIndex;
    /// <summary>
    /// ApplyRaceTemplate sets this to 0 and Create_Character searches for it again;
    /// _maxTemplateIndex holds the race's template count.
    /// </summary>
    public int _currentTemplateIndex;
    public int _maxTemplateIndex;

    public int SetTemplateNameIndex
    {
        get
        {
            return _setTemplateNameIndex;
        }

        set
        {
            _setTemplateNameIndex = value;
        }
    }

    public int SetArmorDyeIndex
    {
        get
        {
            return _setArmorDyeIndex;
        }
        set
        {
            _setArmorDyeIndex = value;
        }
    }

    public int SetWeaponIndex
    {
        get
        {
            return _setWeaponIndex;
        }

        set
        {
            _setWeaponIndex = value;
        }
    }

    public int SetChestpieceIndex
    {
        get
        {
            return _setChestpieceIndex;
        }

        set
        {
            _setChestpieceIndex = value;
        }
    }

    public int SetLeggingsIndex
    {
        get
        {
            return _setLeggingsIndex;
        }

        set
        {
            _setLeggingsIndex = value;
        }
    }

    /// <summary>
    /// Opens the generic tooltip on the strength text at start-up.
    /// </summary>
    public void Awake()
    {
        Init_AttributeToolTip(0);
    }

    /// <summary>
    /// Runs each frame in a fixed order. The counters are written first because
    /// Handle_AttributeSetParams parses them. Then the tabs refresh, the controls reload from the
    /// appearance, and the model is redrawn from it, so any change to the appearance shows on the
    /// next frame.
    /// </summary>
    public void Update()
    {
        Handle_InterfaceParameters();

        Handle_AttributeSetParams();

        for (int i = 0; i < _customizationTabs.Length; i++)
        {
            _customizationTabs[i].Refresh_MenuVisibility();
        }

        // Null makes every control show its stored value without raising a change event; a
        // control's own handler has to pass itself in order to write back.
        Handle_CustomizationControls(null);
        _currentRaceModel.Init_EquipModelDisplay(_currentRaceSelected, GameManager._current.Claim_CustomizationElement(3), _scriptablePlayerRaces[_currentRaceSelected]);
    }

    /// <summary>
    /// Reads the changed color, body, head or voice control into the appearance under edit; with no
    /// changed control, shows the appearance's values on every control without raising their events.
    /// </summary>
    public void Handle_CustomizationControls(Selectable _changedControl)
    {
        // Each Sync below covers one field. With a non-null control, only the Sync whose control
        // matches writes anything.
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        Sync(_hueSlider, ref _pap._bodyColorHue, _changedControl);
        Sync(_brightnessSlider, ref _pap._bodyColorBrightness, _changedControl);
        Sync(_contrastSlider, ref _pap._bodyColorContrast, _changedControl);
        Sync(_saturationSlider, ref _pap._bodyColorSaturation, _changedControl);
        Sync(_hairIsBodyColorToggle, ref _pap._hairIsBodyColor, _changedControl);
        Sync(_hairHueSlider, ref _pap._hairStyleHue, _changedControl);
        Sync(_hairBrightnessSlider, ref _pap._hairStyleBrightness, _changedControl);
        Sync(_hairContrastSlider, ref _pap._hairStyleContrast, _changedControl);
        Sync(_hairSaturationSlider, ref _pap._hairStyleSaturation, _changedControl);
        Sync(_miscHueSlider, ref _pap._miscHue, _changedControl);
        Sync(_miscBrightnessSlider, ref _pap._miscBrightness, _changedControl);
        Sync(_miscContrastSlider, ref _pap._miscContrast, _changedControl);
        Sync(_miscSaturationSlider, ref _pap._miscSaturation, _changedControl);
        Sync(_bodySlider_height, ref _pap._heightWeight, _changedControl);
        Sync(_bodySlider_width, ref _pap._widthWeight, _changedControl);
        Sync(_bodySlider_armWidth, ref _pap._armWeight, _changedControl);
        Sync(_bodySlider_chestSize, ref _pap._boobWeight, _changedControl);
        Sync(_bodySlider_bellySize, ref _pap._bellyWeight, _changedControl);
        Sync(_bodySlider_bottomWidth, ref _pap._bottomWeight, _changedControl);
        Sync(_leftHandedToggle, ref _pap._isLeftHanded, _changedControl);
        Sync(_headSlider_headWidth, ref _pap._headWidth, _changedControl);
        Sync(_headSlider_muzzle, ref _pap._muzzleWeight, _changedControl);
        Sync(_voicePitchSlider, ref _pap._voicePitch, _changedControl);
    }

    /// <summary>
    /// With null, the stored value is pushed to the slider without events. The slider clamps to the
    /// range SelectRace set, so a value outside that range shows at the bound while the stored
    /// value stays unchanged until the user moves the slider. A control that does not match leaves
    /// both alone.
    /// </summary>
    private static void Sync(Slider _slider, ref float _value, Selectable _changedControl)
    {
        if (_changedControl == null)
            _slider.SetValueWithoutNotify(_value);
        else if (_changedControl == _slider)
            _value = _slider.value;
    }

    /// <summary>
    /// Same rule as the slider overload, applied to on/off fields.
    /// </summary>
    private static void Sync(Toggle _toggle, ref bool _value, Selectable _changedControl)
    {
        if (_changedControl == null)
            _toggle.SetIsOnWithoutNotify(_value);
        else if (_changedControl == _toggle)
            _value = _toggle.isOn;
    }

    /// <summary>
    /// Writes the four attribute counters and the unspent-point text from the appearance.
    /// </summary>
    public void Handle_InterfaceParameters()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        // The pool is fixed at 20 on each call. With 20 unspent the counter shows just the number;
        // after spending 3 it shows 17 followed by the extra phrase.
        _availableAttributePoints = 20;
        _strengthCounter.text = _pap._strengthAttribute.ToString();
        _mindCounter.text = _pap._mindAttribute.ToString();
        _dexterityCounter.text = _pap._dexterityAttribute.ToString();
        _vitalityCounter.text = _pap._vitalityAttribute.ToString();

        if (_pap != null)
        {
            if (_pap._unspentPoints != _availableAttributePoints)
            {
                _unspentPointsCounter.text = (_pap._unspentPoints.ToString() + ". You can have a second helping!");
            }
            else
            {
                _unspentPointsCounter.text = _pap._unspentPoints.ToString();
            }
        }
    }

    /// <summary>
    /// Turns the point buttons on or off. All add buttons follow whether any unspent points remain,
    /// and each subtract button follows whether its attribute is above its floor.
    /// </summary>
    public void Handle_AttributeSetParams()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        // Built in the order strength, mind, dexterity, vitality to line up with the counters and
        // _attributeBaseValues.
        int[] _playerStats = { _pap._strengthAttribute, _pap._mindAttribute, _pap._dexterityAttribute, _pap._vitalityAttribute };

        if (_pap != null)
        {
            if(_pap._unspentPoints <= 0)
            {
                for(int i = 0; i < _addPointButtons.Length; i++)
                {
                    _addPointButtons[i].interactable = false;
                }
            }
            else
            {
                for (int i = 0; i < _addPointButtons.Length; i++)
                {
                    _addPointButtons[i].interactable = true;
                }
            }


            // Handles up to four subtract buttons, which must follow the attribute order used in
            // the switch.
            for (int i = 0; i < _subtractPointButtons.Length; i++)
            {

                Text _targetText = null;

                switch (i)
                {
                    case 0:
                        _targetText = _strengthCounter;
                        break;

                    case 1:
                        _targetText = _mindCounter;
                        break;

                    case 2:
                        _targetText = _dexterityCounter;
                        break;

                    case 3:
                        _targetText = _vitalityCounter;
                        break;
                }

                int _baseValue = _attributeBaseValues[i];

                // Checks both the counter text and the stored value. The text parses because
                // Update writes it just before this method runs. With a floor of 5, a value of 5
                // disables the button and 6 enables it.
                if (int.Parse(_targetText.text) <= _baseValue ||
                    _playerStats[i] <= _baseValue
                    )
                {
                    _subtractPointButtons[i].interactable = false;
                }
                else
                {
                    _subtractPointButtons[i].interactable = true;
                }
            }
        }
    }
    /// <summary>
    /// Spends one step from tab 7 on one attribute. With a step of 1 and 20 unspent, index 2 makes
    /// dexterity 6 and leaves 19 unspent. Nothing happens when unspent points are exactly 0.
    /// </summary>
    public void Add_PointToAttribute(int _index)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            return;
        }

        if(_pap._unspentPoints == 0)
        {
            return;
        }

        switch (_index)
        {
            case 0:
                _pap._strengthAttribute += _customizationTabs[7]._incrementValue;
                break;

            case 1:
                _pap._mindAttribute += _customizationTabs[7]._incrementValue;
                break;

            case 2:
                _pap._dexterityAttribute += _customizationTabs[7]._incrementValue;
                break;

            case 3:
                _pap._vitalityAttribute += _customizationTabs[7]._incrementValue;
                break;
        }

        _pap._unspentPoints -= _customizationTabs[7]._incrementValue;
    }
    /// <summary>
    /// Gives back one step from an attribute, but stops when that attribute's counter text equals
    /// its floor. For example, strength showing 5 stays at 5 and the unspent count does not rise.
    /// </summary>
    public void Subtract_PointToAttribute(int _index)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            return;
        }

        Text _targetText = null;

        switch (_index)
        {
            case 0:
                _targetText = _strengthCounter;
                break;

            case 1:
                _targetText = _mindCounter;
                break;

            case 2:
                _targetText = _dexterityCounter;
                break;

            case 3:
                _targetText = _vitalityCounter;
                break;
        }

        // Reads the counter rather than the stored value; Update keeps the two matched every
        // frame.
        int _targetValue = int.Parse(_targetText.text);

        if(_targetValue == _attributeBaseValues[_index])
        {
            return;
        }

        switch (_index)
        {
            case 0:
                _pap._strengthAttribute -= _customizationTabs[7]._incrementValue;
                break;

            case 1:
                _pap._mindAttribute -= _customizationTabs[7]._incrementValue;
                break;

            case 2:
                _pap._dexterityAttribute -= _customizationTabs[7]._incrementValue;
                break;

            case 3:
                _pap._vitalityAttribute -= _customizationTabs[7]._incrementValue;
                break;
        }

        _pap._unspentPoints += _customizationTabs[7]._incrementValue;
    }

    /// <summary>
    /// Starts from the reset (each attribute 5, 20 unspent), sets unspent to 0 and deals out 20
    /// points.
    /// </summary>
    public void Roll_AttributePoints()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        Reset_AttributePoints();
        _pap._unspentPoints = 0;

        _isRollingStats = true;

        int _remainingPoints = 20;

        // Each pass gives one point to strength, mind, dexterity and vitality in that order,
        // stopping as soon as none remain. Both cases of the switch deal this way, so 20 points
        // make five full passes and leave every attribute at 10.
        while (_remainingPoints > 0)
        {
            int _rand = UnityEngine.Random.Range(0, 2);

            switch (_rand)
            {
                case 0:
                    _pap._strengthAttribute++;
                    _remainingPoints--;

                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._mindAttribute++;
                    _remainingPoints--;

                    if(_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._dexterityAttribute++;
                    _remainingPoints--;

                    if(_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._vitalityAttribute++;
                    _remainingPoints--;
                    break;

                case 1:

                    _pap._strengthAttribute++;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._mindAttribute++;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._dexterityAttribute++;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._vitalityAttribute++;
                    _remainingPoints--; 

                    break;
            }
        }
    }

    public void Stop_StatRoll()
    {
        _isRollingStats = false;
    }

    /// <summary>
    /// Returns the attributes to their floor of 5 and the pool to 20; these numbers repeat
    /// _attributeBaseValues.
    /// </summary>
    public void Reset_AttributePoints()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        _pap._strengthAttribute = 5;
        _pap._mindAttribute = 5;
        _pap._dexterityAttribute = 5;
        _pap._vitalityAttribute = 5;
        _pap._unspentPoints = 20;
    }

    public void ClearCharacterNameInputField()
    {
        _characterNameInputField.text = string.Empty;
    }

    /// <summary>
    /// Picks a uniform entry from the selected race's default names. The int overload of Range
    /// excludes its upper bound, so the index stays below the list length. The list needs at least
    /// one name.
    /// </summary>
    public void RandomizeCharacterName()
    {
        ClearCharacterNameInputField();

        int _baseModel = _currentRaceSelected;

        string _randomName = _scriptablePlayerRaces[_baseModel]._raceDefaultNames
            [UnityEngine.Random.Range(0, _scriptablePlayerRaces[_baseModel]._raceDefaultNames.Length)];

        _characterNameInputField.text = _randomName;
    }

    /// <summary>
    /// Order matters here. SelectRace sets the current model and the slider bounds that
    /// ApplyRaceTemplate's random head values read. Reset_AttributePoints runs after the template,
    /// so the points end at 5 each with 20 unspent.
    /// </summary>
    public void ResetToDefaultState()
    {
        ClearCharacterNameInputField();
        SelectRace(0);
        ApplyRaceTemplate();
        Reset_AttributePoints();
        SelectCustomizationTab(0);
    }

    /// <summary>
    /// Shows only the chosen race's model and panel and sets the slider bounds; the stored
    /// appearance is not changed here.
    /// </summary>
    public void SelectRace(int _raceIndex)
    {
        _currentRaceSelected = _raceIndex;

        // The race's display model and panel.
        ScriptablePlayerRace _race = _scriptablePlayerRaces[_raceIndex];
        for (int i = 0; i < _raceDisplayModels.Length; i++)
        {
            // Only the model at _raceIndex stays active; _raceDisplayModels and
            // _scriptablePlayerRaces must share indices.
            _raceDisplayModels[i].gameObject.SetActive(i == _raceIndex);
        }
        _currentRaceModel = _raceDisplayModels[_raceIndex];
        _eD = _currentRaceModel._equipDisplay;
        _raceDescriptionHeader.text = _race._raceName;
        _raceDescriptorField.text = _race._raceDescription;
        _raceEmblemIcon.sprite = _race._raceEmblemIcon;
        _miscTag.text = _race._miscName;
        _earSelectorObj.SetActive(!_race._disableEarSelector);
        _mouthSelectorObj.SetActive(!_race._disableMouthSelector);
        _bodyHueSliderImage.sprite = _race._raceDisplayParams._bodyHueSliderSprite;

        // The race's bounds for each control.
        CharacterParamsGroup _params = _race._raceDisplayParams;
        // Each Vector2 range gives the slider minimum in x and the maximum in y.
        Set_SliderRange(_hueSlider, _params._bodyHueRange);
        Set_SliderRange(_brightnessSlider, _params._bodyBrightnessRange);
        Set_SliderRange(_contrastSlider, _params._bodyContrastRange);
        Set_SliderRange(_saturationSlider, _params._bodySaturationRange);
        Set_SliderRange(_headSlider_headWidth, _params._headWidthRange);
        Set_SliderRange(_headSlider_muzzle, _params._headModRange);
        Set_SliderRange(_bodySlider_height, _params._heightRange);
        Set_SliderRange(_bodySlider_width, _params._widthRange);
        Set_SliderRange(_bodySlider_armWidth, _params._armRange);
        Set_SliderRange(_bodySlider_chestSize, _params._boobRange);
        Set_SliderRange(_bodySlider_bellySize, _params._bellyRange);
        Set_SliderRange(_bodySlider_bottomWidth, _params._bottomRange);
        Set_SliderRange(_voicePitchSlider, _params._pitchRange);
    }

    private static void Set_SliderRange(Slider _slider, Vector2 _range)
    {
        _slider.minValue = _range.x;
        _slider.maxValue = _range.y;
    }
    /// <summary>
    /// Replaces the appearance with the race's first template but keeps the attribute points. It
    /// then tags the race and randomizes colors, body and head.
    /// </summary>
    public void ApplyRaceTemplate()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        DefaultAll();
        _currentTemplateIndex = 0;
        // _appearanceTemplates must hold at least one entry, because index 0 is read below.
        _maxTemplateIndex = _scriptablePlayerRaces[_currentRaceSelected]._appearanceTemplates.Length;

        _currentTemplateIndex = 0;
        // The five point values are saved before the template is written into element 3 and
        // restored after it. A character with strength 8 and 17 unspent keeps both.
        var _points = (_pap._unspentPoints, _pap._strengthAttribute, _pap._mindAttribute, _pap._dexterityAttribute, _pap._vitalityAttribute);
        _pap = _scriptablePlayerRaces[_currentRaceSelected]._appearanceTemplates[0];
        (_pap._unspentPoints, _pap._strengthAttribute, _pap._mindAttribute, _pap._dexterityAttribute, _pap._vitalityAttribute) = _points;
        _pap._setRaceTag = _scriptablePlayerRaces[_currentRaceSelected]._raceName;
        // Randomizing runs last, so the fields it sets replace the template's values.
        RandomizeAll();
    }
    /// <summary>
    /// Head randomizing reads _currentRaceModel, so a race must already be selected.
    /// </summary>
    public void RandomizeAll()
    {
        Randomize_ColorSliders();
        Randomize_BodySliders();
        Randomize_HeadSettings();
    }
    /// <summary>
    /// Sets body, hair, misc, foot and cloth colors to 0.5 and makes hair follow the body color.
    /// </summary>
    public void DefaultAll()
    {
        DefaultColorSliders();
        DefaultBodyColorSliders();
    }

    /// <summary>
    /// Marks only the tab at _tabIndex as selected; an index outside the array clears every tab.
    /// </summary>
    public void SelectCustomizationTab(int _tabIndex)
    {
        _currentCustomizationTab = _tabIndex;

        for(int i = 0; i < _customizationTabs.Length; i++)
        {
            if(i == _currentCustomizationTab)
            {
                _customizationTabs[i]._isSelected = true;
            }
            else
            {
                _customizationTabs[i]._isSelected = false;
            }
        }
    }

    /// <summary>
    /// The male preset randomizes body weights with voice pitch 1; the female preset below resets
    /// them to defaults with pitch 1.10.
    /// </summary>
    public void SelectBodyPreset_Male()
    {
        Randomize_BodySliders();
        _aSrcCharacterVoice.pitch = 1;
        Handle_CharacterCreationDisplay();
    }

    public void SelectBodyPreset_Female()
    {
        DefaultBodySliders();
        _aSrcCharacterVoice.pitch = 1.10f;
        Handle_CharacterCreationDisplay();
    }

    #region Custom Colors

    public void Randomize_ColorSliders()
    {
        Randomize_BodyColor();
        Randomize_HairColor();
        Randomize_MiscColor();
    }

    /// <summary>
    /// The float Range includes both ends, so each body and foot color value lies between 0 and 1.
    /// </summary>
    public void Randomize_BodyColor()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            return;
        }

        _pap._bodyColorHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._bodyColorBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._bodyColorContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._bodyColorSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._footHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._footBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._footContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._footSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void Randomize_HairColor()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        // Int Range(0, 99) returns 0 to 98. Values 76 to 98 make up 23 of those 99, so hair
        // follows the body color about 23 percent of the time.
        _pap._hairIsBodyColor = UnityEngine.Random.Range(0, 99) > 75;

        if (_pap._hairIsBodyColor)
        {
            // Setting isOn directly raises the toggle's change event, unlike the
            // SetIsOnWithoutNotify that Sync uses.
            _hairIsBodyColorToggle.isOn = true;
            _pap._hairIsBodyColor = true;
        }
        else
        {
            _hairIsBodyColorToggle.isOn = false;
            _pap._hairIsBodyColor = false;
        }

        _pap._hairStyleHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._hairStyleBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._hairStyleContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._hairStyleSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._clothHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._clothBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._clothContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._clothSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void Randomize_MiscColor()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._miscHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._miscBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._miscContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._miscSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void DefaultColorSliders()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._bodyColorHue = .5f;
        _pap._bodyColorBrightness = .5f;
        _pap._bodyColorContrast = .5f;
        _pap._bodyColorSaturation = .5f;

        _pap._hairStyleHue = .5f;
        _pap._hairStyleBrightness = .5f;
        _pap._hairStyleContrast = .5f;
        _pap._hairStyleSaturation = .5f;

        _pap._miscHue = .5f;
        _pap._miscBrightness = .5f;
        _pap._miscContrast = .5f;
        _pap._miscSaturation = .5f;
    }

    #endregion
    #region Custom Body
    /// <summary>
    /// Hair goes back to following the body color, and foot and cloth colors go back to 0.5.
    /// </summary>
    public void DefaultBodyColorSliders()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._hairIsBodyColor = true;
        _pap._footHue = .5f;
        _pap._footBrightness = .5f;
        _pap._footContrast = .5f;
        _pap._footSaturation = .5f;
        _pap._clothHue = .5f;
        _pap._clothBrightness = .5f;
        _pap._clothContrast = .5f;
        _pap._clothSaturation = .5f;
    }
    /// <summary>
    /// Bottom weight is left as it was.
    /// </summary>
    public void Randomize_BodySliders()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._heightWeight = UnityEngine.Random.Range(-1f, 1f);
        _pap._widthWeight = UnityEngine.Random.Range(-1f, 1f);
        _pap._armWeight = UnityEngine.Random.Range(-1f, 1f);
        _pap._torsoWeight = UnityEngine.Random.Range(-1f, 1f);
        // Both bounds are ints, so this is the int overload and yields whole numbers from 5 to 19.
        _pap._boobWeight = UnityEngine.Random.Range(5, 20);
        _pap._bellyWeight = UnityEngine.Random.Range(-1f, 1f);
        // Values 0 to 99 above 85 leave 86 to 99, which is 14 of 100, so about 14 percent come out
        // left-handed.
        _pap._isLeftHanded = (UnityEngine.Random.Range(0, 100) > 85) ? true : false;
    }

    /// <summary>
    /// Each chained assignment sets the slider, which raises its change event, and stores the
    /// literal (0 or 12) in the appearance. The expression's value is the assigned literal, not a
    /// read-back, so 12 stays stored even if the slider's range clamps it. Torso weight has no
    /// slider.
    /// </summary>
    public void DefaultBodySliders()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._heightWeight = _bodySlider_height.value = 0;
        _pap._widthWeight = _bodySlider_width.value = 0;
        _pap._armWeight = _bodySlider_armWidth.value = 0;
        _pap._torsoWeight = 0;
        _pap._boobWeight = _bodySlider_chestSize.value = 12;
        _pap._bellyWeight = _bodySlider_bellySize.value = 0;
        _pap._bottomWeight = _bodySlider_bottomWidth.value = 0;
    }

    public void ToggleBoobs()
    {
        // Swaps between the two icons; any other current sprite is replaced by _boobIcoSprite.
        _chestIcon.sprite = (_chestIcon.sprite == _boobIcoSprite) ? _torsoIcoSprite : _boobIcoSprite;
    }
    // Easter egginess 
    public void BoobSurpriseEffect()
    {
        // Assigning value clamps to the slider's maximum and raises its change event; Select then
        // gives the slider focus.
        _bodySlider_chestSize.value = 20;
        _bodySlider_chestSize.Select();
    }
    public void OnBoobSliderHold()
    {
        // The parameter stays true until OnBoobSliderRelease, so both the hold and release
        // handlers must be wired to the slider; the bottom and arm pairs below work the same way.
        _raceModelAnim.SetBool("Jiggle", true);
    }
    public void OnBoobSliderRelease()
    {
        _raceModelAnim.SetBool("Jiggle", false);
    }
    public void BottomSurpriseEffect()
    {
        _bodySlider_bottomWidth.value = 20;
        _bodySlider_bottomWidth.Select();
    }
    public void OnBottomSliderHold()
    {
        _raceModelAnim.SetBool("JiggleBottom", true);
    }
    public void OnBottomSliderRelease()
    {
        _raceModelAnim.SetBool("JiggleBottom", false);
    }
    public void OnArmSliderHold()
    {
        _raceModelAnim.SetBool("ArmFlex", true);
    }
    public void OnArmSliderRelease()
    {
        _raceModelAnim.SetBool("ArmFlex", false);
    }

    public void OnVoiceSliderRelease()
    {
        // Pitch changes only on release, so dragging the slider does not alter playback.
        _aSrcCharacterVoice.pitch = _voicePitchSlider.value;
    }
    #endregion
    #region Custom Head

    /// <summary>
    /// Each ID is drawn below its array's length because the int Range excludes the top value. The
    /// eye ID always comes out 0, since its range is 0 to 0.
    /// </summary>
    public void Randomize_HeadSettings()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._headWidth = UnityEngine.Random.Range(-1f, 1f);
        _pap._muzzleWeight = UnityEngine.Random.Range(-1f, 1f);
        _pap._eyeID = UnityEngine.Random.Range(0, 1);
        _pap._hairStyleID = UnityEngine.Random.Range(0, _scriptablePlayerRaces[_currentRaceSelected]._hairStyleMeshes.Length);
        _pap._tailID = UnityEngine.Random.Range(0, (_currentRaceModel._tailDisplays.Length));
        _pap._earID = UnityEngine.Random.Range(0, _currentRaceModel._earDisplays.Length);

        _pap._miscID = UnityEngine.Random.Range(0, _currentRaceModel._miscDisplays.Length);

        // This can only trigger when the model has more than 76 misc displays; in that case a hair
        // style of 0 is raised to 1.
        if(_pap._miscID > 75)
        {
            if(_pap._hairStyleID == 0)
            {
                _pap._hairStyleID = 1;
            }
        }
    }

    public void Apply_TextureValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._textureID = _value;
    }

    public void Apply_EarValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        // One selector feeds both fields. A value of 3 sets hair style 3 and clears the ear; a
        // value of 12 sets ear 12 and clears the hair style. Only one of the two is non-zero after
        // this call.
        if(_value < 10)
        {
            _pap._hairStyleID = _value;
            _pap._earID = 0;
        }
        else
        {
            _pap._earID = _value;
            _pap._hairStyleID = 0;
        }
    }

    public void Apply_EyeValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._eyeID = _value;
    }

    public void Apply_MouthValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._mouthID = _value;
    }

    public void Apply_HairValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._hairStyleID = _value;

        // A non-zero hair style clears the ear, matching the rule in Apply_EarValue.
        if(_pap._hairStyleID != 0)
        {
            _pap._earID = 0;
        }
    }

    public void Apply_MiscValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        // Index 0 means no prop, so the model gets null and the body colors. Any other value uses
        // the misc display at that index with the misc colors, so the value must fall within
        // _miscDisplays.
        _pap._miscID = _value;

        if (_pap._miscID != 0)
        {
            _currentRaceModel.Set_ActivePropProperties(_currentRaceModel._miscDisplays[_pap._miscID], 
                _pap._miscHue,
                _pap._miscBrightness,
                _pap._miscContrast,
                _pap._miscSaturation

                );
        }
        else
        {
            _currentRaceModel.Set_ActivePropProperties(null,
                _pap._bodyColorHue,
                _pap._bodyColorBrightness,
                _pap._bodyColorContrast,
                _pap._bodyColorSaturation

                );
        }
    }

    public void Apply_TailValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._tailID = _value;
    }

    public void Randomize_HairStyle()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        _pap._hairStyleID = UnityEngine.Random.Range(0, (_scriptablePlayerRaces[_currentRaceSelected]._hairStyleMeshes.Length));
    }

    public void Randomize_Misc()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        // Values 0 to 98 at or above 50 are 49 of 99, so a prop is rolled just under half the
        // time, and that roll can still give 0.
        int _rand = UnityEngine.Random.Range(0, 99);

        if(_rand >= 50)
        {
            _pap._miscID = UnityEngine.Random.Range(0, _currentRaceModel._miscDisplays.Length);

            if (_pap._miscID > 75)
            {
                if (_pap._hairStyleID == 0)
                {
                    _pap._hairStyleID = 1;
                }
            }
        }
        else
        {
            _pap._miscID = 0;
        }
    }

    /// <summary>
    /// Hair is rolled first so that Randomize_Misc can afterwards raise a hair style of 0 to 1.
    /// </summary>
    public void Randomize_Face()
    {
        Randomize_HairStyle();
        Randomize_Misc();
    }

    public void Apply_WeaponValue(int _value)
    {
        // A negative value keeps the previous choice but still refreshes the armor display; the
        // chestpiece and leggings methods below work the same way.
        if (_value >= 0)
        {
            _setWeaponIndex = _value;
            SetWeaponIndex = _setWeaponIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_ChestpieceValue(int _value)
    {
        if (_value >= 0)
        {
            _setChestpieceIndex = _value;
            SetChestpieceIndex = _setChestpieceIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_LeggingsValue(int _value)
    {
        if (_value >= 0)
        {
            _setLeggingsIndex = _value;
            SetLeggingsIndex = _setLeggingsIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_ArmorDyeValue(int _value)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if (_value >= 0)
        {
            // One dye goes to helm, chest, legs and cape together; the select screen reads only
            // the chest dye.
            _pap._helmDyeIndex = _pap._chestDyeIndex = _pap._legsDyeIndex = _pap._capeDyeIndex = _value;
            _setArmorDyeIndex = _value;
        }

        Handle_CharacterCreationDisplay();
    }

    /// <summary>
    /// Sets the Model_HasArmor animator flag. It is false when clothes are off, true only when the
    /// equip display and its body mesh exist, and left unchanged otherwise.
    /// </summary>
    public void Handle_CharacterCreationDisplay()
    {
        if (_clothesOffToggle.isOn)
        {
            _clothesOff = true;
            _raceModelAnim.SetBool("Model_HasArmor", false);
            return;
        }
        else
        {
            _clothesOff = false;
            if (_eD == null)
            {
                return;
            }

            if (_eD._armorBodyMesh == null)
            {
                return;
            }

            _raceModelAnim.SetBool("Model_HasArmor", true);
        }
    }

    #endregion

    #region CreateCharacter
    /// <summary>
    /// Stops silently on a blank name or a name already in use; otherwise it saves the new
    /// character and returns the screen to its default state.
    /// </summary>
    public void Create_Character()
    {
        ProfileDataManager _pdm = ProfileDataManager._current;
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        // The race being edited; its templates and starting item arrays are read below.
        ScriptablePlayerRace _scriptRace = _scriptablePlayerRaces[_currentRaceSelected];

        if (string.IsNullOrWhiteSpace(_characterNameInputField.text))
        {
            return;
        }

        // The name is trimmed before the duplicate check, so a name with trailing spaces matches
        // the same name without them. The comparison is case-sensitive and skips null files.
        _characterNameInputField.text = _characterNameInputField.text.Trim();

        if (_pdm._characterFiles != null)
        {
            foreach (CharacterFile _c in _pdm._characterFiles)
            {

                if (_characterNameInputField.text == _c?._nickName)
                {
                    return;
                }
            }
        }

        // Was crashing whenever the proper order of profiles did not match.
        for(int i = 0; i < _scriptRace._appearanceTemplates.Length;  i++)
        {
            // Compares each template with the current one. The loop does not break, so the last
            // equal entry wins: if templates 0 and 2 are both equal, the index becomes 2.
            if (_scriptRace._appearanceTemplates[i].Equals(_scriptablePlayerRaces[_currentRaceSelected]._appearanceTemplates[_currentTemplateIndex]))
            {
                Debug.Log($"Apply race preset is set to {_scriptablePlayerRaces[_currentRaceSelected]._raceName} {_currentTemplateIndex}. Presets index is {i}");

                _currentTemplateIndex = i;
            }
        }

        _pap._setRaceTag = _scriptRace._raceName;

        CharacterFile _newFile = new CharacterFile();

        _newFile._nickName = _characterNameInputField.text;

        _newFile._appearanceProfile = _pap;

        _newFile = _pdm.Scriptable_TransferActiveCharacterDataToSaveFile(_pap, _newFile);

        // Attribute values are written after Init_ApplyBaseStats so that call cannot replace them.
        // _attributes needs at least four slots ordered strength, mind, dexterity, vitality.
        _newFile = _newFile.Init_ApplyBaseStats();
        _newFile._statsProfile._attributePoints = _pap._unspentPoints;
        int[] _attributeValues = { _pap._strengthAttribute, _pap._mindAttribute, _pap._dexterityAttribute, _pap._vitalityAttribute };
        for (int i = 0; i < _attributeValues.Length; i++)
            _newFile._statsProfile._attributes[i]._attributeValue = _attributeValues[i];

        _newFile = _newFile.Init_InitalizePassiveSkills();

        // The picked weapon, chestpiece and leggings are worn; the race's starting items are carried.
        List<ItemData> _startingInventory = new List<ItemData>
        {
            new ItemData { _itemName = _scriptRace._startingWeapons[_setWeaponIndex]._itemName, _quantity = 1, _isEquipped = true },
            new ItemData { _itemName = _scriptRace._startingChestpieces[_setChestpieceIndex]._itemName, _quantity = 1, _isEquipped = true },
            new ItemData { _itemName = _scriptRace._startingLeggings[_setLeggingsIndex]._itemName, _quantity = 1, _isEquipped = true },
        };

        // Slots 0, 1 and 2 hold weapon, chestpiece and leggings, and the select screen reads them
        // by those positions, so the race's extra items are appended after them.
        for (int i = 0; i < _scriptRace._startingItems.Length; i++)
        {
            _startingInventory.Add(new ItemData { _itemName = _scriptRace._startingItems[i]._itemName, _quantity = 1 });
        }
        _newFile._inventoryProfile = _startingInventory.ToArray();

        // The file is saved first; the screen then resets and the select list is rebuilt from the
        // stored files.
        _pdm.Add_CharacterFile(_newFile);

        ResetToDefaultState();

        _charSelectManager.Initalize_CharacterFiles(_pdm.Claim_SavedCharacterData());
    }

    #endregion
    #region Setting Active State
    /// <summary>
    /// Shows the generic tooltip and fills it for attributes 0 to 3; any other index shows the
    /// tooltip without setting its text.
    /// </summary>
    public void Init_AttributeToolTip(int _index)
    {
        ToolTipManager._current._genericToolTip.Enable_ToolTip();

        switch (_index)
        {
            case 0:
                // strength
                ToolTipManager._current.Set_ToolTip(
                    "Physical Power",
                    "Increases the power of strength based abilities and physical attacks",
                    "Cannot be helped due to elvish genetics.",
                    "Gain 1.5 phyiscal damage",
                    "Gain 1.5 physical defense",
                    "Restore 1.5 health per new level.",
                    "Claw attack damage increases."
                    );
                break;

                case 1:
                // mind
                ToolTipManager._current.Set_ToolTip(
                    "Magical Power",
                    "Increases the power of mind based abilities and magical attacks",
                    "Cannot be helped due to elvish genetics.",
                    "Restore 1.5 PP when leveling up.",
                    "Restore 1% PP per turn.",
                    "Gain higher PP restoration on level up.",
                    "Consumable item effectiveness is increased."
                    );
                break;

                case 2:
                // dex
                ToolTipManager._current.Set_ToolTip(
                    "Physical Skill",
                    "Multiplies evasion and stamina restoration.",
                    "Depends on genetics. Open hand dancer!",
                    "Slightly reduce critical strike chance.",
                    "Restore slightly more stamina per turn.",
                    "Restore 1.5 stamina when leveling up.",
                    "Gain different ability text."
                    );
                break;

                case 3:
                // vit
                ToolTipManager._current.Set_ToolTip(
                    "Fortitude",
                    "Increases health regeneration and protection against mental effects.",
                    "Depends on genetics. Vitality is a human trait.",
                    "Slightly lower your chance to enter bleed state.",
                    "Restore slightly more health per turn.",
                    "Restore 1.5 hp when gaining a level.",
                    "Healing item effectiveness increases."
                    );
                break;
        }
    }
    public void Disable_Tooltip()
    {
        ToolTipManager._current._genericToolTip.Disable_ToolTip();
    }
    #endregion
}
