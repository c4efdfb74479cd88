/*
 * Holds the key bindings and per-frame axis values, reached through the static current, and saves
 * or loads the binding profile as JSON. SaveInputData and LoadInputData use a fixed InputData.json
 * under persistentDataPath. InputProfile_SetDefaults instead reads dataPath, refreshes
 * GameSettingsManager's copy and then notifies listeners. Update samples four axes each frame so
 * other scripts read cached values.
 */
using System.IO;
using UnityEngine;

public class InputControlManager : MonoBehaviour
{
    public static InputControlManager current;

    [Header("Input Control Management")]
    [SerializeField] public string dataPath;

	public GamepadType _setGamepadType;
	public GamepadInfo _setGamepadInfo;

	[Space]

    public ControlInputProfile _inputProfile;

    [Header("Movement Inputs")]
    public KeyCode _up;
    public KeyCode _down;
    public KeyCode _left;
    public KeyCode _right;

    public KeyCode _jump;
    public KeyCode _dash;
    public KeyCode _lockDirection;
	public bool isLockDirectionToggled;

	[Header("Action Inputs")]
    public KeyCode _attack;
    public KeyCode _chargeAttack;
    public KeyCode _block;
    public KeyCode _target;
    public KeyCode _interact;
	public KeyCode _flagPvp;
	public KeyCode _resetCamera;
	public KeyCode actionBar_0;
	public KeyCode actionBar_1;
	public KeyCode actionBar_2;
	public KeyCode actionBar_3;
	public KeyCode actionBar_4;
	public KeyCode actionBar_5;
	public KeyCode _recall;
	public KeyCode _quickSwapWeapon;
	public KeyCode _sheatheWeapon;
	public KeyCode _sit;
	public KeyCode gamepad_InitActionbar;
	public bool isGamePad_Actionbar;

	[Header("Items")]
    public KeyCode _consumableSlot_0;
    public KeyCode _consumableSlot_1;
    public KeyCode _consumableSlot_2;
    public KeyCode _consumableSlot_3;
    public KeyCode _consumableSlot_4;

    [Header("UI")]
    public KeyCode _tabMenu;
    public KeyCode _lexiconHotkey;
    public KeyCode _itemMenuHotkey;
    public KeyCode _statMenuHotkey;
    public KeyCode _skillMenuHotkey;
    public KeyCode _questMenuHotkey;
    public KeyCode _whoMenuHotkey;
    public KeyCode _hideUI;
    public KeyCode _hostConsole;

	[Header("Input Axis")]
	public float horiz_input;
	public float vert_input;
	public bool _invert_HorizInput;
	public bool _invert_VertInput;

	[Space]
	public float altAxis_Sensitivity;
	public float _analogAltAxisModifier;
	public float altHoriz_input;
	public float altVert_input;
	public string _horizontalAltAxis = "RightStickHorizontal";
	public string _verticalAltAxis = "RightStickVertical";

	[Header("Skill Inputs")]
	public bool _skillInput_s;
	public float _skillInput_d;
	/// <summary>
	/// The first instance wins; later ones leave current untouched.
	/// </summary>
	public void Awake()
    {
        if (current == null)
            current = this;
    }
	public void Start()
	{
		// The keys the scene gives are the defaults; a saved profile replaces those it names.
		Cache_InputProfile();
		LoadInputData();
		Apply_InputProfile();
	}

