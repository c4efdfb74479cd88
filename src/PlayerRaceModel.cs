/*
 * Draws a player's race body from appearance fields and drives its face and idle animation every
 * frame. Init_EquipModelDisplay and the other setters copy indices, color profiles and body
 * weights into fields. Apply_CharacterDisplay, run in each Update, turns those fields into
 * textures, meshes, shown parts, bone scales and animator floats, so a changed field shows on the
 * next frame. Eye and mouth conditions are set with an optional duration, counted down in
 * Handle_CharacterExpression, and written to the face material through the SetEyeIndex and
 * SetMouthIndex setters. Resting poses of the linked player close the eyes, and an idle animator
 * state can start a random alternate idle; a character creation display skips both.
 */
using Mirror;
using UnityEngine;

public partial class PlayerRaceModel : MonoBehaviour
{
    public Player _player;
    public RaceModelEquipDisplay _equipDisplay;

    /// <summary>
    /// Holds the texture groups, hair meshes and eye and mouth textures that the index fields below
    /// are looked up in. Apply_CharacterDisplay reads it every frame, so it must be set before the
    /// first Update.
    /// </summary>
    public ScriptablePlayerRace _scriptablePlayerRace;
    public int _rightHandPoseID;
    public PlayerPowerResources _playerPowerResources;

    [HeaderAttribute("Base Display")]
    public Transform _armatureTransform;

    public Transform _headBoneTransform;

    public SkinnedMeshRenderer _baseBodyMesh;

    public SkinnedMeshRenderer _baseArmMesh;

    public SkinnedMeshRenderer _baseBoobMesh;

    public SkinnedMeshRenderer _baseFeetMesh;

    public bool _displayBoobs;

    /// <summary>
    /// When true, Update stops before the blink and alt idle handlers. These are the only per-frame
    /// steps that read _player, so a menu model can run without one.
    /// </summary>
    public bool _isCharacterCreationDisplay;

    // Sets Race Model Appearance -- Also has HARDCODED value dependencies when reading from CharacterModelIndex
    public static readonly int _HUE = Shader.PropertyToID("_Hue");

    public static readonly int _SATURATION = Shader.PropertyToID("_Saturation");

    public static readonly int _BRIGHTNESS = Shader.PropertyToID("_Brightness");

    public static readonly int _CONTRAST = Shader.PropertyToID("_Contrast");

    public static readonly int _TINT = Shader.PropertyToID("_Tint");

    /// <summary>
    /// True while the rest expression (closed eyes, open mouth) is held for riding or sitting.
    /// While it is set, a Center eye condition does not rewrite the eye texture.
    /// </summary>
    public bool _restBlink;

    /// <summary>
    /// Marks that the current idle stretch has already rolled its alternate idle, so the roll and
    /// the trigger happen once until ResetIdleAlt clears it.
    /// </summary>
    public bool _isIdleAnim;

    public bool _canAltIdleAnim;

    /// <summary>
    /// PlayerMove multiplies both the controller's walk speed and the moveX and moveY animator
    /// values by _baseMovementMultiplier. A race with 1.2 therefore moves and animates 20 percent
    /// faster at the same _movSpeed.
    /// </summary>
    [HeaderAttribute("Animator Params")]
    public float _baseMovementMultiplier;

    public float _ledgeClimbOffset;

    public Animator _raceAnimator;

    public bool _hasAltMovementAnim; // Toggle preset base alt animation

    [HeaderAttribute("Hands")]
    public Transform _leftHandBone;

    public Transform _rightHandBone;

    /// <summary>
    /// Body shape offsets around zero. Apply_CharacterDisplay adds width and height to a base scale
    /// of 1 and passes the arm, torso, boob and belly values to animator floats. The boob, bottom
    /// and belly values are also added to dynamic bone elasticity.
    /// </summary>
    [HeaderAttribute("Blendshape Weights")]
    [HideInInspector]
    public float _headWidth;

    [HideInInspector]
    public float _muzzleWeight;

    [HideInInspector]
    public float _heightWeight;

    [HideInInspector]
    public float _widthWeight;

    [HideInInspector]
    public float _torsoWeight;

    [HideInInspector]
    public float _armWeight;

