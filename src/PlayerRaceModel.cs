using Mirror;
using UnityEngine;

public partial class PlayerRaceModel : MonoBehaviour
{
    public Player _player;
    public RaceModelEquipDisplay _equipDisplay;

    public ScriptablePlayerRace _scriptablePlayerRace;

    [HeaderAttribute("Base Display")]
    public Transform _armatureTransform;

    public Transform _headBoneTransform;

    public SkinnedMeshRenderer _baseBodyMesh;

    public SkinnedMeshRenderer _baseArmMesh;

    public SkinnedMeshRenderer _baseBoobMesh;

    public SkinnedMeshRenderer _baseFeetMesh;

    public bool _displayBoobs;

    public bool _isCharacterCreationDisplay;

    // Sets Race Model Appearance -- Also has HARDCODED value dependencies when reading from CharacterModelIndex
    public static readonly int _HUE = Shader.PropertyToID("_Hue");

    public static readonly int _SATURATION = Shader.PropertyToID("_Saturation");

    public static readonly int _BRIGHTNESS = Shader.PropertyToID("_Brightness");

    public static readonly int _CONTRAST = Shader.PropertyToID("_Contrast");

    public static readonly int _TINT = Shader.PropertyToID("_Tint");

    public bool _restBlink;

    public bool _isIdleAnim;

    public bool _canAltIdleAnim;

    [HeaderAttribute("Animator Params")]
    public float _baseMovementMultiplier;

    public float _ledgeClimbOffset;

    public Animator _raceAnimator;

    public bool _hasAltMovementAnim; // Toggle preset base alt animation

    [HeaderAttribute("Hands")]
    public Transform _leftHandBone;

    public Transform _rightHandBone;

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

    public float _currentEyeConditionBuffer;

    public float _currentMouthConditionBuffer;

    [HideInInspector]
    public bool _eyeConditionIsInfinite;

    [HideInInspector]
    public bool _mouthConditionIsInfinite;