	// Each key field of this manager, with the field of ControlInputProfile that saves it.
	private static readonly string[,] _profileKeyFields =
	{
		{ "_up", "_forwardInput" }, { "_down", "_backwardInput" }, { "_left", "_leftInput" }, { "_right", "_rightInput" },
		{ "_jump", "_jumpInput" }, { "_dash", "_dashInput" }, { "_lockDirection", "_lockDirection" },
		{ "_attack", "_attackInput" }, { "_chargeAttack", "_chargeAttackInput" }, { "_block", "_blockInput" },
		{ "_target", "_targetInput" }, { "_interact", "_interactInput" }, { "_flagPvp", "_flagPvpInput" },
		{ "_resetCamera", "_resetCameraInput" }, { "gamepad_InitActionbar", "gamepad_actionBarInitializeInput" },
		{ "actionBar_0", "actionBarInput_0" }, { "actionBar_1", "actionBarInput_1" }, { "actionBar_2", "actionBarInput_2" },
		{ "actionBar_3", "actionBarInput_3" }, { "actionBar_4", "actionBarInput_4" }, { "actionBar_5", "actionBarInput_5" },
		{ "_recall", "_recallInput" }, { "_quickSwapWeapon", "_quickSwapWeaponInput" },
		{ "_sheatheWeapon", "_sheatheWeaponInput" }, { "_sit", "_sitInput" },
		{ "_consumableSlot_0", "_consumableSlot_0" }, { "_consumableSlot_1", "_consumableSlot_1" }, { "_consumableSlot_2", "_consumableSlot_2" },
		{ "_consumableSlot_3", "_consumableSlot_3" }, { "_consumableSlot_4", "_consumableSlot_4" },
		{ "_tabMenu", "_tabMenuInput" }, { "_lexiconHotkey", "_lexiconHotkeyInput" }, { "_itemMenuHotkey", "_itemMenuHotkeyInput" },
		{ "_statMenuHotkey", "_statMenuHotkeyInput" }, { "_skillMenuHotkey", "_skillMenuHotkeyInput" },
		{ "_questMenuHotkey", "_questMenuHotkeyInput" }, { "_whoMenuHotkey", "_whoMenuHotkeyInput" },
		{ "_hideUI", "_hideUIInput" }, { "_hostConsole", "_hostConsoleInput" },
	};

	/// <summary>
	/// Writes every key field into the profile, by its KeyCode name.
	/// </summary>
	public void Cache_InputProfile()
	{
		_inputProfile ??= new ControlInputProfile();
		for (int i = 0; i < _profileKeyFields.GetLength(0); i++)
			typeof(ControlInputProfile).GetField(_profileKeyFields[i, 1]).SetValue(_inputProfile, GetType().GetField(_profileKeyFields[i, 0]).GetValue(this).ToString());
	}

	/// <summary>
	/// Gives every key field the key its profile entry names; an empty entry keeps the field's key.
	/// </summary>
	public void Apply_InputProfile()
	{
		for (int i = 0; i < _profileKeyFields.GetLength(0); i++)
			if (typeof(ControlInputProfile).GetField(_profileKeyFields[i, 1]).GetValue(_inputProfile) is string _keyName && _keyName.Length > 0)
				GetType().GetField(_profileKeyFields[i, 0]).SetValue(this, System.Enum.Parse<KeyCode>(_keyName));
	}
	#region Input Profile

	[ContextMenu("Reset Input Profile")]
    public void InputProfile_NewProfile()
    {
        // A context-menu entry that discards the current profile for a fresh one with its field
        // defaults.
        _inputProfile = new ControlInputProfile();
    }

    /// <summary>
    /// Does nothing when dataPath is absent. It needs a GameSettingsManager on this same object and
    /// GameSettingsManager.current to be set; the second file goes through FromJson, which builds a
    /// new profile. The event fires only after both loads succeed.
    /// </summary>
    public void InputProfile_SetDefaults()
    {
        if (File.Exists(dataPath))
        {
			// when updating controls, settings will load minus new controls.

			var _onLoadSetting = File.ReadAllText(dataPath);

			JsonUtility.FromJsonOverwrite(_onLoadSetting, _inputProfile);
			GetComponent<SettingsManager>()._controlsData = JsonUtility.FromJson<ControlInputProfile>(System.IO.File.ReadAllText(SettingsManager._current._controlsDataPath));

			SettingsManager.UpdatedSettingsReference?.Invoke();
		}
    }

    public void SaveInputData()
    {
        // Pretty-printed JSON overwrites the save file. JsonUtility quotes every name already, so it
        // does not pass through Convert_KeyCodeName, which would quote the listed names again inside
        // the quoted ones and leave JSON that cannot be read back. That file differs from the
        // dataPath read by InputProfile_SetDefaults.
        Cache_InputProfile();
        string _convertToJson = JsonUtility.ToJson(_inputProfile, true);

        File.WriteAllText(Application.persistentDataPath + "/InputData.json", _convertToJson);
    }

    public void LoadInputData()
    {
        if (File.Exists(Application.persistentDataPath + "/InputData.json"))
        {
            string _json = File.ReadAllText(Application.persistentDataPath + "/InputData.json");

            // FromJson replaces the whole profile, so fields missing from the file take their
            // defaults. A missing file leaves the current profile as it is.
            _inputProfile = JsonUtility.FromJson<ControlInputProfile>(_json);
        }
    }
    #endregion

