using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelectManager : MonoBehaviour
{
    public MainMenuManager _mainMenuManager;

    [Header("Character Select Manager")]
    [SerializeField] public GameObject _characterSelectPrefab;
    [SerializeField] public Transform _characterSelectListContent;
    public bool _isSendingCharacterFile;
    public readonly List<CharacterSelectListDataEntry> _characterSelectEntries = new List<CharacterSelectListDataEntry>();
    public bool _cachedSteamLobby;

    [Header("Character Select / Creation Camera")]
    [SerializeField] public Transform _baseCamTransform;
    public Transform _mainCamTransform;
    [Space]
    [SerializeField] public Vector3 _defaultCameraRotation;
    public Vector3 _defaultCameraPosition;
    [Space]
    [SerializeField] public float _cameraSensitivity;
    public bool _loadCameraEffect;

    [Header("UI")]
    public GameObject _characterSelectCanvasObject;
    [SerializeField] public Button _enterGameButton;
    [SerializeField] public Button _returnButton;
    [SerializeField] public Button _characterCreateButton;
    [SerializeField] public Button _characterDeleteButton;
    [SerializeField] public Text _gameModeTypeHeader;

    [Header("Character Delete Prompt")]
    [SerializeField] public InputField _characterDeleteConfirmInput;
    [SerializeField] public Button _characterDeleteConfirmButton;
    public bool _deleteCharacterPrompt;

    [Header("Character Display")]
    [SerializeField] public GameObject _initSelectEffectObject;

    public RaceModelEquipDisplay _setRaceModelED;

    [Header("Audio")]
    [SerializeField] public AudioSource _musicAsrc;

    public void Awake()
    {
        _mainCamTransform = Camera.main.transform;
    }

    public void Update()
    {
        if(_loadCameraEffect == true)
        {
            Handle_CameraControl();
        }
        Handle_HeaderText();
        Handle_CharacterSelectControl();
    }

    public void Handle_HeaderText()
    {
        _gameModeTypeHeader.text = Claim.Network.Claim_GameMode();
    }
    public void Reset_CameraRotation()
    {
        Cursor.visible = true; 
        _loadCameraEffect = true;

        _mainMenuManager.Set_MenuCondition(2);
        _mainMenuManager._characterCreationManager.ResetToDefaultState();

        // Reset Main Menu Camera Settings
        _defaultCameraRotation = new Vector3(0, 0, 0);
        _defaultCameraPosition = new Vector3(0, 3.20f, -13.80f);
    }
    public void Handle_CameraControl()
    {
        Vector3 _direction = new Vector3(0, 0, _returnButton.targetGraphic.canvasRenderer.GetAlpha() / 2);
        
        // The less this action is done the better. I hardcoded all of these!
        if (_mainCamTransform.localRotation != Quaternion.Euler(0, 180, 0))
        {
            _mainCamTransform.localPosition = Vector3.Lerp(_mainCamTransform.localPosition, new Vector3(0, 3.20f, -13.80f), .01f);
            _mainCamTransform.localRotation = Quaternion.Lerp(_mainCamTransform.localRotation, Quaternion.Euler(0, 180, 0), .01f * _cameraSensitivity);
            _loadCameraEffect = true;
            _cameraSensitivity = 12;
        }
        else
        {
            if(_cameraSensitivity > 2.5f)
            {
                _cameraSensitivity -= .005f;
            }
            
           Quaternion _direct = Quaternion.LookRotation(_direction);

            _mainCamTransform.localPosition = Vector3.Lerp(_mainCamTransform.localPosition, new Vector3(0, 2.65f, -1.1f), .0066f * _cameraSensitivity);
            _mainCamTransform.localRotation = Quaternion.Lerp(_mainCamTransform.localRotation, _direct, .066f * _cameraSensitivity);

            if (_mainCamTransform.localRotation == _direct)
            {
                _loadCameraEffect = false;
            }
        }
    }

    public void Handle_CharacterSelectControl()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        for (int i = 0; i < _characterSelectEntries.Count; i++)
        {
            if(_characterSelectEntries[i]._entryIndex == _pap._selectedSaveFile)
            {
                _characterSelectEntries[i]._entryIsSelected = true;
            }
            else
            {
                _characterSelectEntries[i]._entryIsSelected = false;
            }
        }

        // Do not remove this one, server will come online with 0 characters making this object null
        if (_setRaceModelED == null)
            return;

        // Model rotation and the intial aura burst (teleportation) (animation unused)
        if (_setRaceModelED.gameObject.activeInHierarchy == true)
        {
            if (_setRaceModelED.transform.localRotation.z > 360)
            {
                _setRaceModelED.transform.localRotation = new Quaternion(0, 0, 0, 0);
            }
            if (_setRaceModelED.transform.localRotation.z < 0)
            {
                _setRaceModelED.transform.localRotation = new Quaternion(0, 360, 0, 0);
            }
        }

        if (_setRaceModelED.transform.localScale.x < 2)
        {
            _setRaceModelED.transform.localScale += new Vector3(.01f, .01f, .01f);
        }
    }

    public void Apply_CharacterSelectDisplay()
    {
        Handle_EquipDisplays();
        Handle_HeaderText();
        
    }

    public void Handle_EquipDisplays()
    {
        ProfileDataManager _pdm = Claim.Player.Retrieve_PlayerMotherProfile();
        List<StatContainer> _playerStats = Claim.Player.Retrieve_ActiveStats();
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        PlayerRaceModel _setRaceModel = new PlayerRaceModel();

        if (_pdm == null) return;
        if (_pdm._profile == null) return;
        if (_pdm._profile._savedCharacters == null) return;
        if (_pdm._profile._savedCharacters.Length == 0) return;

        if (_playerStats.Count == 0) return;

        if (_pap == null) return;

        _pap = _pdm._profile._savedCharacters[_pap._selectedSaveFile]._savedAppearance;

        if (_pap == null)
        {
            Init_DeleteCharacterPrompt(false);
            return;
        }

        _setRaceModel = _mainMenuManager._characterCreationManager._raceDisplayModels[_pap._baseRaceIndex];
        _setRaceModel.Reset_RaceModel();

        int _raceIndex = _pap._raceIndex;

        PlayerRace _playerRaceData = new PlayerRace();

        for (int i = 0; i < _pdm._raceVariants.Length; i++)
        {
            if (_raceIndex == _pdm._raceVariants[i]._raceIndex)
            {
                _playerRaceData = _pdm._raceVariants[i];
            }
        }

        if(_playerRaceData == null)
        {
            return;
        }

        StatContainer _profileStats = _playerStats[_pap._raceIndex];

        _mainMenuManager._characterCreationManager._strengthCounter.text = _profileStats._statData[0].ToString();
        _mainMenuManager._characterCreationManager._mindCounter.text = _profileStats._statData[1].ToString();
        _mainMenuManager._characterCreationManager._dexterityCounter.text = _profileStats._statData[2].ToString();
        _mainMenuManager._characterCreationManager._vitalityCounter.text = _profileStats._statData[3].ToString();

        _setRaceModel = _mainMenuManager._characterCreationManager._raceDisplayModels[_pap._baseRaceIndex];
        _setRaceModel.gameObject.SetActive(true);
        _setRaceModel.Apply_RaceModelColorDisplay
            (
            _pap._mainColorProfile._bodyHue,
            _pap._mainColorProfile._skin_Brightness,
            _pap._mainColorProfile._skin_contrast,
            _pap._mainColorProfile._skin_saturation,
            _pap._mainColorProfile._footHue,
            _pap._mainColorProfile._footBrightness,
            _pap._mainColorProfile._footContrast,
            _pap._mainColorProfile._footSaturation,
            _playerRaceData
            );

        _setRaceModel.Init_EquipModelDisplay(_pap._raceIndex, _pap, _playerRaceData);

        #region Hair Colors

        PlayerRaceElements _setRaceElements = null;

        for (int i = 0; i < _setRaceModel._raceDisplayElements._raceElements.Length; i++)
        {
            if (_setRaceModel._raceDisplayElements._raceElements[i]._raceIndex == _pap._raceIndex)
            {
                _setRaceElements = _setRaceModel._raceDisplayElements._raceElements[i];
            }
        }

        if(_setRaceElements == null)
        {
            return;
        }

        if (_setRaceElements._animator == null)
        {
            return;
        }

        _setRaceElements._activeProps[_pap._mainHeadProfile._hairIndex].Set_ActivePropProperties

            (true,
            _pap._mainColorProfile._hairHue,
            _pap._mainColorProfile._hairBrightness,
            _pap._mainColorProfile._hairContrast,
            _pap._mainColorProfile._hairSaturation
            );

        #endregion

        #region Head Profile

        _setRaceModel._modelHead.localPosition = new Vector3(.10f, -_pap._mainHeadProfile._headMuzzle, 1.58f);
        _setRaceModel._modelHead.localScale = new Vector3(1, 1f + _pap._mainHeadProfile._headWidth, 1);

        _setRaceElements._animator.SetInteger("Eyes_Index", _pap._mainHeadProfile._eyeIndex);
        _setRaceElements._animator.SetInteger("Mouth_Index", _pap._mainHeadProfile._mouthIndex);
        _setRaceElements._animator.SetInteger("Misc_Index", _pap._mainHeadProfile._miscIndex);

        #endregion

        #region Body Profile

        _setRaceModel._modelObject.transform.localPosition = new Vector3(0, 0, 0);
        _setRaceModel._modelObject.transform.localScale = new Vector3(1 + _pap._mainBodyProfile._width, 1 + _pap._mainBodyProfile._height, 1 + _pap._mainBodyProfile._width);

        _setRaceElements._animator.SetFloat("Arm_Index", _pap._mainBodyProfile._armWidth);
        _setRaceElements._animator.SetFloat("ArmMod_Index", _pap._mainBodyProfile._armLength);

        _setRaceElements._animator.SetFloat("Jiggles_Index", _pap._mainBodyProfile._chestSize);
        _setRaceElements._animator.SetFloat("JiggleBelly_Index", _pap._mainBodyProfile._bellySize);
        _setRaceElements._animator.SetBool("LeftHanded", (_pap._mainBodyProfile._leftHanded >= 1) ? true : false);

        _setRaceElements._bottomObject.transform.localScale = new Vector3(.91f + _pap._mainBodyProfile._bellySize, .77f + (_pap._mainBodyProfile._bellySize / 10), .89f + _pap._mainBodyProfile._bellySize);
        #endregion

        #region Equipment Profile

        PlayerArmoryLoadout _setWeaponItem = _pap._mainArmoryOperations._weapon[0];
        PlayerArmoryLoadout _setChestpieceItem = _pap._mainArmoryOperations._chestpiece;
        PlayerArmoryLoadout _setLeggingsItem = _pap._mainArmoryOperations._leggings;
        int _setArmorDye = _pap._mainArmoryOperations._armorDye;

        _setRaceModel.Init_ArmorDisplay(_setWeaponItem._itemIndex, _setChestpieceItem._itemIndex, _setLeggingsItem._itemIndex, _setArmorDye);

        #endregion
    }
    public void Init_DeleteCharacterPrompt(bool isTrue)
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        if(_pap == null)
        {
            return;
        }

        if (_pap._savedCharacterList <= 0)
        {
            _deleteCharacterPrompt = false;
            return;
        }

        _deleteCharacterPrompt = isTrue;
    }

    public void Init_DeleteCharacter()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = Claim.Player.Retrieve_PlayerMotherProfile();

        if (_pap == null)
        {
            return;
        }

        if(_pdm == null)
        {
            return;
        }

        if (_pdm._profile._savedCharacters[_pap._selectedSaveFile]._characterName != _characterDeleteConfirmInput.text)
        {
            return;
        }

        if(_characterDeleteConfirmInput.text == null || _characterDeleteConfirmInput.text == string.Empty)
        {
            return;
        }

        _characterDeleteConfirmInput.text = null;

        _pdm.Remove_CharacterFile(_pap._selectedSaveFile);

        Initalize_CharacterFiles(_pdm.Claim_SavedCharacterData());

        _mainMenuManager._characterCreationManager.ResetToDefaultState();
    }

    public void Initalize_CharacterFiles(CharacterFile [] _characterFiles)
    {
        Clear_SelectEntries();
        GM._current.Retrieve_PlayerMotherProfile().Save_ProfileData();

        for(int i = 0; i < _characterFiles.Length; i++)
        {
            if(_characterFiles[i] == null)
            {
                return;
            }

            CharacterSelectListDataEntry _entry = Instantiate(_characterSelectPrefab, _characterSelectListContent).GetComponent<CharacterSelectListDataEntry>();
            _characterSelectEntries.Add(_entry);

            _entry.Init_CharacterSelectListDataEntry
                (
                this, _characterFiles[i]._characterName, i
                );
        }
    }

    public void Clear_SelectEntries()
    {
        for(int i = 0; i < _characterSelectEntries.Count; i++)
        {
            Destroy(_characterSelectEntries[i].gameObject);
        }

        _characterSelectEntries.Clear();
    }

    public void Select_CharacterFile()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = Claim.Player.Retrieve_PlayerMotherProfile();

        for(int i = 0; i < _characterSelectEntries.Count; i++)
        {
            if(_characterSelectEntries[i]._entryIsSelected == true)
            {
                _pap._selectedSaveFile = i;
            }
        }

        // Do not remove this. Useful for color armor persistence.
        PlayerAppearance_Profile _savedAppearance = _pdm._profile._savedCharacters[_pap._selectedSaveFile]._savedAppearance;
        PlayerArmoryLoadout [] _setRaceWeapons = _pdm.Claim_ScriptableRaceArmorLoadout(_savedAppearance._baseRaceIndex, _savedAppearance._raceIndex)._armoryOperations._weapon;
        _pap._mainArmoryOperations = _savedAppearance._mainArmoryOperations;
        _pap._mainArmoryOperations._weapon = _setRaceWeapons;
        _pap._currentWeaponSelected = _savedAppearance._currentWeaponSelected;
    }

    public void Send_CharacterFile()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        if(_pap == null)
        {
            return;
        }

        if(_pap._selectedSaveFile < 0)
        {
            return;
        }

        if(_isSendingCharacterFile == true || NetworkClient.isConnected == false)
        {
            return;
        }

        Claim.Door._current.Retrieve_Fade().Handle_InitiateFade(1);

        StartCoroutine(Process_SendCharacterFile());

        _mainMenuManager.Set_MenuCondition(3);
    }
    public IEnumerator Process_SendCharacterFile()
    {
        PlayerAppearance_Profile _pap = Claim.Player.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            yield break;
        }

        GM._current._localGameMode = NetworkClient.isHostClient ? GameModeType.CO_OP : GameModeType.COMPETITIVE;

        _isSendingCharacterFile = true;
        yield return new WaitForSeconds(1.80f);

        Claim.Door._current.Retrieve_Auth().Transmit_CharacterResponse(_pap._selectedSaveFile);

        _isSendingCharacterFile = false;

        yield break;
    }

    public IEnumerator Refresh_EnterGameButton()
    {
        _enterGameButton.GetComponent<LegacyItemListDataEntry>()._itemSelectButton.gameObject.SetActive(false);
        NetworkClient.Disconnect();
        _enterGameButton.GetComponent<LegacyItemListDataEntry>()._itemSelectButton.gameObject.SetActive(true);

        yield break;
    }
}    