    [HeaderAttribute("Ears")]
    [SerializeField]
    public Transform _earDisplayContainer;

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
        LoadModelCharacterData();
    }

    // Update is called once per frame
    public void Update()
    {
        Apply_CharacterDisplay();
        Handle_DynamicBoneWeights();
        Handle_CharacterExpression();
        Handle_CharacterBlinkEffect();
        Handle_CharacterAltIdle();
    }

    public void Handle_CharacterExpression()
    {
        // Eye Displays
        if (_currentEyeConditionBuffer > 0)
        {
            _currentEyeConditionBuffer -= 1 * Time.deltaTime;
        }
        else
        {
            if (_currentEyeCondition != EyeCondition.NONE)
            {
                _currentEyeCondition = EyeCondition.NONE;
            }
        }

        // Mouth Displays
        if (_currentMouthConditionBuffer > 0)
        {
            _currentMouthConditionBuffer -= 1 * Time.deltaTime;
        }
        else
        {
            if (_currentMouthCondition != MouthCondition.NONE)
            {
                _currentMouthCondition = MouthCondition.NONE;
            }
        }

        // Expression Handler
        switch (_currentEyeCondition)
        {
            case EyeCondition.NONE:

                if (!_restBlink)
                {
                    SetEyeIndex = _setEyeIndex;
                }
                break;

            case EyeCondition.ANGRY:
                _player._pVisual.Target_GenerateWorldGesture(WorldGestureType.ANGRY);
                break;

            case EyeCondition.SAD:
                _player._pVisual.Target_GenerateWorldGesture(WorldGestureType.SAD);
                break;

            case EyeCondition.STAR:
                _player._pVisual.Target_GenerateWorldGesture(WorldGestureType.STAR);
                break;

            case EyeCondition.CLOSED:
                SetEyeIndex = ResourceBook._current._globalSearch._faceEyeProfileReference.Count - 2;
                break;

        }

        // Mouth Settlement
        switch (_currentMouthCondition)
        {
            case MouthCondition.NONE:
                SetMouthIndex = _setMouthIndex;
                break;

            case MouthCondition.SMILE:
                _player._pVisual.Target_GenerateWorldGesture(WorldGestureType.CONTENT);
                break;

            case MouthCondition.YAP:
                _player._pVisual.Target_GenerateWorldGesture(WorldGestureType.YAPPY);
                break;

            case MouthCondition.OPEN:
                SetMouthIndex = ResourceBook._current._globalSearch._faceMouthProfileReference.Count - 2;
                break;
        }
    }

    public void ResetRestBlink()
    {
        _currentMouthCondition = MouthCondition.NONE;
        _currentEyeCondition = EyeCondition.NONE;
        _restBlink = false;
        SetEyeIndex = _setEyeIndex;
    }

    // Solely used for displaying Player Riding Animation from Base Animator
    public void Handle_CharacterBlinkEffect()
    {
        // Check combat state Handle
        if (_player._pCombat._onCombat)
        {
            ResetRestBlink();
            return;
        }

        // Does not override Expressions, default autocyles back to normal after resetting all parameters
        if (_player._pVisual._rideAnim || _player._pVisual._sitMed || _player._pVisual._sitLounge)
        {
            if (!_restBlink)
            {
                _currentMouthCondition = MouthCondition.OPEN;
                _currentEyeCondition = EyeCondition.CLOSED;
                _restBlink = true;
            }
        }
        else
        {
            ResetRestBlink();
        }
    }

    public void ResetIdleAlt()
    {
        _isIdleAnim = false;
        _player._pVisual._animHandler._animator.SetBool("isIdle", false);
    }

    public void Handle_CharacterAltIdle()
    {
        if (_player._pCombat._onCombat)
        {
            ResetIdleAlt();
            return;
        }

        if (_player._pVisual._animHandler._animator.GetBool("isIdle") && _canAltIdleAnim)
        {
            if (!_isIdleAnim)
            {
                _isIdleAnim = true;
                _player._pVisual._animHandler._animator.SetBool("randomAltIdle", UnityEngine.Random.Range(0.0f, 7.92f) > 2.24f ? true : false);

                bool _set = false;

                for (int i = 0; i < _player._pParty._partyMemberStructs.Count; i++)
                {
                    if (_player._pParty._partyMemberStructs[i] != null
                        && _player._pParty._partyMemberStructs[i]._playerNetObj != null)
                    {
                        if (_player._pParty._partyMemberStructs[i]._playerNetObj._netUpID == _player._pNetworking._connectionID)
                        {
                            _set = true;
                        }
                    }
                }

                if (!_set)
                    _player._pVisual._animHandler._animator.SetTrigger("altIdle");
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
    }

    public void Set_DynamicBoneParams()
    {
        Global_Playable pGlobal =
            Object.FindFirstObjectByType<Global_Playable>();

        if (pGlobal != null)
        {
            if (ResourceBook._current._characterSettings._dynamicBoneParam != null)
            {
                _boobDynamicBones =
                    (DynamicBone[])ResourceBook._current._characterSettings.Clone();

                // Set Boob and Body Values
                _boobDynamicBones[0]._m_Elasticity = _boobDynamicBones[0]._setOriginElasticity + _boobWeight; // Boobs

                // Append Individual if exist
                if (_scriptablePlayerRace._dynamicBoneParamOverride != null)
                {
                    _boobDynamicBones[0]._m_Elasticity += _scriptablePlayerRace._dynamicBoneParamOverride._elasticityBoost;
                }

                _boobDynamicBones[1]._m_Elasticity = _boobDynamicBones[1]._setOriginElasticity + _boobWeight; // Boobs
                _boobDynamicBones[2]._m_Elasticity = _boobDynamicBones[2]._setOriginElasticity + _boobWeight; // Body Collider

                _assDynamicBones = new DynamicBone[4];
                for (int i = 0; i < _assDynamicBones.Length; i++)
                {
                    _assDynamicBones[i] = _boobDynamicBones[3 + i];
                    _assDynamicBones[i]._m_Elasticity = _boobDynamicBones[3 + i]._setOriginElasticity + _bottomWeight;
                }

                _bellyDynamicBone = new DynamicBone[1];
                for (int i = 0; i < _bellyDynamicBone.Length; i++)
                {
                    _bellyDynamicBone[i] = _boobDynamicBones[7 + i];
                    _bellyDynamicBone[i]._m_Elasticity = _boobDynamicBones[7 + i]._setOriginElasticity + _bellyWeight;
                }
            }
        }
    }

    public void Reset_Expression()
    {
        _currentEyeCondition = EyeCondition.NONE;
        _currentMouthCondition = MouthCondition.NONE;

        Handle_CharacterExpression();
    }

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
