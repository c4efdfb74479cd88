/*
 * Shows and hides the visible gear on a character race model: armor overlays, helm, chestpiece,
 * leggings, cape, hand and back weapons, shields and their dyes. Apply_ArmorDisplay and
 * Remove_ArmorDisplay route an armor item by its type to one per-slot method, so callers never
 * pick the slot themselves. The remove methods also reset dye state on the shared PlayerEquipment,
 * setting its loaded dye index to -1 and emptying its dye slot. Shields go through a
 * Render_ShieldModify component, which is pointed at whichever shield renderer is currently
 * visible and then rebuilds its particle effects. Set_MaterialColorProfile writes colour
 * adjustments through the cached shader property IDs below.
 */
using Mirror;
using UnityEngine;

public partial class RaceModelEquipDisplay : MonoBehaviour
{
    #region Public - Constants
    /// <summary>
    /// These IDs are looked up once when the class loads, so Set_MaterialColorProfile can set
    /// material values without a string lookup on every call.
    /// </summary>
    public static readonly int _HUE         = Shader.PropertyToID("_Hue");
    public static readonly int _SATURATION  = Shader.PropertyToID("_Saturation");
    public static readonly int _BRIGHTNESS  = Shader.PropertyToID("_Brightness");
    public static readonly int _CONTRAST    = Shader.PropertyToID("_Contrast");
    public static readonly int _TINT        = Shader.PropertyToID("_Tint");
    #endregion

    #region Public - Universal Properties
    /// <summary>
    /// This must be assigned, because Awake and Start read _pEquip._equips with no null
    /// check and every remove method writes dye state to it.
    /// </summary>
    public PlayerEquipment _pEquip;
    public PlayerRaceModel _pRM;
    public PlayerCombat _pCombat;
    public RenderModify _rendModify;
    /// <summary>
    /// The equipment the model shows, as Awake and Start choose it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, EquipData> _displayEquips;
    /// <summary>
    /// When set, and when RenderModify has no inventory override, the inventory comes from the
    /// local player's PlayerEquipment instead of _pEquip.
    /// </summary>
    public bool _locateLocalPlayerEquipment, 
        _disableVanity;
    #endregion

    #region Armor Properties
    [Header ("Armor Overlay / Meshes")] 
    public SkinnedMeshRenderer _armorBodyMesh;
    public SkinnedMeshRenderer _armorArmMesh;
    public SkinnedMeshRenderer _armorBoobMesh;
    public SkinnedMeshRenderer _armorFeetMesh;
    #endregion

    #region Underwear Properties
    [Space]
    [SerializeField] public Texture _clearTexture;
    [Header ("Underwear Texture")]
    public Texture _underwearTexture_boob;
    public Texture _underwearTexture_bottom,
        _underwearTexture_bottomMidWeight, 
        _underwearTexutre_bottomLowWeight;
    #endregion

    #region Head Armor Piece Properties
    [Header ("Helm Display Rendering")]
    public MeshFilter _helmMesh;
    public bool _hasHeadBlendWeights, _hideHelmVisual;
    #endregion

    #region Chest Properties
    [Header("Chestpiece Display Rendering")]
    public MeshFilter _neckCollarMesh;
    public SkinnedMeshRenderer _chestPieceMeshRender, 
        _chestPieceLegRender, 
        _robeSkirtMeshRender, 
        _armCuffMeshRender;
    public MeshFilter[] _shoulderPadRenders;
    public bool _preventArmTexturing, _jiggleLockArmor,
        _usingBoobLockArmor,
        _usingBoobOverrideChestMesh;
    public bool _hideChestVisual;
    public ScriptableChestpiece _cachedChestpiece;
    #endregion

    #region Leggings Properties
    [Header("Legging Display Rendering")]
    public SkinnedMeshRenderer _legPieceMeshRender_01;
    public SkinnedMeshRenderer _legPieceMeshRender_02, 
        _legPieceMeshRender_03, 
        _legPieceMeshRender_04;
    public ScriptableArmor _cachedLegs;
    public bool _cullUpperLegs, _hideLeggingsVisual;
    #endregion

    #region Cape Properties
    [Header("Cape Display Rendering")]
    public SkinnedMeshRenderer _capeMeshRender;
    public bool _hideCapeVisual;
    #endregion

