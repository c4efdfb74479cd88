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
}