    [HideInInspector]
    public float _boobWeight;

    [HideInInspector]
    public float _bellyWeight;

    [HideInInspector]
    public float _bottomWeight;

    [HeaderAttribute("Dynamic Bones")]
    public DynamicBone[] _boobDynamicBones;

    public DynamicBone[] _assDynamicBones;

    public DynamicBone[] _bellyDynamicBone;

    [HeaderAttribute("Eyes / Mouth")]
    public SkinnedMeshRenderer _faceMesh;

    public EyeCondition _currentEyeCondition;

    public MouthCondition _currentMouthCondition;

    // switch clip texture
    public float _eyeConditionBuffer;

    public float _mouthConditionBuffer;

    /// <summary>
    /// Seconds left on a timed eye condition. Once it is at zero or below and the condition is not
    /// infinite, Handle_CharacterExpression returns the eyes to Center.
    /// </summary>
    public float _currentEyeConditionBuffer;

    public float _currentMouthConditionBuffer;

    /// <summary>
    /// Set when a condition was given a time of zero or less, or by the rest expression. It keeps
    /// the condition in place after its buffer runs out.
    /// </summary>
    [HideInInspector]
    public bool _eyeConditionIsInfinite;

    [HideInInspector]
    public bool _mouthConditionIsInfinite;

    [HeaderAttribute("Ears")]
    [SerializeField]
    public Transform _earDisplayContainer;

    /// <summary>
    /// Only the entry at _setEarIndex is shown, and none while _hideEars is set.
    /// </summary>
    public SkinnedMeshRenderer[] _earDisplays; // 4 ear meshes

    public bool _hideEars;

    [HeaderAttribute("HairStyles")]
    public MeshFilter _hairStyleMeshFilter;

    public MeshRenderer _hairStyleMeshRenderer;

    public bool _useHelmHair;

    public bool _hairHueIsBodyHue;

    public bool _muzzleWeightIsHead;

    [HeaderAttribute("Misc Objects")]
    public Transform _miscDisplayContainer;

    public MeshRenderer[] _miscDisplays;

    public SkinnedMeshRenderer[] _miscSkinnedDisplays;

    public ColorAdjustShader_Profile _setMiscColorProfile;

    public bool _miscDisplayIsMouth;

    public bool _copyBodyColorProfile;

    [HeaderAttribute("Tails")]
    [SerializeField]
    public Transform _tailDisplayContainer;

    public SkinnedMeshRenderer[] _tailDisplays;

    [SerializeField]
    public bool _tailIsBodyColor;

    /// <summary>
    /// Indices into the race's arrays. A texture, hair, eye or mouth index past the end of its
    /// array makes a lookup throw. An ear, tail or misc index that matches no entry leaves every
    /// part of that kind hidden.
    /// </summary>
    public int _setTextureIndex;
    public ColorAdjustShader_Profile _setSkinColorProfile;

    public int _setEyeIndex;
    public int _setMouthIndex;
    public int _setEarIndex;
    public int _setHairIndex;
    public ColorAdjustShader_Profile _setHairColorProfile;
    public int _setMiscIndex;
    public int _setTailIndex;

    public void Awake()
    {
        // Sets up none of the appearance; it only fills in a missing animator reference from the
        // children.
        LoadModelCharacterData();
    }

    // Update is called once per frame
    public void Update()
    {
        // Rebuilding every frame means a setter only needs to change fields. The elasticity pass
        // likewise recomputes from each bone's origin, so the weights never pile up across frames.
        Apply_CharacterDisplay();
        Handle_DynamicBoneWeights();
        Handle_CharacterExpression();

        // A menu display model has no player to follow.
        if (_isCharacterCreationDisplay)
            return;

        // Both need the linked _player and its combat and visual components.
        Handle_CharacterBlinkEffect();
        Handle_CharacterAltIdle();
    }