    #region Armor Dye Properties
    [Header ("Armor Dye Display")]
    [HideInInspector] public int _helmDyeIndex;
    [HideInInspector] public int _chestDyeIndex;
    [HideInInspector] public int _legsDyeIndex;
    [HideInInspector] public int _capeDyeIndex;
    public ScriptableArmorDye _helmDye;
    public ScriptableArmorDye _chestDye, _legsDye;
    #endregion

    #region Weapon Properties
    [Header("Weapon Mesh Display")]
    public ScriptableWeaponType _scriptWeaponType;
    public Transform _backWeaponRenderContainer;
    public Transform _rightHandWeaponRenderContainer, _leftHandWeaponRenderContainer;
    [Space]
    public MeshRenderer _rightHandWeaponRender;
    public MeshRenderer _leftHandWeaponRender;
    [SerializeField] public MeshRenderer _rightHandGlowRender;
    [SerializeField] public MeshRenderer _leftHandGlowRender;
    [Space]
    public MeshRenderer[] _backWeaponRenders; // used during RenderModification
    public MeshRenderer[] _backWeaponGlowRenders;
    public float _hideTakenOutWeaponBuffer, 
        _hidePutAwayWeaponBuffer;
    #endregion

    #region Shield Properties
    [Header ("Shield Display")]
    public MeshRenderer _putAwayShieldRender;
    public MeshRenderer _takenOutShieldRender;
    [Space]
    public MeshRenderer _putAwayShieldGlowRender;
    public MeshRenderer _takenOutShieldGlowRender;
    public ScriptableShield _cachedScriptShield;
    #endregion

    #region Start / Update
    /// <summary>
    /// Missing PlayerCombat and RenderModify references are filled from this GameObject before
    /// _rendModify is read. The inventory is then chosen in this order: the RenderModify override
    /// if present, else the local player's inventory when the flag is set, else _pEquip's own
    /// inventory.
    /// </summary>
    public void Awake()
    {
        if (_pCombat == null)
            _pCombat = GetComponent<PlayerCombat>();

        if (_rendModify == null)
            _rendModify = GetComponent<RenderModify>();

        // When looking at the local player's script component, we want to stick with the default player inventory so the model loads
        //  up the player's equipment on login.
        // If looking at a profile display, however, we want to pass in a custom inventory so we don't have to overwrite the original inventory
        //      (Also, this whole process past this comment is after the ItemDisp script has modified the inventory for the profile display.)
        System.Collections.Generic.Dictionary<string, EquipData> _inv = _pEquip._equips;

        // This path needs a spawned local player, since it reads NetworkClient.localPlayer with no
        // null check.
        if (_rendModify._scriptInventoryOverride == null && _locateLocalPlayerEquipment)
            _inv = NetworkClient.localPlayer.GetComponent<PlayerEquipment>()._equips;

        else if (_rendModify._scriptInventoryOverride != null)
            _inv = _rendModify._scriptInventoryOverride;
        _displayEquips = _inv;
    }

    /// <summary>
    /// Repeats the inventory choice made in Awake. By the time Start runs, every Awake in the
    /// loaded scene has finished, so an override set during another component's Awake is picked up
    /// here.
    /// </summary>
    public void Start()
    {
        // When looking at the local player's script component, we want to stick with the default player inventory so the model loads
        //  up the player's equipment on login.
        // If looking at a profile display, however, we want to pass in a custom inventory so we don't have to overwrite the original inventory
        //      (Also, this whole process past this comment is after the ItemDisp script has modified the inventory for the profile display.)
        System.Collections.Generic.Dictionary<string, EquipData> _inv = _pEquip._equips;

        if (_rendModify._scriptInventoryOverride == null && _locateLocalPlayerEquipment)
            _inv = NetworkClient.localPlayer.GetComponent<PlayerEquipment>()._equips;
        else if (_rendModify._scriptInventoryOverride != null)
            _inv = _rendModify._scriptInventoryOverride;
        _displayEquips = _inv;
    }

    public void Update()
    {
    }
    #endregion

    #region Load / Remove Player Display
    /// <summary>
    /// Shows the worn pieces again by their hide flags and dyes, when a flag or dye index changes.
    /// </summary>
    public void Apply_EquipmentVisualDisplay()
    {
        Apply_HelmDisplay();
        Apply_ChestpieceDisplay();
        Apply_LeggingsDisplay();
        Apply_CapeDisplay();
    }

