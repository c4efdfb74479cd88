using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public partial class CharacterCreationManager : MonoBehaviour
{
    public CharacterSelectManager _charSelectManager;

    [Header("Character Creation Manager")]
    public ScriptablePlayerRace[] _scriptablePlayerRaces;
    public PlayerRaceModel[] _raceDisplayModels;
    public PlayerRaceModel _currentRaceModel;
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

    public bool _isRollingStats;

    public bool _clothesOff;

    public int _availableAttributePoints;
    public readonly int[] _attributeBaseValues = { 5, 5, 5, 5 };
    public int _setArmorDyeIndex;
    public int _setWeaponIndex;
    public int _setChestpieceIndex;
    public int _setLeggingsIndex;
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

    public void Awake()
    {
        Init_AttributeToolTip(0);
    }

    public void Update()
    {
        Handle_InterfaceParameters();

        Handle_AttributeSetParams();

        for (int i = 0; i < _customizationTabs.Length; i++)
        {
            _customizationTabs[i].Refresh_MenuVisibility();
        }
    }

    public void Handle_InterfaceParameters()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _availableAttributePoints = 20;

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

    public void Handle_AttributeSetParams()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        List<StatContainer> _playerStats = GM._current.Retrieve_ActiveStats();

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

                int _val = _attributeBaseValues[i];

                if (int.Parse(_targetText.text) <= _val ||
                    _playerStats[_pap._baseRaceIndex]._statData[i] <= _val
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
    public void Add_PointToAttribute(int _index)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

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
    public void Subtract_PointToAttribute(int _index)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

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

    public void Roll_AttributePoints()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        _pap._unspentPoints = 0;

        _isRollingStats = true;

        int _remainingPoints = 20;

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

                    _pap._strengthAttribute--;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._mindAttribute--;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._dexterityAttribute--;
                    _remainingPoints--;
                    if (_remainingPoints <= 0)
                    {
                        break;
                    }

                    _pap._vitalityAttribute--;
                    _remainingPoints--; 

                    break;
            }
        }
    }

    public void Stop_StatRoll()
    {
        _isRollingStats = false;
    }

    public void Reset_AttributePoints()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        _pap._strengthAttribute = 5;
        _pap._mindAttribute = 5;
        _pap._dexterityAttribute = 5;
        _pap._vitalityAttribute = 5;
        _pap._unspentPoints = 0;
    }

    public void ClearCharacterNameInputField()
    {
        _characterNameInputField.text = string.Empty;
    }

    public void RandomizeCharacterName()
    {
        ClearCharacterNameInputField();

        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        int _baseModel = _pap._baseRaceIndex;
        int _setModel = _pap._raceIndex;

        string _randomName = GM._current._playerRaces[_baseModel]._playerRaceData[_setModel]._randomCharacterNames
            [UnityEngine.Random.Range(0, GM._current._playerRaces[_baseModel]._playerRaceData[_setModel]._randomCharacterNames.Length)];

        _characterNameInputField.text = _randomName;
    }

    public void SelectRace(int _i)
    {
        _currentRaceSelected = _i;
    }
    public void ApplyRaceTemplate()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        DefaultAll();
        _currentTemplateIndex = 0;
        _maxTemplateIndex = _scriptablePlayerRaces[_currentRaceSelected]._presets.Length;

        _pap._defaultTemplateIndex = 0;
        _pap._raceIndex = 0;
        _pap._customRace = _scriptablePlayerRaces[_currentRaceSelected]._presets[0]._customRace;
        RandomizeAll();
    }
    public void RandomizeAll()
    {
        Randomize_ColorSliders();
        Randomize_BodySliders();
        Randomize_HeadSettings();
    }
    public void DefaultAll()
    {
        DefaultColorSliders();
        DefaultBodyColorSliders();
    }

    public void SelectCustomizationTab(int _i)
    {
        _currentCustomizationTab = _i;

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

    public void Randomize_BodyColor()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            return;
        }

        _pap._mainColorProfile._bodyHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._skin_Brightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._skin_contrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._skin_saturation = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._footHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._footBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._footContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._footSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void Randomize_HairColor()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainColorProfile._hairColor_setPresetIsBody = UnityEngine.Random.Range(0, 99);

        if (_pap._mainColorProfile._hairColor_setPresetIsBody > 75)
        {
            _hairIsBodyColorToggle.isOn = true;
            _pap._mainColorProfile._hairColor_setPresetIsBody = 1;
        }
        else
        {
            _hairIsBodyColorToggle.isOn = false;
            _pap._mainColorProfile._hairColor_setPresetIsBody = 0;
        }

        _pap._mainColorProfile._hairHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._hairBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._hairContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._hairSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._clothHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._clothBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._clothContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._clothSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void Randomize_MiscColor()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainColorProfile._miscHue = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._miscBrightness = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._miscContrast = UnityEngine.Random.Range(0.0f, 1.0f);
        _pap._mainColorProfile._miscSaturation = UnityEngine.Random.Range(0.0f, 1.0f);
    }

    public void DefaultColorSliders()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainColorProfile._bodyHue = .5f;
        _pap._mainColorProfile._skin_Brightness = .5f;
        _pap._mainColorProfile._skin_contrast = .5f;
        _pap._mainColorProfile._skin_saturation = .5f;

        _pap._mainColorProfile._hairHue = .5f;
        _pap._mainColorProfile._hairBrightness = .5f;
        _pap._mainColorProfile._hairContrast = .5f;
        _pap._mainColorProfile._hairSaturation = .5f;

        _pap._mainColorProfile._miscHue = .5f;
        _pap._mainColorProfile._miscBrightness = .5f;
        _pap._mainColorProfile._miscContrast = .5f;
        _pap._mainColorProfile._miscSaturation = .5f;
    }

    #endregion
    #region Custom Body
    public void DefaultBodyColorSliders()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainColorProfile._hairColor_setPresetIsBody = 1;
        _pap._mainColorProfile._footHue = .5f;
        _pap._mainColorProfile._footBrightness = .5f;
        _pap._mainColorProfile._footContrast = .5f;
        _pap._mainColorProfile._footSaturation = .5f;
        _pap._mainColorProfile._clothHue = .5f;
        _pap._mainColorProfile._clothBrightness = .5f;
        _pap._mainColorProfile._clothContrast = .5f;
        _pap._mainColorProfile._clothSaturation = .5f;
    }
    public void Randomize_BodySliders()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainBodyProfile._height = UnityEngine.Random.Range(-1, 1);
        _pap._mainBodyProfile._width = UnityEngine.Random.Range(-1, 1);
        _pap._mainBodyProfile._armWidth = UnityEngine.Random.Range(-1, 1);
        _pap._mainBodyProfile._armLength = UnityEngine.Random.Range(-1, 1);
        _pap._mainBodyProfile._chestSize = UnityEngine.Random.Range(5, 20);
        _pap._mainBodyProfile._bellySize = UnityEngine.Random.Range(-1, 1);
        _pap._mainBodyProfile._leftHanded = (UnityEngine.Random.Range(0, 100) > 85) ? 1 : 0;
    }

    public void DefaultBodySliders()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        _pap._mainBodyProfile._height = _bodySlider_height.value = 0;
        _pap._mainBodyProfile._width = _bodySlider_width.value = 0;
        _pap._mainBodyProfile._armWidth = _bodySlider_armWidth.value = 0;
        _pap._mainBodyProfile._armLength = _bodySlider_chestSize.value = 0;
        _pap._mainBodyProfile._chestSize = _bodySlider_bellySize.value = 12;
        _pap._mainBodyProfile._bellySize = _bodySlider_bottomWidth.value = 0;
    }

    public void ToggleBoobs()
    {
        _chestIcon.sprite = (_chestIcon.sprite == _boobIcoSprite) ? _torsoIcoSprite : _boobIcoSprite;
    }
    // Easter egginess 
    public void BoobSurpriseEffect()
    {
        _bodySlider_chestSize.value = 20;
        _bodySlider_chestSize.Select();
    }
    public void OnBoobSliderHold()
    {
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
        _aSrcCharacterVoice.pitch = _voicePitchSlider.value;
    }
    #endregion
    #region Custom Head

    public void Randomize_HeadSettings()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._headWidth = UnityEngine.Random.Range(-1, 1);
        _pap._mainHeadProfile._headMuzzle = UnityEngine.Random.Range(-1, 1);
        _pap._mainHeadProfile._eyeIndex = UnityEngine.Random.Range(0, 1);
        _pap._mainHeadProfile._hairIndex = UnityEngine.Random.Range(0, 99);
        _pap._mainHeadProfile._tailIndex = UnityEngine.Random.Range(0, (GM._current._tailProps.Length));
        _pap._mainHeadProfile._earIndex = UnityEngine.Random.Range(0, 10);

        _pap._mainHeadProfile._miscIndex = UnityEngine.Random.Range(0, 99);

        if(_pap._mainHeadProfile._miscIndex > 75)
        {
            if(_pap._mainHeadProfile._hairIndex == 0)
            {
                _pap._mainHeadProfile._hairIndex = 1;
            }
        }
    }

    public void Apply_TextureValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._textureSet = _value;
    }

    public void Apply_EarValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        if(_value < 10)
        {
            _pap._mainHeadProfile._hairIndex = _value;
            _pap._mainHeadProfile._earIndex = 0;
        }
        else
        {
            _pap._mainHeadProfile._earIndex = _value;
            _pap._mainHeadProfile._hairIndex = 0;
        }
    }

    public void Apply_EyeValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._eyeIndex = _value;
    }

    public void Apply_MouthValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._mouthIndex = _value;
    }

    public void Apply_HairValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._hairIndex = _value;

        if(_pap._mainHeadProfile._hairIndex != 0)
        {
            _pap._mainHeadProfile._earIndex = 0;
        }
    }

    public void Apply_MiscValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._miscIndex = _value;

        if (_pap._mainHeadProfile._miscIndex != 0)
        {
            _eD._playerHeadElements.Set_ActivePropProperties(_eD._playerHeadElements._miscProps[_pap._mainHeadProfile._miscIndex], 
                _pap._mainColorProfile._miscHue,
                _pap._mainColorProfile._miscBrightness,
                _pap._mainColorProfile._miscContrast,
                _pap._mainColorProfile._miscSaturation

                );
        }
        else
        {
            _eD._playerHeadElements.Set_ActivePropProperties(null,
                _pap._mainColorProfile._bodyHue,
                _pap._mainColorProfile._skin_Brightness,
                _pap._mainColorProfile._skin_contrast,
                _pap._mainColorProfile._skin_saturation

                );
        }
    }

    public void Apply_TailValue(int _value)
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        _pap._mainHeadProfile._tailIndex = _value;
    }

    public void Randomize_HairStyle()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = GM._current.Retrieve_PlayerMotherProfile();

        _pap._mainHeadProfile._hairIndex = UnityEngine.Random.Range(0, (_pdm._raceVariants[_pap._raceIndex]._hairProps.Length));
    }

    public void Randomize_Misc()
    {
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);

        int _rand = UnityEngine.Random.Range(0, 99);

        if(_rand >= 50)
        {
            _pap._mainHeadProfile._miscIndex = UnityEngine.Random.Range(0, GM._current._miscProps.Length);

            if (_pap._mainHeadProfile._miscIndex > 75)
            {
                if (_pap._mainHeadProfile._hairIndex == 0)
                {
                    _pap._mainHeadProfile._hairIndex = 1;
                }
            }
        }
        else
        {
            _pap._mainHeadProfile._miscIndex = 0;
        }
    }

    public void Randomize_Face()
    {
        Randomize_HairStyle();
        Randomize_Misc();
    }

    public void Apply_WeaponValue(int _value)
    {
        
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = GM._current.Retrieve_PlayerMotherProfile();

        if (_value >= 0)
        {
            _pap._mainArmoryOperations._weapon[0]._itemIndex = _value;
            SetWeaponIndex = _pap._mainArmoryOperations._weapon[0]._itemIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_ChestpieceValue(int _value)
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = GM._current.Retrieve_PlayerMotherProfile();

        if (_value >= 0)
        {
            _pap._mainArmoryOperations._chestpiece._itemIndex = _value;
            SetChestpieceIndex = _pap._mainArmoryOperations._chestpiece._itemIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_LeggingsValue(int _value)
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = GM._current.Retrieve_PlayerMotherProfile();

        if (_value >= 0)
        {
            _pap._mainArmoryOperations._leggings._itemIndex = _value;
            SetLeggingsIndex = _pap._mainArmoryOperations._leggings._itemIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Apply_ArmorDyeValue(int _value)
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        if (_value >= 0)
        {
            _pap._mainArmoryOperations._armorDye = _value;
            _setArmorDyeIndex = _pap._armorDyes[_setArmorDyeIndex].Claim_ScriptArmorDye()._itemIndex;
        }

        Handle_CharacterCreationDisplay();
    }

    public void Handle_CharacterCreationDisplay()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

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

            if (_eD._playerArmorElements == null)
            {
                return;
            }

            _raceModelAnim.SetBool("Model_HasArmor", true);
        }
    }

    #endregion

    #region CreateCharacter
    public void Create_Character()
    {
        ProfileDataManager _pdm = GM._current.Retrieve_PlayerMotherProfile();
        PlayerAppearance_Profile _pap = GM._current.Claim_CustomizationElement(3);
        ScriptablePlayerRace _scriptRace = GM._current.Claim_ScriptablePlayer(_pap._baseRaceIndex);

        if (string.IsNullOrWhiteSpace(_characterNameInputField.text))
        {
            return;
        }

        _characterNameInputField.text = _characterNameInputField.text.Trim();

        if (_pdm._profile._savedCharacters != null)
        {
            foreach (CharacterFile _c in _pdm._profile._savedCharacters)
            {

                if (_characterNameInputField.text == _c._characterName)
                {
                    return;
                }
            }
        }

        // Was crashing whenever the proper order of profiles did not match.
        for(int i = 0; i < _scriptRace._presets.Length;  i++)
        {
            if (_scriptRace._presets[i]._presetName == _scriptablePlayerRaces[_currentRaceSelected]._presets[_currentTemplateIndex]._presetName)
            {
                Debug.Log($"Apply race preset is set to {_scriptablePlayerRaces[_currentRaceSelected]._presets[_currentTemplateIndex]._presetName}. Presets index is {i}");

                _pap._defaultTemplateIndex = i;
            }
        }

        _pap._raceIndex = _pap._defaultTemplateIndex;

        CharacterFile _newFile = new CharacterFile();

        _newFile._characterName = _characterNameInputField.text;

        _newFile._savedAppearance = _pap;

        _newFile = _pdm.Scriptable_TransferActiveCharacterDataToSaveFile(_pap, _newFile);

        _newFile = _newFile.Init_ApplyBaseStats();

        _newFile = _newFile.Init_InitalizePassiveSkills();

        ScriptableRaceArmorloadout _scriptableArmorloadout = _pdm.Claim_ScriptableRaceArmorLoadout(_newFile._savedAppearance._baseRaceIndex, _newFile._savedAppearance._raceIndex);

        _newFile._savedAppearance._mainArmoryOperations._weapon = new PlayerArmoryLoadout[1];
        _newFile._savedAppearance._mainArmoryOperations._armory = new PlayerArmoryLoadout[1];
        _newFile._savedAppearance._mainArmoryOperations._starterAbilities = new PlayerArmoryLoadout[1];

        for(int i = 0; i < _scriptableArmorloadout._armoryOperations._weapon.Length; i++)
        {
            _newFile._savedAppearance._mainArmoryOperations._weapon[0] = _scriptableArmorloadout._armoryOperations._weapon[i];
        }

        _newFile._savedAppearance._mainArmoryOperations._acquiredAbilities = new PlayerArmoryLoadout[1];
        for (int i = 0; i < _scriptableArmorloadout._armoryOperations._starterAbilities.Length; i++)
        {
            _newFile._savedAppearance._mainArmoryOperations._acquiredAbilities[0] = _scriptableArmorloadout._armoryOperations._starterAbilities[i];
        }

        _pdm.Add_CharacterFile(_newFile);

        ResetToDefaultState();

        _charSelectManager.Initalize_CharacterFiles(_pdm.Claim_SavedCharacterData());
    }

    #endregion
    #region Setting Active State
    public void Init_AttributeToolTip(int _index)
    {
        SharedGameOverlay._current.Set_ToolTipState(true);

        switch (_index)
        {
            case 0:
                // strength
                SharedGameOverlay._current.Set_ToolTip(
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
                SharedGameOverlay._current.Set_ToolTip(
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
                SharedGameOverlay._current.Set_ToolTip(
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
                SharedGameOverlay._current.Set_ToolTip(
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
        SharedGameOverlay._current.Set_ToolTipState(false);
    }
    #endregion
}