    public void Handle_CharacterExpression()
    {
        // Eye Displays
        if (_currentEyeConditionBuffer > 0)
        {
            // Counts down in seconds. A 1.5 set by Set_EyeCondition runs out after about 1.5
            // seconds; a buffer already at zero or below is left as it is.
            _currentEyeConditionBuffer -= 1 * Time.deltaTime;
        }
        else if (!_eyeConditionIsInfinite)
        {
            if (_currentEyeCondition != EyeCondition.Center)
            {
                _currentEyeCondition = EyeCondition.Center;
            }
        }

        // Mouth Displays
        if (_currentMouthConditionBuffer > 0)
        {
            _currentMouthConditionBuffer -= 1 * Time.deltaTime;
        }
        else if (!_mouthConditionIsInfinite)
        {
            if (_currentMouthCondition != MouthCondition.Closed)
            {
                _currentMouthCondition = MouthCondition.Closed;
            }
        }

        // Expression Handler
        switch (_currentEyeCondition)
        {
            case EyeCondition.Center:

                // A Center condition with _restBlink still set, as after Reset_Expression during a
                // rest, leaves the last eye texture in place.
                if (!_restBlink)
                {
                    SetEyeIndex = _setEyeIndex;
                }
                break;

            // Up, Down, Left and Right have no case here, so this pass does not rewrite the eye
            // texture for them.
            case EyeCondition.Pissed:
                SetEyeIndex = _setEyeIndex;
                break;

            case EyeCondition.Hurt:
                SetEyeIndex = _setEyeIndex;
                break;

            case EyeCondition.Happy:
                SetEyeIndex = _setEyeIndex;
                break;

            case EyeCondition.Closed:
                SetEyeIndex = _setEyeIndex;
                break;

        }

        // Mouth Settlement
        switch (_currentMouthCondition)
        {
            // Every mouth condition rewrites the texture. SetMouthIndex shows the closed texture
            // only for Closed, and the open one for Smile, Yap and Open.
            case MouthCondition.Closed:
                SetMouthIndex = _setMouthIndex;
                break;

            case MouthCondition.Smile:
                SetMouthIndex = _setMouthIndex;
                break;

            case MouthCondition.Yap:
                SetMouthIndex = _setMouthIndex;
                break;

            case MouthCondition.Open:
                SetMouthIndex = _setMouthIndex;
                break;
        }
    }

    /// <summary>
    /// Ends the rest expression and restores Center and Closed. It drops the hold so that timed
    /// conditions lapse again, and it writes the eye texture at once.
    /// </summary>
    public void ResetRestBlink()
    {
        _currentMouthCondition = MouthCondition.Closed;
        _currentEyeCondition = EyeCondition.Center;
        _restBlink = false;
        _eyeConditionIsInfinite = _mouthConditionIsInfinite = false;
        SetEyeIndex = _setEyeIndex;
    }