    /// <summary>
    /// A dye index is the dye's place among the game's dyes; no dye (none at its place) leaves the material as it is.
    /// </summary>
    public ScriptableArmorDye Apply_ArmorDye(Renderer _renderer, int _dyeIndex)
    {
        ScriptableArmorDye _dye = GameManager._current._statLogics._armorDyes[_dyeIndex];
        if (_dye != null) Set_MaterialColorProfile(_renderer.material, _dye._dyeParams);
        return _dye;
    }

    /// <summary>
    /// Picks the render of the model's race, so callers pass only the array of renders.
    /// </summary>
    public RaceArmorRender Retrieve_RaceArmorRender(RaceArmorRender[] _armorRenders) => 
        System.Array.Find(_armorRenders, x => x._scriptableRace == _pRM._scriptablePlayerRace);
    #endregion

    #region Load / Apply - Armor Display
    /// <summary>
    /// Only the item's armor type is used here, to pick the slot method; an ArmorType other than
    /// the four listed falls through and does nothing.
    /// </summary>
    public void Apply_ArmorDisplay(ScriptableArmor _scriptArmor)
    {
        switch (_scriptArmor)
        {
            case ScriptableHelm _: Apply_HelmDisplay(); break;
            case ScriptableChestpiece _: Apply_ChestpieceDisplay(); break;
            case ScriptableLeggings _: Apply_LeggingsDisplay(); break;
            case ScriptableCape _: Apply_CapeDisplay(); break;
        }
    }

    public void Apply_HelmDisplay()
    {
        if (_helmMesh == null || !_displayEquips.TryGetValue("Helm", out EquipData _equip)) return;
        _helmMesh.mesh = ((ScriptableHelm)(_equip._vanityEquip ?? _equip._scriptableEquip))._helmOverrideMesh;
        _helmMesh.GetComponent<MeshRenderer>().enabled = !_hideHelmVisual;
        _helmDye = Apply_ArmorDye(_helmMesh.GetComponent<MeshRenderer>(), _helmDyeIndex);
    }

    public void Apply_ChestpieceDisplay()
    {
        if (!_displayEquips.TryGetValue("Chest", out EquipData _equip)) return;
        _cachedChestpiece = (ScriptableChestpiece)(_equip._vanityEquip ?? _equip._scriptableEquip);
        if (_chestPieceMeshRender != null) _chestPieceMeshRender.enabled = !_hideChestVisual;
        if (_chestPieceMeshRender != null) _chestDye = Apply_ArmorDye(_chestPieceMeshRender, _chestDyeIndex);
    }

    public void Apply_LeggingsDisplay()
    {
        if (!_displayEquips.TryGetValue("Leggings", out EquipData _equip)) return;
        _cachedLegs = (ScriptableArmor)(_equip._vanityEquip ?? _equip._scriptableEquip);
        if (_legPieceMeshRender_01 != null) _legPieceMeshRender_01.enabled = !_hideLeggingsVisual;
        if (_legPieceMeshRender_01 != null) _legsDye = Apply_ArmorDye(_legPieceMeshRender_01, _legsDyeIndex);
    }

    public void Apply_CapeDisplay()
    {
        if (_capeMeshRender == null || !_displayEquips.TryGetValue("Cape", out EquipData _equip)) return;
        _capeMeshRender.sharedMesh = ((ScriptableCape)(_equip._vanityEquip ?? _equip._scriptableEquip))._capeMesh;
        _capeMeshRender.enabled = !_hideCapeVisual;
        Apply_ArmorDye(_capeMeshRender, _capeDyeIndex);
    }

    /// <summary>
    /// Routes removal the same way Apply_ArmorDisplay routes display, one case per armor type.
    /// </summary>
    public void Remove_ArmorDisplay(ScriptableArmor _scriptArmor)
    {
        switch (_scriptArmor)
        {
            case ScriptableHelm _: Remove_HelmDisplay(); break;
            case ScriptableChestpiece _: Remove_ChestPieceDisplay(); break;
            case ScriptableLeggings _: Remove_LeggingsDisplay(); break;
            case ScriptableCape _: Remove_CapeDisplay(); break;
        }
    }

