/*
 * Saves and loads the local profile as binary files through JsonMessagePack: character slots, item
 * storage, host settings and tutorial data, all named from one base path. Character slots are
 * cached into _characterFiles, where Add_CharacterFile looks for a free slot. Save and delete both
 * act on _selectedFileIndex and then re-cache. SaveRoutine snapshots the local player's components
 * into a new CharacterFile over several frames, writes it to the selected slot and can quit
 * afterwards. Each other profile has a save and load pair, and a load replaces its field.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ProfileDataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component so other code can reach the manager.
    /// </summary>
    public static ProfileDataManager _current;
    [SerializeField] private CharacterSelectManager _charSelectManager;
    
    [Header("Data Pathing / Selection")]
    [SerializeField] private string _dataPath;
    [SerializeField] private bool _usePersistantDataPath;
    [SerializeField] private bool _wipeOnStartup;
    private bool _isSaving;
    private int _selectedFileIndex;
    /// <summary>
    /// The setter also asks the character select manager to clone the file at its own _tempIndex;
    /// Set_FileIndex changes the index without that call.
    /// </summary>
    public int SelectedFileIndex
    {
        get
        {
            return _selectedFileIndex;
        }

        set
        {
            _selectedFileIndex = value;
            _charSelectManager.Clone_CharacterFileClass(_charSelectManager._tempIndex);
        }
    }

    [Header("Hosting Settings File")]
    public ServerHostSettings_Profile _hostSettingsProfile;

    [Header("Tutorial File")]
    public Tutorial_Profile _tutorialProfile;

    [Header("Item Storage File")]
    public ItemStorage_Profile _itemStorageProfile;
    public ItemStorage_Profile _itemStorageProfile_02;
    public ItemStorage_Profile _itemStorageProfile_03;

    [Header("Set Character File")]
    public CharacterFile _characterFile;
    
    [Header("Saved Character Files")]
    [SerializeField] public CharacterFile[] _characterFiles; // <-- Store current files on localClient here.

    public void Awake() 
    {
        _current = GetComponent<ProfileDataManager>();
        
        Debug.Log("Persistent");
        // This replaces any serialized _dataPath, so files live under the persistent data folder.
        // The value is a name prefix: slot 0 becomes Profile_File1.json.bin there.
        _dataPath = Path.Combine(Application.persistentDataPath, "Profile");
    } 

    public void Start() 
    {
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        // Host settings load at start; the other profiles load only when their Load method is
        // called.
        Load_HostSettingsData();
    }

    public void Cache_CharacterFiles() 
    {
        // Reset storageArr.
        _characterFiles = new CharacterFile[GlobalStats._characterSaveFileMax];

        // Cache the files for later use...
        for (int i = 0; i < _characterFiles.Length; ++i)
        {
            // File names number slots from 1; a slot without a file stays null, which is how free
            // slots are found.
            var getFileExists = JsonMessagePack.FileExists(_dataPath + "_File" + (i+1) + ".json.bin");

            if (getFileExists)
            {
                var getBinaryFile = JsonMessagePack.Fetch_FileBinary(_dataPath + "_File" + (i+1) + ".json.bin");
                _characterFiles[i] = JsonMessagePack.Fetch_Resolved_CharacterFile(getBinaryFile);
            }
        }
    }

    public void OnActiveSceneChanged(Scene _oldScene, Scene _newScene)
    {
    }

    public CharacterFile[] Claim_SavedCharacterData()
    {
        // Reads every slot from disk again before returning.
        Cache_CharacterFiles();
        return _characterFiles;
    }

    public void Add_CharacterFile(CharacterFile _file)
    {
        // The first null entry of the cached array picks the slot, so the cache must be current
        // before this call.
        Set_FileIndex(System.Array.IndexOf(_characterFiles, null));
        _characterFile = _file;
        Save_ProfileData();
    }

    public void Remove_CharacterFile(int _index)
    {
        Set_FileIndex(_index);
        Delete_ProfileData();
    }

    public CharacterFile Scriptable_TransferActiveCharacterDataToSaveFile(PlayerAppearanceStruct _appearance, CharacterFile _file)
    {
        // Writes into the file passed in and returns that same object.
        _file._appearanceProfile = _appearance;
        _file._version = GlobalStats._version;
        return _file;
    }

    public void Set_FileIndex(int _i) 
    {
        _selectedFileIndex = _i;
    }

    public void Init_SaveRoutine() 
    {
        // _isSaving blocks a second save until SaveRoutine clears it at its end.
        if (_isSaving == false) 
        {
            _isSaving = true;
            StartCoroutine(SaveRoutine(false));
        }
    }

    public IEnumerator SaveRoutine(bool QuitGameOnComplete) 
    {
        // Most fields are rebuilt from the live player, but dialog intro progress is carried over
        // from the previous file.
        CharacterFile _lastFile = _characterFile;
        _characterFile = new CharacterFile();

        var _character = NetActions.LocalPlayer();
        {
            _characterFile._appearanceProfile = _character.GetComponent<PlayerVisual>()._playerAppearanceStruct;
            _characterFile._nickName = _character.GetComponent<Player>()._nickname;
            _characterFile._skillsProfile = new PlayerCasting_SkillsProfile { _setSkillsProfile = _character.GetComponent<PlayerCasting>()._playerSkillStructs.ToArray() };

            PlayerStats _pStats = _character._pStats;
            _characterFile._version = GlobalStats._version;
            _characterFile._statsProfile = new PlayerStats_Profile
            {
                _currentLevel = _pStats._currentLevel,
                _classID = _pStats._syncClass,
                _classTier = _pStats._classTier,
                _currentExp = _pStats._currentExp,
                _skillPoints = _pStats._currentSkillPoints,
                _attributePoints = _pStats._currentAttributePoints,
                _attributes = new List<AttributeStruct>(_pStats._syncAttributes).ToArray(),
            };
            _characterFile._currency = _character._pInventory._heldCurrency;
            _characterFile._inventoryProfile = _character._pInventory._inventorySlots.ToArray();
            _characterFile._questProgressProfile = new QuestProgressProfile { _questProgressStructs = _character._pQuest._questProgressData.ToArray(), _finishedQuests = new List<string>(_character._pQuest._finishedQuests.Keys).ToArray() };
            _characterFile._vanityStruct = _character._pEquipment._vanitySyncStruct;
            _characterFile._isAltWeaponEquipped = _character._pCombat._isUsingAltWeapon;
            _characterFile._waypointAttunementProfile = _character._waypointAttunements.ToArray();
            // Quick slots are stored by item name only, in slot order.
            _characterFile._quickItemSlotProfile = System.Array.ConvertAll(QuickItemActionBarGUI._current._quickItemSlots, _slot => _slot._setItemName);
            _characterFile._dialogIntroProfile = _lastFile._dialogIntroProfile;
        }

        // The write happens one frame after the snapshot, and _isSaving clears one frame after the
        // write.
        yield return null;

        Save_ProfileData();
        yield return null;

        _isSaving = false;
        if (QuitGameOnComplete)
            Application.Quit();
    }

#region Character File
    [ContextMenu("Save Character Profile")]
    public void Save_ProfileData()
    {
        var data = JsonMessagePack.ToJson(_characterFile);
        
        // Overwrites the selected slot's file, then re-reads all slots so _characterFiles includes
        // it.
        File.WriteAllBytes(_dataPath + "_File" + (_selectedFileIndex + 1) + ".json.bin", data);

        // Cache stored files.
        Cache_CharacterFiles();
        
        Debug.Log("Profile Saved");
    }

    [ContextMenu("Load Character Profile")]
    public void Load_ProfileData(int _index)
    {
        // A missing file returns without touching _characterFile.
        var _path = _dataPath + "_File" + (_index + 1) + ".json.bin";
        
        // Exit if file does ~not~ exist
        if (!File.Exists(_path))
            return;

        var getBinaryFile = JsonMessagePack.Fetch_FileBinary(_path);

        // Fetch the byte array of the file, then convert from byte[] to CharacterFile Obj and then JSON decoded after LZ4 Write Internal.
        _characterFile = JsonMessagePack.Fetch_Resolved_CharacterFile(getBinaryFile);

        Debug.Log(_characterFile._nickName + " Profile Loaded");
    }

    [ContextMenu("Delete Character Profile")]
    public void Delete_ProfileData()
    {
        // The cache refresh that follows leaves the deleted slot null.
        File.Delete(_dataPath + "_File" + (_selectedFileIndex + 1) + ".json.bin");

        // Cache stored files.
        Cache_CharacterFiles();

        // The nickname logged is that of _characterFile, which the delete does not change.
        Debug.LogWarning(_characterFile._nickName + " Profile Deleted!");
    }
#endregion

#region Item Storage File
    [ContextMenu("Save Item Storage Profile")]
    public void Save_ItemStorageData() 
    {
        // Only _itemStorageProfile is written, to the _01 file that Load_ItemStorageData reads
        // back.
        var data = JsonMessagePack.ToJson(_itemStorageProfile);
        
        File.WriteAllBytes(_dataPath + "_ItemStorage_01.json.bin", data);
        
        Debug.Log("Item Storage Profile Saved");
    }

    [ContextMenu("Load Item Storage Profile")]
    public void Load_ItemStorageData() 
    {
        var _path = _dataPath + "_ItemStorage_01.json.bin";
        
        // Exit if file does ~not~ exist
        if (!File.Exists(_path))
            return;

        var getBinaryFile = JsonMessagePack.Fetch_FileBinary(_path);

        // Fetch the byte array of the file, then convert from byte[] to CharacterFile Obj and then JSON decoded after LZ4 Write Internal.
        _itemStorageProfile = JsonMessagePack.Fetch_Resolved_ItemStorageFile(getBinaryFile);
        
        Debug.Log("Item Storage Profile Loaded");
    }
#endregion

#region Host Settings File
    [ContextMenu("Save Host Settings Profile")]
    public void Save_HostSettingsData() 
    {
        var data = JsonMessagePack.ToJson(_hostSettingsProfile);
        
        File.WriteAllBytes(_dataPath + "_HostSettings.json.bin", data);
        
        Debug.Log("Host Settings Profile Saved");
    }

    [ContextMenu("Load Host Settings Profile")]
    public void Load_HostSettingsData() 
    {
        // As with the other loaders, a missing file keeps the current settings.
        var _path = _dataPath + "_HostSettings.json.bin";
        
        // Exit if file does ~not~ exist
        if (!File.Exists(_path))
            return;

        var getBinaryFile = JsonMessagePack.Fetch_FileBinary(_path);

        // Fetch the byte array of the file, then convert from byte[] to CharacterFile Obj and then JSON decoded after LZ4 Write Internal.
        _hostSettingsProfile = JsonMessagePack.Fetch_Resolved_HostSettingsFile(getBinaryFile);
        
        Debug.Log("Host Settings Profile Loaded");
    }
#endregion
#region Tutorial File
    [ContextMenu("Save Tutorial Profile")]
    public void Save_TutorialData() 
    {
        // Tutorial data is written under its own file name next to the character slots.
        var data = JsonMessagePack.ToJson(_tutorialProfile);
        
        File.WriteAllBytes(_dataPath + "_Tutorial.json.bin", data);
        
        Debug.Log("Tutorial Settings Profile Saved");
    }

    [ContextMenu("Load Tutorial Profile")]
    public void Load_TutorialData() 
    {
        var _path = _dataPath + "_Tutorial.json.bin";
        
        // Exit if file does ~not~ exist
        if (!File.Exists(_path))
            return;

        var getBinaryFile = JsonMessagePack.Fetch_FileBinary(_path);

        // Fetch the byte array of the file, then convert from byte[] to CharacterFile Obj and then JSON decoded after LZ4 Write Internal.
        _tutorialProfile = JsonMessagePack.Fetch_Resolved_TutorialFile(getBinaryFile);
        
        Debug.Log("Tutorial Settings Profile Loaded");
    }
#endregion
}
