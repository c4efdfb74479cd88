/*
 * Runs the character select screen. It lists saved character files as entries, highlights the one
 * at the index ProfileDataManager holds as selected, and draws that file's appearance and
 * equipment on the matching race model owned by the creation manager. Selecting a file copies its
 * appearance into GameManager element 3, the same slot the creation screen edits. The screen also
 * moves the camera into the creation view, deletes a character once its name is typed back, and
 * sends the chosen file to the server over a Mirror connection after a fade and a short wait.
 */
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
    /// <summary>
    /// Set during the wait in Process_SendCharacterFile, so a second send returns early.
    /// </summary>
    public bool _isSendingCharacterFile;
    /// <summary>
    /// Holds one entry per non-null file and is rebuilt by Initalize_CharacterFiles.
    /// </summary>
    public readonly List<CharacterSelectListDataEntry> _characterSelectEntries = new List<CharacterSelectListDataEntry>();
    public bool _cachedSteamLobby;
    public int _tempIndex;

    [Header("Character Select / Creation Camera")]
    [SerializeField] public Transform _baseCamTransform;
    public Transform _mainCamTransform;
    [Space]
    [SerializeField] public Vector3 _defaultCameraRotation;
    public Vector3 _defaultCameraPosition;
    [Space]
    [SerializeField] public float _cameraSensitivity;
    /// <summary>
    /// While true, Update moves the camera through Handle_CameraControl, which clears the flag once
    /// the camera reaches its final rotation.
    /// </summary>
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

    /// <summary>
    /// While this is null, Handle_CharacterSelectControl stops after setting the highlights.
    /// </summary>
    public RaceModelEquipDisplay _setRaceModelED;

    [Header("Audio")]
    [SerializeField] public AudioSource _musicAsrc;

    public void Awake()
    {
        // Needs a camera tagged as main to exist when this object wakes.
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
        _gameModeTypeHeader.text = _mainMenuManager._networkInitCondition.ToString();
    }
    /// <summary>
    /// Opens the creation menu with a fresh default character and starts the camera move.
    /// </summary>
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
    /// <summary>
    /// Works in two phases. First, position and rotation ease toward the overview pose until the
    /// rotation reaches 180 degrees about y, using Unity's approximate quaternion equality. Then
    /// the camera eases toward (0, 2.65, -1.1) facing forward while its speed factor decays.
    /// </summary>
    public void Handle_CameraControl()
    {
        // Points along +z. LookRotation uses only the direction, so the alpha-based length does
        // not change the rotation as long as it is positive.
        Vector3 _direction = new Vector3(0, 0, _returnButton.targetGraphic.canvasRenderer.GetAlpha() / 2);
        
        // The less this action is done the better. I hardcoded all of these!
        if (_mainCamTransform.localRotation != Quaternion.Euler(0, 180, 0))
        {
            _mainCamTransform.localPosition = Vector3.Lerp(_mainCamTransform.localPosition, new Vector3(0, 3.20f, -13.80f), .01f);
            _mainCamTransform.localRotation = Quaternion.Lerp(_mainCamTransform.localRotation, Quaternion.Euler(0, 180, 0), .01f * _cameraSensitivity);
            _loadCameraEffect = true;
            // The factor set here drives the rotation step from the next frame on: 0.01 × 12 moves
            // 0.12 of the remaining angle per frame.
            _cameraSensitivity = 12;
        }
        else
        {
            if(_cameraSensitivity > 2.5f)
            {
                // Falls by 0.005 per frame, so starting from 12 it takes 1900 frames, about 32
                // seconds at the 60 fps set by MainMenuManager, to reach 2.5.
                _cameraSensitivity -= .005f;
            }
            
           Quaternion _direct = Quaternion.LookRotation(_direction);

            // With a factor of 12, each frame covers 0.079 of the remaining distance for position
            // and 0.79 for rotation.
            _mainCamTransform.localPosition = Vector3.Lerp(_mainCamTransform.localPosition, new Vector3(0, 2.65f, -1.1f), .0066f * _cameraSensitivity);
            _mainCamTransform.localRotation = Quaternion.Lerp(_mainCamTransform.localRotation, _direct, .066f * _cameraSensitivity);

            if (_mainCamTransform.localRotation == _direct)
            {
                _loadCameraEffect = false;
            }
        }
    }

    /// <summary>
    /// Highlights only the entries whose file index equals the selected one, and none when the
    /// index is -1.
    /// </summary>
    public void Handle_CharacterSelectControl()
    {
        for (int i = 0; i < _characterSelectEntries.Count; i++)
        {
            if(_characterSelectEntries[i]._dataID == ProfileDataManager._current.SelectedFileIndex)
            {
                _characterSelectEntries[i]._isHighlighted = true;
            }
            else
            {
                _characterSelectEntries[i]._isHighlighted = false;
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

        // Grows by 0.01 per axis each frame until x reaches 2, which takes 100 frames from a scale
        // of 1.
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

    /// <summary>
    /// Draws the selected file on its race's display model. The appearance goes into element 3, the
    /// race is found from the saved race tag, and then stats, colors, head, body and equipment are
    /// applied.
    /// </summary>
    public void Handle_EquipDisplays()
    {
        ProfileDataManager _pdm = ProfileDataManager._current;
        CharacterFile[] _savedFiles = ProfileDataManager._current._characterFiles;
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        PlayerRaceModel _setRaceModel = new PlayerRaceModel();

        if (_pdm == null) return;
        if (_pdm._characterFiles == null) return;
        if (_pdm._characterFiles.Length <= _pdm.SelectedFileIndex) return;
        if (_pdm._characterFiles.Length == 0) return;

        if (_savedFiles.Length == 0) return;

        if (_pap == null) return;

        // The selected file's appearance replaces element 3; a null file keeps the current
        // appearance and closes the delete prompt below.
        _pap = _pdm._characterFiles[_pdm.SelectedFileIndex]?._appearanceProfile ?? _pap;

        if (_pdm._characterFiles[_pdm.SelectedFileIndex] == null)
        {
            Init_DeleteCharacterPrompt(false);
            return;
        }

        // Maps race tag to race asset to its index in the creation manager's race array, which
        // also indexes the display models; the tag must name a race in that array.
        _setRaceModel = _mainMenuManager._characterCreationManager._raceDisplayModels[System.Array.IndexOf(_mainMenuManager._characterCreationManager._scriptablePlayerRaces, GameManager._current.LocateRace(_pap._setRaceTag))];
        _setRaceModel.Reset_RaceModel();

        int _raceIndex = System.Array.IndexOf(_mainMenuManager._characterCreationManager._scriptablePlayerRaces, GameManager._current.LocateRace(_pap._setRaceTag));

        ScriptablePlayerRace _playerRaceData = GameManager._current.LocateRace(_pap._setRaceTag);

        for (int i = 0; i < _mainMenuManager._characterCreationManager._scriptablePlayerRaces.Length; i++)
        {
            if (_raceIndex == i)
            {
                _playerRaceData = _mainMenuManager._characterCreationManager._scriptablePlayerRaces[i];
            }
        }

        if(_playerRaceData == null)
        {
            return;
        }

        // Attributes 0 to 3 are strength, mind, dexterity and vitality, the order in which
        // Create_Character writes them.
        AttributeStruct[] _profileStats = _savedFiles[_pdm.SelectedFileIndex]._statsProfile._attributes;

        _mainMenuManager._characterCreationManager._strengthCounter.text = _profileStats[0]._attributeValue.ToString();
        _mainMenuManager._characterCreationManager._mindCounter.text = _profileStats[1]._attributeValue.ToString();
        _mainMenuManager._characterCreationManager._dexterityCounter.text = _profileStats[2]._attributeValue.ToString();
        _mainMenuManager._characterCreationManager._vitalityCounter.text = _profileStats[3]._attributeValue.ToString();

        _setRaceModel = _mainMenuManager._characterCreationManager._raceDisplayModels[System.Array.IndexOf(_mainMenuManager._characterCreationManager._scriptablePlayerRaces, GameManager._current.LocateRace(_pap._setRaceTag))];
        _setRaceModel.gameObject.SetActive(true);
        _setRaceModel.Apply_RaceModelColorDisplay
            (
            _pap._bodyColorHue,
            _pap._bodyColorBrightness,
            _pap._bodyColorContrast,
            _pap._bodyColorSaturation,
            _pap._footHue,
            _pap._footBrightness,
            _pap._footContrast,
            _pap._footSaturation,
            _playerRaceData
            );

        _setRaceModel.Init_EquipModelDisplay(_raceIndex, _pap, _playerRaceData);

        #region Hair Colors

        PlayerRaceModel _setRaceElements = null;

        for (int i = 0; i < _mainMenuManager._characterCreationManager._raceDisplayModels.Length; i++)
        {
            if (i == _raceIndex)
            {
                _setRaceElements = _setRaceModel;
            }
        }

        if(_setRaceElements == null)
        {
            return;
        }

        if (_setRaceElements._raceAnimator == null)
        {
            return;
        }

        _setRaceElements.Set_ActivePropProperties

            (true,
            _pap._hairStyleHue,
            _pap._hairStyleBrightness,
            _pap._hairStyleContrast,
            _pap._hairStyleSaturation
            );

        #endregion

        #region Head Profile

        // Muzzle weight lowers the head bone and head width stretches its y scale: a muzzle of 0.5
        // and a width of 0.2 give a y position of -0.5 and a y scale of 1.2.
        _setRaceModel._headBoneTransform.localPosition = new Vector3(.10f, -_pap._muzzleWeight, 1.58f);
        _setRaceModel._headBoneTransform.localScale = new Vector3(1, 1f + _pap._headWidth, 1);

        _setRaceElements._raceAnimator.SetInteger("Eyes_Index", _pap._eyeID);
        _setRaceElements._raceAnimator.SetInteger("Mouth_Index", _pap._mouthID);
        _setRaceElements._raceAnimator.SetInteger("Misc_Index", _pap._miscID);

        #endregion

        #region Body Profile

        _setRaceModel._armatureTransform.transform.localPosition = new Vector3(0, 0, 0);
        // Width scales x and z, and height scales y: a width of -0.3 and a height of 0.1 give
        // (0.7, 1.1, 0.7).
        _setRaceModel._armatureTransform.transform.localScale = new Vector3(1 + _pap._widthWeight, 1 + _pap._heightWeight, 1 + _pap._widthWeight);

        _setRaceElements._raceAnimator.SetFloat("Arm_Index", _pap._armWeight);
        _setRaceElements._raceAnimator.SetFloat("ArmMod_Index", _pap._torsoWeight);

        _setRaceElements._raceAnimator.SetFloat("Jiggles_Index", _pap._boobWeight);
        _setRaceElements._raceAnimator.SetFloat("JiggleBelly_Index", _pap._bellyWeight);
        _setRaceElements._raceAnimator.SetBool("LeftHanded", (_pap._isLeftHanded) ? true : false);

        _setRaceElements._bottomWeight = _pap._bottomWeight;
        #endregion

        #region Equipment Profile

        // Slots 0 to 2 are weapon, chestpiece and leggings, as Create_Character lays them out. The
        // chest dye stands for every armor piece because creation sets all four alike.
        ItemData _setWeaponItem = _savedFiles[_pdm.SelectedFileIndex]._inventoryProfile[0];
        ItemData _setChestpieceItem = _savedFiles[_pdm.SelectedFileIndex]._inventoryProfile[1];
        ItemData _setLeggingsItem = _savedFiles[_pdm.SelectedFileIndex]._inventoryProfile[2];
        int _setArmorDye = _pap._chestDyeIndex;

        _setRaceModel.Init_ArmorDisplay(_setWeaponItem, _setChestpieceItem, _setLeggingsItem, _setArmorDye);

        #endregion
    }
    /// <summary>
    /// Opens or closes the delete prompt, but keeps it closed when no non-null file exists.
    /// </summary>
    public void Init_DeleteCharacterPrompt(bool isTrue)
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if(_pap == null)
        {
            return;
        }

        if (System.Array.FindAll(ProfileDataManager._current._characterFiles, _file => _file != null).Length <= 0)
        {
            _deleteCharacterPrompt = false;
            return;
        }

        _deleteCharacterPrompt = isTrue;
    }

    /// <summary>
    /// Deletes the selected file only when the typed text is not empty and matches its nickname
    /// exactly. It then rebuilds the list and resets the creation screen.
    /// </summary>
    public void Init_DeleteCharacter()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = ProfileDataManager._current;

        if (_pap == null)
        {
            return;
        }

        if(_pdm == null)
        {
            return;
        }

        if (_pdm._characterFiles[_pdm.SelectedFileIndex]._nickName != _characterDeleteConfirmInput.text)
        {
            return;
        }

        if(_characterDeleteConfirmInput.text == null || _characterDeleteConfirmInput.text == string.Empty)
        {
            return;
        }

        _characterDeleteConfirmInput.text = null;

        _pdm.Remove_CharacterFile(_pdm.SelectedFileIndex);

        Initalize_CharacterFiles(_pdm.Claim_SavedCharacterData());

        _mainMenuManager._characterCreationManager.ResetToDefaultState();
    }

    /// <summary>
    /// Old entries are destroyed first so entries do not pile up. Null slots are skipped, but i is
    /// still passed as the entry's ID, so files [first, null, third] give entries 0 and 2, matching
    /// the positions compared against SelectedFileIndex.
    /// </summary>
    public void Initalize_CharacterFiles(CharacterFile [] _characterFiles)
    {
        Clear_SelectEntries();
        ProfileDataManager._current.Cache_CharacterFiles();

        for(int i = 0; i < _characterFiles.Length; i++)
        {
            if(_characterFiles[i] == null)
            {
                continue;
            }

            CharacterSelectListDataEntry _entry = Instantiate(_characterSelectPrefab, _characterSelectListContent).GetComponent<CharacterSelectListDataEntry>();
            _characterSelectEntries.Add(_entry);

            _entry.Init_CharacterSelectListDataEntry
                (
                this, _characterFiles[i]._nickName, i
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

    /// <summary>
    /// Makes the file at _index the active one and redraws the display from the selected index.
    /// </summary>
    public void Clone_CharacterFileClass(int _index)
    {
        ProfileDataManager._current._characterFile = ProfileDataManager._current._characterFiles[_index];
        Apply_CharacterSelectDisplay();
    }

    /// <summary>
    /// Takes the highlighted entry's file index as the selection and copies that file's appearance
    /// into element 3. It then looks up the weapon's position among the race's starting weapons;
    /// IndexOf gives -1 when the item is not among them.
    /// </summary>
    public void Select_CharacterFile()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);
        ProfileDataManager _pdm = ProfileDataManager._current;

        for(int i = 0; i < _characterSelectEntries.Count; i++)
        {
            if(_characterSelectEntries[i]._isHighlighted == true)
            {
                _pdm.Set_FileIndex(_characterSelectEntries[i]._dataID);
            }
        }

        // Do not remove this. Useful for color armor persistence.
        PlayerAppearanceStruct _savedAppearance = _pdm._characterFiles[_pdm.SelectedFileIndex]._appearanceProfile;
        ScriptableWeapon [] _setRaceWeapons = GameManager._current.LocateRace(_savedAppearance._setRaceTag)._startingWeapons;
        _pap = _savedAppearance;
        _mainMenuManager._characterCreationManager.SetWeaponIndex = System.Array.IndexOf(_setRaceWeapons, GameManager._current.LocateItem(_pdm._characterFiles[_pdm.SelectedFileIndex]._inventoryProfile[0]._itemName));
        _pdm._characterFile = _pdm._characterFiles[_pdm.SelectedFileIndex];
    }

    /// <summary>
    /// Needs a selected file, a live connection and no send already under way. It fades out, starts
    /// the send and switches the menu to in-game.
    /// </summary>
    public void Send_CharacterFile()
    {
        ref PlayerAppearanceStruct _pap = ref GameManager._current.Claim_CustomizationElement(3);

        if(_pap == null)
        {
            return;
        }

        if(ProfileDataManager._current.SelectedFileIndex < 0)
        {
            return;
        }

        if(_isSendingCharacterFile == true || NetworkClient.isConnected == false)
        {
            return;
        }

        LoadSceneManager._current.Handle_InitiateFade(1);

        StartCoroutine(Process_SendCharacterFile());

        _mainMenuManager.Set_MenuCondition(3);
    }
    public IEnumerator Process_SendCharacterFile()
    {
        PlayerAppearanceStruct _pap = GameManager._current.Claim_CustomizationElement(3);

        if (_pap == null)
        {
            yield break;
        }

        // The host's own client plays co-op; a remote client plays competitive.
        GameManager._current._localGameMode = NetworkClient.isHostClient ? GameModeType.CO_OP : GameModeType.COMPETITIVE;

        // Stays true through the 1.8 second wait, so Send_CharacterFile ignores repeat calls
        // during that time.
        _isSendingCharacterFile = true;
        yield return new WaitForSeconds(1.80f);

        ProfileDataManager._current.Load_ProfileData(ProfileDataManager._current.SelectedFileIndex); AtlyssNetworkManager._current._profileDataSender.Client_SendCharacterFileData();

        _isSendingCharacterFile = false;

        yield break;
    }

    /// <summary>
    /// Hides the button, disconnects and shows the button again, all in the same frame, because
    /// nothing yields before the end.
    /// </summary>
    public IEnumerator Refresh_EnterGameButton()
    {
        _enterGameButton.gameObject.SetActive(false);
        NetworkClient.Disconnect();
        _enterGameButton.gameObject.SetActive(true);

        yield break;
    }
}    