    /// <summary>
    /// Assigns the helm slot's item mesh to the filter but disables its renderer, so a mesh stays
    /// assigned while nothing is drawn.
    /// </summary>
    public void Remove_HelmDisplay()
    {
        if (_helmMesh != null)
            _helmMesh.mesh = _displayEquips.ContainsKey("Helm") ? ((ScriptableHelm)_displayEquips["Helm"]._scriptableEquip)._helmOverrideMesh : null;

        if (_helmMesh != null && _helmMesh.GetComponent<MeshRenderer>())
            _helmMesh.GetComponent<MeshRenderer>().enabled = false;

        // A value of -1 means no helm dye is loaded, so the dye is cleared only when one was
        // actually loaded.
        if (_pEquip._loadedHelmDyeSlotIndex != -1)
        {
            _helmDye = null;

            _pEquip._loadedHelmDyeSlotIndex = -1;
            _pEquip._helmDyeSlot.EmptyOutSlot_Handler();
        }

        _hasHeadBlendWeights = false;
    }

    /// <summary>
    /// Unlike the helm, the chest dye index and slot are cleared on every call, whether or not a
    /// dye was loaded.
    /// </summary>
    public void Remove_ChestPieceDisplay()
    {
        _pEquip._loadedChestDyeSlotIndex = -1;
        _pEquip._chestDyeSlot.EmptyOutSlot_Handler();

        if (_chestPieceMeshRender != null)
            _chestPieceMeshRender.enabled = false;

        if (_chestPieceLegRender != null)
            _chestPieceLegRender.enabled = false;

        if (_robeSkirtMeshRender != null)
            _robeSkirtMeshRender.enabled = false;

        // The collar mesh is cleared only when the inventory's chest item defines a neck collar
        // mesh.
        if (_cachedChestpiece != null && _cachedChestpiece._neckCollarMesh != null)
            _neckCollarMesh.mesh = null;
    }

    /// <summary>
    /// Overlays 03 and 04 lose both their mesh and their renderer. Renderers 01 and 02 are left
    /// unchanged.
    /// </summary>
    public void Remove_LeggingsDisplay()
    {
        _pEquip._loadedLegsDyeSlotIndex = -1;
        _pEquip._legsDyeSlot.EmptyOutSlot_Handler();

        // These render overlays for full leg coverage (socked to the player's thighs and lower legs)
        if (_legPieceMeshRender_03 != null)
        {
            _legPieceMeshRender_03.sharedMesh = null;
            _legPieceMeshRender_03.enabled = false;
        }

        if (_legPieceMeshRender_04 != null)
        {
            _legPieceMeshRender_04.sharedMesh = null;
            _legPieceMeshRender_04.enabled = false;
        }

        // Every renderer in _skinnedLegRenderers is switched back on, and null entries are
        // skipped.
        foreach (SkinnedMeshRenderer _renderer in _pEquip._skinnedLegRenderers)
        {
            if (_renderer != null)
                _renderer.enabled = true;
        }
    }

    public void Remove_CapeDisplay()
    {
        _pEquip._loadedCapeDyeIndex = -1;
        _pEquip._capeDyeSlot.EmptyOutSlot_Handler();

        // Besides disabling the renderer, the hide flag is set to true, so any other code that
        // reads it also treats the cape as hidden.
        _hideCapeVisual = true;

        if (_capeMeshRender != null)
            _capeMeshRender.enabled = false;
    }
    #endregion

    #region Load - Weapon Display
    /// <summary>
    /// Each glow renderer needs a RenderModify on its own GameObject; otherwise GetComponent
    /// returns null and the assignment throws.
    /// </summary>
    public void Apply_WeaponMeshesToRenderModifier()
    {
        foreach (MeshRenderer _renderer in new[] { _rightHandGlowRender, _leftHandGlowRender })
            _renderer.GetComponent<RenderModify>()._meshRender = _renderer;

        foreach (MeshRenderer _renderer in _backWeaponGlowRenders)
            _renderer.GetComponent<RenderModify>()._meshRender = _renderer;
    }

    /// <summary>
    /// A weapon whose type is None leaves the right-hand pose unchanged. Any other type needs a
    /// Right_Hand entry in its posing set, because _poseID is read directly from the result.
    /// </summary>
    public void Apply_WeaponDisplay(ScriptableWeapon _scriptWeapon, string _modifierTag)
    {
        if (_scriptWeapon.weaponType != null)
            _pRM._rightHandPoseID = _scriptWeapon._posingSet.Find_WeaponPoseSet(WeaponHandSlot.Right_Hand)._poseID;

        gameObject.AddComponent<Render_WeaponModify>();
    }

