/*
 * Base class for behaviors on a skill object. Awake caches sibling components, Start calls
 * Init_SkillBehavior once, and Update calls Update_SkillBehavior every frame. Subclasses fill in
 * the three abstract hooks.
 */
using UnityEngine;

[RequireComponent (typeof (SkillObject))] 
public abstract class SkillObjectBehavior : MonoBehaviour
{
    public SkillObject _skillObject;
    public ParticleSystem[] _particleSystemCache;
    public MeshRenderer[] _meshRenderCache;
    public AudioSource[] _aSrcCache;

    [Header("Skill Behavior Links")]
    public bool _isInitializing = true;
    public float _maxLifespan;
    public Player _p;
    public StatusEntity _pStatus;
    public PlayerCombat _pCombat;
    public PlayerTargeting _pTarSys;
    public InputControlManager _pInputManager;
    public float _skillInput_d;
    public bool _skillInput_s;
    public AbilityEssentialsStats _AbilityEssentialsStats;
    public System.Collections.Generic.List<string> _skillBaseSettings;

    [Header("Skill Behavior Visuals")]
    public Transform _pind;
    public GameObject _wallSlideDust, _dashTrailEffect;

    public abstract void Init_SkillBehavior();

    public abstract void Update_SkillBehavior();

    public abstract void End_SkillBehavior();

    #region Unity Callbacks
    public void Awake()
    {
        _skillObject = GetComponent<SkillObject>();
        _particleSystemCache = GetComponents<ParticleSystem>();
        _meshRenderCache = GetComponents<MeshRenderer>();
        _aSrcCache = GetComponents<AudioSource>();
    }

    public void Start()
    {
        Init_Links();
        Init_SkillBehavior();
    }

    public void Override_DefaultSettings(System.Collections.Generic.List<string> _settings)
    {
        _skillBaseSettings = _settings;
    }

    public void Init_Links()
    {
        _p = _skillObject._parentPlayer;
        _pInputManager = InputControlManager.current;
        if (_p == null) return;
        _pStatus = _p.GetComponent<StatusEntity>();
        _pCombat = _p._pCombat;
        _pTarSys = _p._pTargeting;
    }

    public GameObject SpawnNewObject(GameObject _prefab, Vector3 _position, Vector3 _eulerAngles)
    {
        return Instantiate(_prefab, _position, Quaternion.Euler(_eulerAngles));
    }

    public void SpawnStartVfx(GameObject _prefab, Vector3 _position, Vector3 _eulerAngles, float _lifetime, bool _detach)
    {
        GameObject _vfx = SpawnNewObject(_prefab, _position, _eulerAngles);
        if (!_detach) _vfx.transform.SetParent(transform);
        if (!float.IsNegativeInfinity(_lifetime)) Destroy(_vfx, _lifetime);
    }

    public void SetEntityCastingState(string _animName)
    {
        _p._pVisual.Cmd_CrossFadeAnim(_animName, 0.1f, 0);
    }

    public StatusEntity SpherecastTargetDetection(GameObject _origin, float _range)
    {
        foreach (Collider _hit in Physics.OverlapSphere(_origin.transform.position, _range))
        {
            StatusEntity _entity = _hit.GetComponentInParent<StatusEntity>();
            if (_entity != null && _entity._creep != null && !_entity._isDead) return _entity;
        }
        return null;
    }

    /// <summary>
    /// Every enable detaches the object from its parent, leaving it at the root of the scene.
    /// </summary>
    public void OnEnable() => gameObject.transform.SetParent(null);

    public void Update() => Update_SkillBehavior();
    #endregion
}
