/*
 * Turns trigger contacts into damage. When another collider enters, it screens the target: it must
 * be damageable, must not be its own owner, must be alive and must not dodge, and player-owned
 * hits on players also need both sides in PVP within the level gap. It then computes damage from
 * its own output and the owner's stats and passes a DamageStruct to the target's ITakeDamage. The
 * owner, a PlayerStats or Creep found on _parentObject, is cached after Start and sets the
 * attacker level, stats and default damage type. A hit counter filled by Apply_Damage lets
 * OnTriggerEnter close the collider after enough hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class CombatCollider : MonoBehaviour
{
    public GameObject _parentObject;
    public ScriptableWeapon _scriptWeapon;
    /// <summary>
    /// _isParentPlayer and _isParentCreep are the owner found on _parentObject; _hitPlayer and
    /// _hitCreep are refilled on each contact by Init_DamageCollide and then read by
    /// Init_ProjectileCallback.
    /// </summary>
    public PlayerStats _isParentPlayer, _hitPlayer;
    public Creep _isParentCreep, _hitCreep;
    public SkillObject _skillObject;
    public ProjectileObject _projectileObject;

    [Header("Damage Collider Params")]
    public ScriptableCombatElement _combatElement;
    public DamageType _dmgType;
    public CombatColliderType _colliderType;
    public Collider _collider;
    /// <summary>
    /// _disableCollider turns on the two countdown timers in Update; _applyToParent skips the
    /// end-of-frame wait before the owner is looked up.
    /// </summary>
    public bool _disableCollider, _applyToParent;
    [Space]
    public bool _clientsideHitbox;
    public float _clientSideBuffer;
    [Tooltip("Damage creeps.")] public bool _damageCreeps;
    [Tooltip("Ignores I frames on player characters.")] public bool _ignoreIFrames;
    [Tooltip("Ignores evasion on all counts.")] public bool _ignoreEvasionChance;
    [Tooltip("Ignores critical strike chance for both physical and magical counts.")] public bool _ignoreCriticalChance;
    [Tooltip("Resets the critical strike chance roll each time this hitbox re-enables. Should default to true.")] public bool _resetCritChanceOnEnable;
    [Tooltip("Primarily for player characters. Provides a flattening effect on them if they collide with this hitbox.")] public bool _flattenEntityEffect;
    [Tooltip("Primarily for player characters. Could be possible to have creeps be affected by this as well.")] public bool _disableOnHurt;
    [Tooltip("Primarily for creeps. They will not be hitstun from this attack.")] public bool _noHitstunChance;
    [Tooltip("Primarily for player characters. Players won't be able to block this attack.")] public bool _ignoreBlock;
    [Tooltip("If true, this hitbox can stagger an enemy if parried. Projectile objects will disregard this.")] public bool _canParryStagger;
    [Space]
    public int _damage;
    public Vector2 _damageRange;
    [Range(0.0f, 2.0f)]
    public float _damagePercent;
    [Range(0, 100)]
    public int _threatAmount;
    /// <summary>
    /// _dmgOutput is the collider's base output; every damage type uses the absolute difference
    /// between it and an owner stat, e.g. 10 against attack power 25 gives 15.
    /// </summary>
    public int _dmgOutput;
    /// <summary>
    /// Set at run time by Reset_CritChanceParams from the shared StatLogics generator and passed to
    /// Calc_CriticalHit as the crit input.
    /// </summary>
    [HideInInspector]public float _setPhysCritChance,_setMagicCritChance;

    [Header("Collider Force")]
    [Space]
    public DamageWeight _dmgWeight;
    [Range(0.0f, 85.65f)]
    public float _damageForce;
    [SerializeField]private bool _applyDirectionalForce;
    [SerializeField]private bool _forceOnlyCollider;

    [Header("Collider Timer")]
    [SerializeField]private float _timeBeforeColliderEnable;
    [SerializeField]private float _timeBeforeColliderDisable;

    [Header("Persistant Damage Buffering")]
    public bool _isPersistantDamage = false;
    /// <summary>
    /// _outputBuffer counts down only when _isPersistantDamage is set; a value of zero or less
    /// means this countdown never destroys the object.
    /// </summary>
    public float _outputBuffer;   
    public List<DamageBuffer> _damageBufferPool;
    [Header("Total Hits")]
    [Range(0,25)] public int _hitsToDisable;
    public float _percentAdjustEachHit;
    public int _currentHitsApplied;

    [Header("Applied Condition")]
    public ConditionSlot _scriptableConditionSlot;
    public bool _forceConditionApply;

    public void Awake()
    {
        // The collider on this same object is the one every method below switches on and off.
        _collider = GetComponent<Collider>();
    }

    public void Start()
    {
        Initalize_ColliderData();
    }

    public void OnEnable()
    {
        // Re-enabling starts a fresh attack: new crit rolls if requested, and the hit limit is
        // counted again from zero.
        Reset_CritChanceParams();
        _currentHitsApplied = 0;
    }

    /// <summary>
    /// _enabled reads and writes the Collider component's enabled flag directly.
    /// </summary>
    public bool _enabled { get => _collider.enabled; set => _collider.enabled = value; }

    public void Enable_Collider()
    {
        // Clearing the counter first stops a collider that was closed by _hitsToDisable from
        // closing again on its first new hit.
        _currentHitsApplied = 0;
        _collider.enabled = true;
    }

    // The hitbox open for an attack's time: its object shown, its collider on, then off again.
    public IEnumerator Open_ForTime(float _time)
    {
        gameObject.SetActive(true);
        _collider.enabled = true;
        yield return new WaitForSeconds(_time);
        _collider.enabled = false;
    }

    public void Initalize_ColliderData()
    {
        StartCoroutine(Cache_ColliderData());
    }

    public IEnumerator Cache_ColliderData()
    {
        // Unless _applyToParent is set, the owner lookup is deferred to the end of the frame, so
        // an assignment to _parentObject made during that frame is still seen.
        if (!_applyToParent)
            yield return new WaitForEndOfFrame();

        Get_ParentObjectInfo();

        // This runs after Get_ParentObjectInfo, so a weapon's damage type and element replace the
        // Strength default set for owned colliders.
        if (_scriptWeapon != null)
        {
            _dmgType = _scriptWeapon.weaponType.weaponDamageType;
            _combatElement = _scriptWeapon._combatElement;
        }
    }

    public void Get_ParentObjectInfo()
    {
        // Without a _parentObject the owner stays unknown, and Calculate_Damage then uses level 0
        // and default stats.
        if (_parentObject == null)
            return;

        // Only references not already set in the inspector are filled; finding either kind of
        // owner marks the collider OFFENSIVE.
        if (_isParentPlayer == null)
        {
            _isParentPlayer = _parentObject.GetComponent<PlayerStats>();

            if (_isParentPlayer != null)
                _colliderType = CombatColliderType.OFFENSIVE;
        }

        if (_isParentCreep == null)
        {
            _isParentCreep = _parentObject.GetComponent<Creep>();

            if (_isParentCreep != null)
                _colliderType = CombatColliderType.OFFENSIVE;
        }

        // Any owned collider starts as Strength damage; Cache_ColliderData may replace this with
        // the weapon's type afterwards.
        if(_isParentPlayer != null || _isParentCreep != null)
        {
            _dmgType = DamageType.Strength;
        }
    }

    public void Reset_CritChanceParams()
    {
        // Each enable draws new physical and magical rolls; with the flag off, the rolls from the
        // previous enable carry over.
        if(_resetCritChanceOnEnable)
        {
            _setPhysCritChance = StatLogics._rng.Next(1, 100);
            _setMagicCritChance = StatLogics._rng.Next(1, 100);
        }
    }

    public void Update()
    {
        if (_isPersistantDamage)
            Handle_BufferParams();

        if (_disableCollider)
            Handle_ColliderParams();

    }

    public void Handle_BufferParams()
    {
        // A buffer of zero or less never counts down; a positive buffer destroys the whole
        // GameObject, not just this component, when it runs out.
        if (_outputBuffer > 0)
        {
            _outputBuffer -= Time.deltaTime;

            if (_outputBuffer <= 0)
                Destroy(gameObject);
        }
    }

    public void Handle_ColliderParams()
    {
        // Each timer fires once, because after it passes zero the > 0 test stays false; e.g.
        // values 0.2 and 0.5 open the collider at 0.2 s and close it at 0.5 s after the first
        // Update.
        if (_timeBeforeColliderEnable > 0)
        {  
            _timeBeforeColliderEnable -= Time.deltaTime;

            if (_timeBeforeColliderEnable <= 0)
            {          
                _collider.enabled = true;
            }
        }
        
        if (_timeBeforeColliderDisable > 0)
        {
            _timeBeforeColliderDisable -= Time.deltaTime;

            if (_timeBeforeColliderDisable <= 0)
            {             
                _collider.enabled = false;
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // The hit is processed before the limit check, so the hit that reaches _hitsToDisable
        // still lands; e.g. with a limit of 3, the third target is damaged and then the collider
        // closes.
        Init_DamageCollide(
            other.gameObject,
            other.transform.position
            );

        // Apply_Damage counts each hit dealt; enough of them disable the collider
        if (_hitsToDisable > 0)
        {
            if (_currentHitsApplied >= _hitsToDisable)
            {
                _collider.enabled = false;
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {

    }

    public void OnTriggerInitialize(Collider other)
    {

    }

    #region <Deal Damage>
    public void Init_DamageCollide(GameObject _hitEntity, Vector3 _hitPoint)
    {
        // Cleared first because these fields carry this contact's result to the damage choice
        // below and to Init_ProjectileCallback; otherwise values from an earlier hit would be
        // used.
        _hitPlayer = null;
        _hitCreep = null;
        ITakeDamage _damageable = _hitEntity.GetComponent<ITakeDamage>();

        // Anything without an ITakeDamage is ignored before any layer test.
        if (_damageable == null)
            return;

        //Important
        if (_hitEntity == _parentObject)
            return;

        // A Player-layer target is refused when the owner is unknown, when it is the owner's own
        // PlayerStats, when it is dead or in I-frames, or when it shares the owning player's
        // netId.
        if(_hitEntity.layer == LayerMask.NameToLayer("Player"))
        {
            _hitPlayer = _hitEntity.GetComponent<PlayerStats>();

            if (_parentObject == null)
                return;

            if (_hitPlayer == _parentObject.GetComponent<PlayerStats>())
                return;

            if(_hitPlayer._playerStatus._isDead || _hitPlayer._player._inIFrame)
                return;

            if(_isParentPlayer != null)
            {
                if (_isParentPlayer.netId == _hitPlayer.netId)
                    return;
            }
        }else if(_hitEntity.layer == LayerMask.NameToLayer("Creep"))
        {
            // A Creep-layer target is refused without an owner, when it is the owner itself, or
            // when it is already dead; targets on other layers pass on with neither hit reference
            // set.
            _hitCreep = _hitEntity.GetComponent<Creep>();

            if (_parentObject == null)
                return;

            if (_hitCreep == _parentObject.GetComponent<Creep>())
                return;

            if (_hitCreep._statusEntity._isDead)
                return;
        }

        if (_hitPlayer != null)
        {
            if(_hitPlayer._player._inIFrame && !_ignoreIFrames)
            {
                return;
            }

            // Evasion applies only to creep-owned hits on players: the roll is compared with
            // evasion scaled by 100, so evasion 0.25 dodges any roll of 25 or less.
            if(!_ignoreEvasionChance && _isParentCreep != null && _hitPlayer._statStruct._evasion > 0.0f)
            {
                if(StatLogics._rng.Next(0,100) <= _hitPlayer._statStruct._evasion * 100)
                {
                    return;
                }
            }

            // A player-owned hit on a player lands only when both are in PVP and their level gap
            // is below Player._playerPVP_LevelDifference; e.g. levels 12 and 20 give 8, which is
            // blocked when that limit is 8 or less.
            if (_isParentPlayer != null)
            {
                if(_isParentPlayer._player._pPvp._currentVersusCondition == VersusCondition.PVP && _hitPlayer._player._pPvp._currentVersusCondition == VersusCondition.PVP)
                {
                    int _levelDifference = Mathf.Abs(_isParentPlayer._currentLevel - _hitPlayer._currentLevel);

                    if(_levelDifference >= Player._playerPVP_LevelDifference)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

        }

        // Projectile colliders hand off to Init_ProjectileCallback and stop here, which skips the
        // health test and the condition path below.
        if(_projectileObject != null)
        {
            Init_ProjectileCallback(_hitEntity.GetComponent<StatusEntity>(), _hitPoint);
            return;
        }

        // A target with health left is damaged with the defense stats of whichever hit reference
        // was set above; a target at zero or less takes no damage but still gets the collider's
        // condition, if one is set.
        if (_hitEntity.GetComponent<StatusEntity>()._currentHealth > 0)
        {
            if (_hitPlayer != null)
                Calculate_Damage(_damageable, _hitPlayer._currentLevel, _hitPlayer._statStruct._defense, _hitPlayer._statStruct._magicDefense, _hitPlayer._statStruct._evasion, _hitPoint);
            else if (_hitCreep != null)
                Calculate_Damage(_damageable, _hitCreep._creepLevel, _hitCreep._statStruct._defense, _hitCreep._statStruct._magicDefense, 0.0f, _hitPoint);
        }
        else
        {
            if(_scriptableConditionSlot._scriptableCondition != null)
            {
                StatusEntity _hitStatus = _hitEntity.GetComponent<StatusEntity>();
                // The owner's NetworkIdentity, when there is an owner, is passed as the
                // condition's source, together with default stats.
                _hitStatus.Apply_Condition(_scriptableConditionSlot, _forceConditionApply, _parentObject != null ? _parentObject.GetComponent<NetworkIdentity>() : null, default(StatStruct));
            }
        }
            
    }

    public void Init_ProjectileCallback(StatusEntity _hitEntity, Vector3 _hitPoint)
    {
        // Uses the hit references that Init_DamageCollide set just before; unlike a direct hit,
        // this path makes no health check.
        if (_hitPlayer != null)
        {
            Calculate_Damage(_hitEntity, _hitPlayer._currentLevel, _hitPlayer._statStruct._defense, _hitPlayer._statStruct._magicDefense, _hitPlayer._statStruct._evasion, _hitPoint);
        }
        else if (_hitCreep != null)
        {
            Calculate_Damage(_hitEntity, _hitCreep._creepLevel, _hitCreep._statStruct._defense, _hitCreep._statStruct._magicDefense, 0.0f, _hitPoint);
        }

        // Only a projectile whose object is on layer 21 is destroyed after it hits; others stay
        // after dealing damage.
        if (_projectileObject.gameObject.layer == 21)
            Destroy(_projectileObject.gameObject);
    }

    public void Calculate_Damage(ITakeDamage _damageable, int _recieverLevel, int _recieverDefense, int _recieverMagicDefense, float _recieverEvasion, Vector3 _hitPoint)
    {
        // The level gap is absolute, taking the attacker level from the player owner, else from
        // the creep owner, else 0; e.g. attacker 5 hitting level 9 gives 4.
        int _levelDifference = Mathf.Abs(_recieverLevel - (_isParentPlayer != null ? _isParentPlayer._currentLevel : _isParentCreep != null ? _isParentCreep._creepLevel : 0));
        // An ownerless collider uses default stats, so its powers are 0 and the output difference
        // is simply _dmgOutput.
        StatStruct _statStruct = _isParentPlayer != null ? _isParentPlayer._statStruct : _isParentCreep != null ? _isParentCreep._statStruct : default(StatStruct);
        StatLogics _sl = GameManager._current._statLogics;

        switch (_dmgType)
        {
            case DamageType.Strength:
                // this._dmgOutput reads the field; the local of the same name, declared just
                // below, holds the computed damage.
                int _senderAttack = Mathf.Abs(this._dmgOutput - _statStruct._attackPower);
                float _senderCritChance = _setPhysCritChance;

                int _dmgOutput = _sl.Calc_DMG(_senderAttack, _recieverDefense);
                bool _isCriticalHit = _sl.Calc_CriticalHit(_senderCritChance);

                if (_ignoreCriticalChance)
                    _isCriticalHit = false;

                Apply_Damage(_damageable, _levelDifference, _dmgOutput, _isCriticalHit, _combatElement, _hitPoint);
                break;
            case DamageType.Mind:
                _senderAttack = Mathf.Abs(this._dmgOutput - _statStruct._magicPower);
                _senderCritChance = _setMagicCritChance;

                _dmgOutput = _sl.Calc_DMG(_senderAttack, _recieverMagicDefense);
                _isCriticalHit = _sl.Calc_CriticalHit(_senderCritChance);

                if (_ignoreCriticalChance)
                    _isCriticalHit = false;

                Apply_Damage(_damageable, _levelDifference, _dmgOutput, _isCriticalHit, _combatElement, _hitPoint);
                break;
            case DamageType.Dexterity:
                _senderAttack = Mathf.Abs(this._dmgOutput - _statStruct._attackPower);
                // Dexterity adds both stat differences and both crit rolls, and only physical
                // defense reduces it; e.g. output 10 with attack 25 and magic 12 gives 15 + 2 =
                // 17.
                _senderAttack += Mathf.Abs(this._dmgOutput - _statStruct._magicPower);

                _senderCritChance = _setPhysCritChance;
                _senderCritChance += _setMagicCritChance;

                _dmgOutput = _sl.Calc_DMG(_senderAttack, _recieverDefense);
                _isCriticalHit = _sl.Calc_CriticalHit(_senderCritChance);

                if (_ignoreCriticalChance)
                    _isCriticalHit = false;

                Apply_Damage(_damageable, _levelDifference, _dmgOutput, _isCriticalHit, _combatElement, _hitPoint);
                break;
            // Pure and TRUE skip Calc_DMG, so no defense reduces them, and the magic-power
            // difference is dealt as it is.
            case DamageType.Pure:
                _senderAttack = Mathf.Abs(this._dmgOutput - _statStruct._magicPower);

                _senderCritChance = _setMagicCritChance;

                _dmgOutput = _senderAttack;
                _isCriticalHit = _sl.Calc_CriticalHit(_senderCritChance);

                if (_ignoreCriticalChance)
                    _isCriticalHit = false;

                Apply_Damage(_damageable, _levelDifference, _dmgOutput, _isCriticalHit, _combatElement, _hitPoint);
                break;
            case DamageType.TRUE:
                _senderAttack = Mathf.Abs(this._dmgOutput - _statStruct._magicPower);

                _senderCritChance = _setMagicCritChance;

                _dmgOutput = _senderAttack;
                _isCriticalHit = _sl.Calc_CriticalHit(_senderCritChance);

                if (_ignoreCriticalChance)
                    _isCriticalHit = false;

                Apply_Damage(_damageable, _levelDifference, _dmgOutput, _isCriticalHit, _combatElement, _hitPoint);
                break;
            // STATUS and unknown types deal nothing through this path.
            case DamageType.STATUS:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Packs every flag of this collider into one DamageStruct. The force enum is always None here,
    /// and _damageForce, _forceOnlyCollider and _applyDirectionalForce carry the force settings.
    /// </summary>
    public void Apply_Damage(ITakeDamage _damageable, int _passedLevel, int _damageValue, bool _isCriticalHit, ScriptableCombatElement _combatElement, Vector3 _hitPoint)
    {
        DamageStruct _tDMG = new DamageStruct(
            gameObject,
            _parentObject, 
            _scriptWeapon, 
            _damageValue, 
            _passedLevel,
            _hitPoint,
            _dmgType, 
            DamageForce.None,
            _combatElement,                        

            _damageForce, 
            _forceOnlyCollider,
            _applyDirectionalForce,

            _isCriticalHit, 
            _damageCreeps, 
            _ignoreIFrames,
            _ignoreEvasionChance,  
            _ignoreCriticalChance,

            _resetCritChanceOnEnable,
            _flattenEntityEffect, 
            _disableOnHurt,

            _noHitstunChance,
            _ignoreBlock,

            _canParryStagger,
            _clientsideHitbox,
            _clientSideBuffer,

            _forceConditionApply,
            _threatAmount,
            true);

        _tDMG._conditionSlot = _scriptableConditionSlot;
        _tDMG._damageWeight = _dmgWeight;
        _tDMG._entityDamageType = _isParentPlayer != null ? EntityDamageType.PLAYER : _isParentCreep != null ? EntityDamageType.CREEP : EntityDamageType.NULL;
        _tDMG._colliderType = _colliderType;
        _tDMG._isProjectileCollider = _projectileObject != null;

        // The hit is counted before Take_Damage is called; OnTriggerEnter compares this count with
        // _hitsToDisable right after Init_DamageCollide returns.
        _currentHitsApplied++;
        _damageable.Take_Damage(_tDMG);
    }
    #endregion
}