    /// <summary>
    /// The VFX is checked and destroyed for both values of the flag, so both hand effects are
    /// removed. The Has check keeps Find from running when no effect exists.
    /// </summary>
    public void Remove_WeaponDisplay()
    {
        if (_pRM._playerPowerResources.Has_HandWeaponVFX(false))
            Destroy(_pRM._playerPowerResources.Find_HandWeaponVFX(false)._elementParticleVFX);

        if (_pRM._playerPowerResources.Has_HandWeaponVFX(true))
            Destroy(_pRM._playerPowerResources.Find_HandWeaponVFX(true)._elementParticleVFX);
    }
    #endregion

    #region Load - Shield Display
    /// <summary>
    /// A null shield returns before the cache is written, so any shield cached earlier stays in
    /// place. The tag and shield are set on the new component before Init_WeaponElement runs.
    /// </summary>
    public void Apply_ShieldDisplay(ScriptableShield _scriptShield, string _modifierTag)
    {
        if (_scriptShield == null)
            return;

        _cachedScriptShield = _scriptShield;

        Render_ShieldModify _shieldModify = gameObject.AddComponent<Render_ShieldModify>();
        _shieldModify._modifierTag = _modifierTag;
        _shieldModify._scriptShield = _scriptShield;
        _shieldModify.Init_WeaponElement();
    }

    /// <summary>
    /// Shows the taken-out renderer and hides the put-away one, then moves the Render_ShieldModify
    /// onto the visible renderer and rebuilds its particles so the effects follow the mesh on
    /// screen.
    /// </summary>
    public void Display_TakenOutShield(string _modifierTag)
    {
        if (_takenOutShieldRender != null && _putAwayShieldRender != null)
        {
            _takenOutShieldRender.enabled = true;
            _putAwayShieldRender.enabled = false;
        }

        // Unlike the toggle above, this step uses the Render_ShieldModify with no null check, so
        // one must be on this object.
        Render_ShieldModify _shieldModify = GetComponent<Render_ShieldModify>();
        _shieldModify._modifierTag = _modifierTag;
        _shieldModify._meshRender = _takenOutShieldRender;
        _shieldModify.Init_ParticleElements();
    }

    /// <summary>
    /// Mirrors Display_TakenOutShield with the two renderers swapped.
    /// </summary>
    public void Display_PutAwayShield(string _modifierTag)
    {
        if (_takenOutShieldRender != null && _putAwayShieldRender != null)
        {
            _putAwayShieldRender.enabled = true;
            _takenOutShieldRender.enabled = false;
        }

        // Apply Shader Client-Side
        Render_ShieldModify _shieldModify = GetComponent<Render_ShieldModify>();
        _shieldModify._modifierTag = _modifierTag;
        _shieldModify._meshRender = _putAwayShieldRender;
        _shieldModify.Init_ParticleElements();
    }

    /// <summary>
    /// Clears the cached shield, then destroys the back-shield VFX for both values of the flag
    /// wherever one exists.
    /// </summary>
    public void Remove_ShieldDisplay()
    {
        _cachedScriptShield = null;

        if (_pRM._playerPowerResources.Has_BackShieldVFX(false))
            Destroy(_pRM._playerPowerResources.Find_BackShieldVFX(false)._elementParticleVFX);

        if (_pRM._playerPowerResources.Has_BackShieldVFX(true))
            Destroy(_pRM._playerPowerResources.Find_BackShieldVFX(true)._elementParticleVFX);
    }
    #endregion

    #region Load - Material Modifications
    /// <summary>
    /// Copies the four adjustment values from the profile onto the material.
    /// </summary>
    public void Set_MaterialColorProfile(Material _mat, ColorAdjustShader_Profile _profile)
    {
        _mat.SetFloat(_HUE, _profile._hue);
        _mat.SetFloat(_SATURATION, _profile._saturation);
        _mat.SetFloat(_BRIGHTNESS, _profile._brightness);
        _mat.SetFloat(_CONTRAST, _profile._contrast);
        // Tint is always reset to white, so any tint set on the material earlier is overwritten.
        _mat.SetColor(_TINT, Color.white);
    }
    #endregion
}
