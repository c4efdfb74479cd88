/*
 * Value type that describes one hit: the source network identity, element, optional condition,
 * damage amount, applied force, threat, categories and hit geometry. Its flags control
 * invincibility frames, hit stun, force-only hits, projectiles, reflection, blocking and parry
 * stagger.
 */
using Mirror;
using UnityEngine;

public struct DamageStruct
{
	public NetworkIdentity _netObj;

	public ScriptableCombatElement _damageElement;

	/// <summary>
	/// ConditionSlot is a class, so every copy of this struct shares the same slot instance.
	/// </summary>
	public ConditionSlot _conditionSlot;

	public bool _forceConditionApply;

	public int _levelDifference;

	public int _damageValue;

	public float _appliedForce;

	public float _threatAmount;

	public DamageType _damageType;

	public DamageWeight _damageWeight;

	public EntityDamageType _entityDamageType;

	public CombatColliderType _colliderType;

	public Vector3 _damageDirection;

	public Vector3 _colliderHitPoint;

	public bool _isCriticalHit;

	public bool _ignoreIFrames;

	public bool _noHitStun;

	public bool _forceOnly;

	public bool _isProjectileCollider;

	public bool _canReflect;

	public bool _ignorePlayerBlock;

	public bool _allowParryStagger;

	public DamageStruct(GameObject _colliderObject, GameObject _parentObject, ScriptableWeapon _weapon, int _damageValue, int _levelDifference, Vector3 _hitPoint,
		DamageType _damageType, DamageForce _force, ScriptableCombatElement _damageElement, float _appliedForce, bool _forceOnly, bool _applyDirectionalForce,
		bool _isCriticalHit, bool _damageCreeps, bool _ignoreIFrames, bool _ignoreEvasion, bool _ignoreCritical, bool _resetCritOnEnable, bool _flattenEffect,
		bool _disableOnHurt, bool _noHitStun, bool _ignorePlayerBlock, bool _allowParryStagger, bool _clientsideHitbox, float _clientSideBuffer,
		bool _forceConditionApply, float _threatAmount, bool _canReflect)
	{
		this = default;
		_netObj = _parentObject != null ? _parentObject.GetComponent<NetworkIdentity>() : null;
		_damageDirection = _colliderObject.transform.forward;
		_colliderHitPoint = _hitPoint;
		this._damageValue = _damageValue;
		this._levelDifference = _levelDifference;
		this._damageType = _damageType;
		this._damageElement = _damageElement;
		this._appliedForce = _appliedForce;
		this._forceOnly = _forceOnly;
		this._isCriticalHit = _isCriticalHit;
		this._ignoreIFrames = _ignoreIFrames;
		this._noHitStun = _noHitStun;
		this._ignorePlayerBlock = _ignorePlayerBlock;
		this._allowParryStagger = _allowParryStagger;
		this._forceConditionApply = _forceConditionApply;
		this._threatAmount = _threatAmount;
		this._canReflect = _canReflect;
	}
}