    // Solely used for displaying Player Riding Animation from Base Animator
    public void Handle_CharacterBlinkEffect()
    {
        // Check combat state Handle
        if (_player._pCombat._currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
        {
            // Drawing a weapon ends a rest expression right away; otherwise the expression is left
            // alone.
            if (_restBlink)
                ResetRestBlink();
            return;
        }

        // Does not override Expressions, default autocyles back to normal after resetting all parameters
        if (_player._pVisual._rideAnim || _player._pVisual._sitMed || _player._pVisual._sitLounge)
        {
            // The rest expression is set once, on entering a rest, and then held. Later frames of
            // the same rest find _restBlink set and change nothing, so a condition set by another
            // caller during the rest is not overwritten here.
            if (!_restBlink)
            {
                _currentMouthCondition = MouthCondition.Open;
                _currentEyeCondition = EyeCondition.Closed;
                _restBlink = true;
                // held while the rest lasts, not cleared by their zero buffers
                _eyeConditionIsInfinite = _mouthConditionIsInfinite = true;
            }
        }
        else
        {
            // Leaving the rest (no ride or sit flag) restores the defaults once.
            if (_restBlink)
                ResetRestBlink();
        }
    }

    /// <summary>
    /// Clears the once-per-idle roll and sets the visual animator's isIdle to false. A new idle
    /// stretch must set isIdle again before another alternate idle can roll.
    /// </summary>
    public void ResetIdleAlt()
    {
        _isIdleAnim = false;
        _player._pVisual._visualAnimator.SetBool("isIdle", false);
    }

    public void Handle_CharacterAltIdle()
    {
        // With a weapon drawn, no alternate idle plays, and isIdle is forced off every frame.
        if (_player._pCombat._currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
        {
            ResetIdleAlt();
            return;
        }

        // An alternate idle needs the visual animator's isIdle and _canAltIdleAnim. Otherwise,
        // including when _canAltIdleAnim is false, the else branch turns isIdle off.
        if (_player._pVisual._visualAnimator.GetBool("isIdle") && _canAltIdleAnim)
        {
            if (!_isIdleAnim)
            {
                _isIdleAnim = true;
                // The flag is true when a roll between 0 and 7.92 lands above 2.24. Since (7.92 -
                // 2.24) / 7.92 is about 0.717, that happens roughly 72 percent of the time.
                _player._pVisual._visualAnimator.SetBool("randomAltIdle", UnityEngine.Random.Range(0.0f, 7.92f) > 2.24f ? true : false);

                bool _isInParty = false;

                // Scans the party's synced peers for one whose netId equals this player's,
                // skipping null peers and peers without a network identity. The altIdle trigger
                // fires only when no match is found.
                for (int i = 0; i < _player._partyObject._syncPartyPeers.Count; i++)
                {
                    if (_player._partyObject._syncPartyPeers[i] != null
                        && _player._partyObject._syncPartyPeers[i].netIdentity != null)
                    {
                        if (_player._partyObject._syncPartyPeers[i].netId == _player.netId)
                        {
                            _isInParty = true;
                        }
                    }
                }

                if (!_isInParty)
                    _player._pVisual._visualAnimator.SetTrigger("altIdle");
            }
        }
        else
        {
            ResetIdleAlt();
        }
    }

    // Support Class Functions
    public void Apply_CharacterDisplay()
    {
        // _setTextureIndex must lie inside the race's skin texture groups, or this throws.
        // Renderer.material returns this renderer's own material instance, so the texture and
        // color changes touch only this model.
        SkinTextureGroup _skinTextures = _scriptablePlayerRace._skinTextureGroups[_setTextureIndex];
        // With _hairHueIsBodyHue, the hair follows the skin profile, so a change to the body hue
        // recolors the hair too.
        ColorAdjustShader_Profile _hairColor = _hairHueIsBodyHue ? _setSkinColorProfile : _setHairColorProfile;

        foreach (SkinnedMeshRenderer _bodyRender in new[] { _baseBodyMesh, _baseArmMesh, _baseBoobMesh, _baseFeetMesh })
        {
            _bodyRender.material.mainTexture = _skinTextures._bodyTexture;
            _equipDisplay.Set_MaterialColorProfile(_bodyRender.material, _setSkinColorProfile);
        }
        _baseBoobMesh.enabled = _displayBoobs;
        _faceMesh.material.mainTexture = _skinTextures._headTexture;
        _equipDisplay.Set_MaterialColorProfile(_faceMesh.material, _setSkinColorProfile);

        // Helm hair replaces the chosen style, so _setHairIndex is not read while _useHelmHair is
        // set.
        _hairStyleMeshFilter.mesh = _useHelmHair ? _scriptablePlayerRace._helmHairMesh : _scriptablePlayerRace._hairStyleMeshes[_setHairIndex];
        _hairStyleMeshRenderer.material.mainTexture = _skinTextures._hairTexture;
        _equipDisplay.Set_MaterialColorProfile(_hairStyleMeshRenderer.material, _hairColor);

        for (int i = 0; i < _earDisplays.Length; i++)
        {
            // At most one ear shows. Every ear still takes the skin colors, so switching
            // _setEarIndex later shows an ear that is already tinted.
            _earDisplays[i].enabled = i == _setEarIndex && !_hideEars;
            _equipDisplay.Set_MaterialColorProfile(_earDisplays[i].material, _setSkinColorProfile);
        }
        for (int i = 0; i < _tailDisplays.Length; i++)
        {
            // At most one tail shows. Its color follows the skin when _tailIsBodyColor is set, and
            // the misc profile otherwise.
            _tailDisplays[i].enabled = i == _setTailIndex;
            _equipDisplay.Set_MaterialColorProfile(_tailDisplays[i].material, _tailIsBodyColor ? _setSkinColorProfile : _setMiscColorProfile);
        }
        for (int i = 0; i < _miscDisplays.Length; i++)
        {
            // The index -1, left by Set_ActivePropProperties for an unknown prop, matches nothing
            // here and hides every misc display.
            _miscDisplays[i].enabled = i == _setMiscIndex;
            _equipDisplay.Set_MaterialColorProfile(_miscDisplays[i].material, _copyBodyColorProfile ? _setSkinColorProfile : _setMiscColorProfile);
        }

        // Offsets are added to a scale of 1. For example, _widthWeight 0.1 and _heightWeight -0.05
        // give an armature scale of (1.1, 0.95, 1.1), and a _headWidth of 0.2 stretches the head
        // bone's local Y to 1.2.
        _headBoneTransform.localScale = new Vector3(1, 1f + _headWidth, 1);
        _armatureTransform.localScale = new Vector3(1 + _widthWeight, 1 + _heightWeight, 1 + _widthWeight);
        _raceAnimator.SetFloat("Arm_Index", _armWeight);
        _raceAnimator.SetFloat("ArmMod_Index", _torsoWeight);
        _raceAnimator.SetFloat("Jiggles_Index", _boobWeight);
        _raceAnimator.SetFloat("JiggleBelly_Index", _bellyWeight);
    }

    public void LoadModelCharacterData()
    {
        if (_raceAnimator == null)
            _raceAnimator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Each bone's elasticity is its _setOriginElasticity plus the matching weight. An origin of
    /// 0.1 with a weight of 0.3 gives 0.4 on every frame.
    /// </summary>
    public void Handle_DynamicBoneWeights()
    {
        foreach (DynamicBone _bone in _boobDynamicBones)
            _bone.m_Elasticity = _bone._setOriginElasticity + _boobWeight;
        foreach (DynamicBone _bone in _assDynamicBones)
            _bone.m_Elasticity = _bone._setOriginElasticity + _bottomWeight;
        foreach (DynamicBone _bone in _bellyDynamicBone)
            _bone.m_Elasticity = _bone._setOriginElasticity + _bellyWeight;
    }

    /// <summary>
    /// Write-only. The value picks the race's eye texture group, and the current eye condition
    /// picks which of its textures goes on the face's _EyeTex. A condition with no case, such as
    /// Center or Happy, takes the center texture.
    /// </summary>
    public int SetEyeIndex
    {
        set
        {
            EyeTextureGroup _eyes = _scriptablePlayerRace._eyeTextures[value];
            switch (_currentEyeCondition)
            {
                case EyeCondition.Up: _faceMesh.material.SetTexture("_EyeTex", _eyes._up); break;
                case EyeCondition.Down: _faceMesh.material.SetTexture("_EyeTex", _eyes._down); break;
                case EyeCondition.Left: _faceMesh.material.SetTexture("_EyeTex", _eyes._left); break;
                case EyeCondition.Right: _faceMesh.material.SetTexture("_EyeTex", _eyes._right); break;
                case EyeCondition.Hurt: _faceMesh.material.SetTexture("_EyeTex", _eyes._hurt); break;
                case EyeCondition.Pissed: _faceMesh.material.SetTexture("_EyeTex", _eyes._pissed); break;
                case EyeCondition.Closed: _faceMesh.material.SetTexture("_EyeTex", _eyes._closed); break;
                default: _faceMesh.material.SetTexture("_EyeTex", _eyes._center); break;
            }
        }
    }

    public int SetMouthIndex
    {
        set
        {
            // The value must be a valid index into the race's mouth textures.
            MouthTextureGroup _mouth = _scriptablePlayerRace._mouthTextures[value];
            _faceMesh.material.SetTexture("_MouthTex", _currentMouthCondition == MouthCondition.Closed ? _mouth._closed : _mouth._open);
        }
    }

    public void Set_ActivePropProperties(MeshRenderer _prop, float _hue, float _brightness, float _contrast, float _saturation)
    {
        // A null prop selects index 0. A prop not found in _miscDisplays gives -1, so the redraw
        // hides all misc displays.
        _setMiscIndex = _prop == null ? 0 : System.Array.IndexOf(_miscDisplays, _prop);
        _setMiscColorProfile._hue = _hue;
        _setMiscColorProfile._brightness = _brightness;
        _setMiscColorProfile._contrast = _contrast;
        _setMiscColorProfile._saturation = _saturation;
        Apply_CharacterDisplay();
    }

    public void Set_ActivePropProperties(bool _isActive, float _hue, float _brightness, float _contrast, float _saturation)
    {
        // The hair renderer's enabled state is set only here, because Apply_CharacterDisplay never
        // touches it, so hair hidden here stays hidden across frames.
        _hairStyleMeshRenderer.enabled = _isActive;
        _setHairColorProfile._hue = _hue;
        _setHairColorProfile._brightness = _brightness;
        _setHairColorProfile._contrast = _contrast;
        _setHairColorProfile._saturation = _saturation;
        Apply_CharacterDisplay();
    }

    public void Reset_RaceModel()
    {
        // Deactivating the object stops its Update, so the display and expression passes halt
        // until the object is active again.
        gameObject.SetActive(false);
    }

    public void Apply_RaceModelColorDisplay(float _hue, float _brightness, float _contrast, float _saturation, float _footHue, float _footBrightness, float _footContrast, float _footSaturation, ScriptablePlayerRace _race)
    {
        // Swaps the race and the body colors and redraws at once. The current index fields must
        // still fit the arrays of the new race.
        _scriptablePlayerRace = _race;
        _setSkinColorProfile._hue = _hue;
        _setSkinColorProfile._brightness = _brightness;
        _setSkinColorProfile._contrast = _contrast;
        _setSkinColorProfile._saturation = _saturation;
        Apply_CharacterDisplay();
    }

    public void Init_EquipModelDisplay(int _raceIndex, PlayerAppearanceStruct _appearance, ScriptablePlayerRace _race)
    {
        // Copies a whole appearance into the display fields and redraws once. The indices are
        // taken as given, so they must fit the arrays of _race.
        _scriptablePlayerRace = _race;
        _setTextureIndex = _appearance._textureID;
        _setEyeIndex = _appearance._eyeID;
        _setMouthIndex = _appearance._mouthID;
        _setEarIndex = _appearance._earID;
        _setHairIndex = _appearance._hairStyleID;
        _setMiscIndex = _appearance._miscID;
        _setTailIndex = _appearance._tailID;
        _hairHueIsBodyHue = _appearance._hairIsBodyColor;
        _displayBoobs = _appearance._displayBoobs;
        _headWidth = _appearance._headWidth;
        _muzzleWeight = _appearance._muzzleWeight;
        _heightWeight = _appearance._heightWeight;
        _widthWeight = _appearance._widthWeight;
        _torsoWeight = _appearance._torsoWeight;
        _armWeight = _appearance._armWeight;
        _boobWeight = _appearance._boobWeight;
        _bellyWeight = _appearance._bellyWeight;
        _bottomWeight = _appearance._bottomWeight;
        _setSkinColorProfile._hue = _appearance._bodyColorHue;
        _setSkinColorProfile._brightness = _appearance._bodyColorBrightness;
        _setSkinColorProfile._contrast = _appearance._bodyColorContrast;
        _setSkinColorProfile._saturation = _appearance._bodyColorSaturation;
        _setHairColorProfile._hue = _appearance._hairStyleHue;
        _setHairColorProfile._brightness = _appearance._hairStyleBrightness;
        _setHairColorProfile._contrast = _appearance._hairStyleContrast;
        _setHairColorProfile._saturation = _appearance._hairStyleSaturation;
        _setMiscColorProfile._hue = _appearance._miscHue;
        _setMiscColorProfile._brightness = _appearance._miscBrightness;
        _setMiscColorProfile._contrast = _appearance._miscContrast;
        _setMiscColorProfile._saturation = _appearance._miscSaturation;
        Apply_CharacterDisplay();
    }

    public void Init_ArmorDisplay(ItemData _weapon, ItemData _chestpiece, ItemData _leggings, int _armorDye)
    {
        // Both dye indices take the same value before the pieces are applied. Each item name is
        // looked up and cast with as, so an item that is not a weapon or armor arrives as null.
        _equipDisplay._chestDyeIndex = _armorDye;
        _equipDisplay._legsDyeIndex = _armorDye;
        _equipDisplay.Apply_WeaponDisplay(GameManager._current.LocateItem(_weapon._itemName) as ScriptableWeapon, _weapon._modifierTag);
        _equipDisplay.Apply_ArmorDisplay(GameManager._current.LocateItem(_chestpiece._itemName) as ScriptableArmor);
        _equipDisplay.Apply_ArmorDisplay(GameManager._current.LocateItem(_leggings._itemName) as ScriptableArmor);
    }

    /// <summary>
    /// Regroups the boob bone array and needs a GameManager in the scene and at least eight bones.
    /// Bones 0 and 1 are the chest, 2 the body collider, 3 to 6 the bottom and 7 the belly. Clone
    /// copies only the array, so the regrouped arrays share the same DynamicBone components.
    /// </summary>
    public void Set_DynamicBoneParams()
    {
        GameManager _gameManager =
            Object.FindFirstObjectByType<GameManager>();

        if (_gameManager != null)
        {
            if (_boobDynamicBones != null)
            {
                _boobDynamicBones =
                    (DynamicBone[])_boobDynamicBones.Clone();

                // Set Boob and Body Values
                _boobDynamicBones[0].m_Elasticity = _boobDynamicBones[0]._setOriginElasticity + _boobWeight; // Boobs

                // Append Individual if exist
                if (_scriptablePlayerRace._dynamicBoneParamOverride != null)
                {
                    // Only the first bone gets the race's extra elasticity from the override.
                    _boobDynamicBones[0].m_Elasticity += _scriptablePlayerRace._dynamicBoneParamOverride.m_Elasticity;
                }

                _boobDynamicBones[1].m_Elasticity = _boobDynamicBones[1]._setOriginElasticity + _boobWeight; // Boobs
                _boobDynamicBones[2].m_Elasticity = _boobDynamicBones[2]._setOriginElasticity + _boobWeight; // Body Collider

                _assDynamicBones = new DynamicBone[4];
                for (int i = 0; i < _assDynamicBones.Length; i++)
                {
                    _assDynamicBones[i] = _boobDynamicBones[3 + i];
                    _assDynamicBones[i].m_Elasticity = _boobDynamicBones[3 + i]._setOriginElasticity + _bottomWeight;
                }

                _bellyDynamicBone = new DynamicBone[1];
                for (int i = 0; i < _bellyDynamicBone.Length; i++)
                {
                    _bellyDynamicBone[i] = _boobDynamicBones[7 + i];
                    _bellyDynamicBone[i].m_Elasticity = _boobDynamicBones[7 + i]._setOriginElasticity + _bellyWeight;
                }
            }
        }
    }

    /// <summary>
    /// Returns the eyes and mouth to their defaults and redraws at once. The buffers and the
    /// infinite flags keep their values.
    /// </summary>
    public void Reset_Expression()
    {
        _currentEyeCondition = EyeCondition.Center;
        _currentMouthCondition = MouthCondition.Closed;

        Handle_CharacterExpression();
    }

    /// <summary>
    /// A positive time makes the condition timed: Hurt for 1.5 seconds, for example, then back to
    /// Center. A time of zero or less holds the condition until another call changes it, and the
    /// old buffer is left untouched.
    /// </summary>
    public void Set_EyeCondition(EyeCondition _eyeCondition, float _time)
    {
        _currentEyeCondition = _eyeCondition;

        if (_time > 0)
        {
            _currentEyeConditionBuffer = _time;
            _eyeConditionIsInfinite = false;
        }
        else
        {
            _eyeConditionIsInfinite = true;
        }

        Handle_CharacterExpression();
    }

    /// <summary>
    /// Works like Set_EyeCondition. A timed mouth condition falls back to Closed once its buffer
    /// runs out.
    /// </summary>
    public void Set_MouthCondition(MouthCondition _mouthCondition, float _time)
    {
        _currentMouthCondition = _mouthCondition;

        if (_time > 0)
        {
            _currentMouthConditionBuffer = _time;
            _mouthConditionIsInfinite = false;
        }
        else
        {
            _mouthConditionIsInfinite = true;
        }

        Handle_CharacterExpression();
    }
}