    public void Update()
    {
        // very good practice is to CACHE the get axis values and proivde them somewhere centralized.

        horiz_input = Input.GetAxis("Horizontal");
        vert_input = Input.GetAxis("Vertical");

        altHoriz_input = Input.GetAxis("RightStickHorizontal");
        altVert_input = Input.GetAxis("RightStickVertical");
    }
    /// <summary>
    /// Wraps each listed name in double quotes wherever it occurs as a substring of the text.
    /// Replace is ordinal and case-sensitive, and each call works on the previous call's result.
    /// </summary>
    public string Convert_KeyCodeName(string _string)
    {
        string _newString = _string;

        _newString = _newString.Replace("_up", "\"_up\"");
        _newString = _newString.Replace("_down", "\"_down\"");
        _newString = _newString.Replace("_left", "\"_left\"");
        _newString = _newString.Replace("_right", "\"_right\"");

        _newString = _newString.Replace("_jump", "\"_jump\"");
        _newString = _newString.Replace("_dash", "\"_dash\"");
        _newString = _newString.Replace("_lockDirection", "\"_lockDirection\"");

        _newString = _newString.Replace("_attack", "\"_attack\"");
        _newString = _newString.Replace("_chargeAttack", "\"_chargeAttack\"");
        _newString = _newString.Replace("_block", "\"_block\"");
        _newString = _newString.Replace("_target", "\"_target\"");
        _newString = _newString.Replace("_interact", "\"_interact\"");
        _newString = _newString.Replace("_flagPvp", "\"_flagPvp\"");
        _newString = _newString.Replace("_lockDirection", "\"_lockDirection\"");
        _newString = _newString.Replace("_resetCamera", "\"_resetCamera\"");
        _newString = _newString.Replace("actionBar_0", "\"actionBar_0\"");
        _newString = _newString.Replace("actionBar_1", "\"actionBar_1\"");
        _newString = _newString.Replace("actionBar_2", "\"actionBar_2\"");
        _newString = _newString.Replace("actionBar_3", "\"actionBar_3\"");
        _newString = _newString.Replace("actionBar_4", "\"actionBar_4\"");
        _newString = _newString.Replace("actionBar_5", "\"actionBar_5\"");
        _newString = _newString.Replace("_recall", "\"_recall\"");
        _newString = _newString.Replace("_sheatheWeapon", "\"_sheatheWeapon\"");
        _newString = _newString.Replace("_sit", "\"_sit\"");
		_newString = _newString.Replace("gamepad_InitActionbar", "\"gamepad_InitActionbar\"");
		_newString = _newString.Replace("_summonMount", "\"_summonMount\"");
        _newString = _newString.Replace("_quickSwapWeapon", "\"_quickSwapWeapon\"");

        _newString = _newString.Replace("_consumableSlot_0", "\"_consumableSlot_0\"");
        _newString = _newString.Replace("_consumableSlot_1", "\"_consumableSlot_1\"");
        _newString = _newString.Replace("_consumableSlot_2", "\"_consumableSlot_2\"");
        _newString = _newString.Replace("_consumableSlot_3", "\"_consumableSlot_3\"");
        _newString = _newString.Replace("_consumableSlot_4", "\"_consumableSlot_4\"");

        _newString = _newString.Replace("_tabMenu", "\"_tabMenu\"");
        _newString = _newString.Replace("_lexiconHotkey", "\"_lexiconHotkey\"");
        _newString = _newString.Replace("_itemMenuHotkey", "\"_itemMenuHotkey\"");
        _newString = _newString.Replace("_statMenuHotkey", "\"_statMenuHotkey\"");
        _newString = _newString.Replace("_skillMenuHotkey", "\"_skillMenuHotkey\"");
        _newString = _newString.Replace("_questMenuHotkey", "\"_questMenuHotkey\"");
        _newString = _newString.Replace("_whoMenuHotkey", "\"_whoMenuHotkey\"");
        _newString = _newString.Replace("_hideUI", "\"_hideUI\"");
        _newString = _newString.Replace("_hostConsole", "\"_hostConsole\"");

        return _newString;
    }
}
