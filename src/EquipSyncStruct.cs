/*
 * Serializable value that describes a full equipment set as a string tag and modifier pair for
 * each slot. The main and alternate weapons also carry an optional damage type override.
 */
using System;
using UnityEngine;

[Serializable]
public struct EquipSyncStruct
{
	public string _helmTag;

	public string _helmModifier;

	[Space]
	public string _chestTag;

	public string _chestModifier;

	[Space]
	public string _leggingTag;

	public string _leggingModifier;

	[Space]
	public string _capeTag;

	public string _capeModifier;

	[Space]
	public string _ringTag;

	public string _ringModifier;

	[Space]
	public string _weaponTag;

	public string _weaponModifier;

	/// <summary>
	/// Left unset, this reads as Strength, the enum's zero value; the bool beside it records
	/// whether an override is in use.
	/// </summary>
	public DamageType _damageOverride_mainWep;

	public bool _useDamageOverride_mainWep;

	[Space]
	public string _altWeaponTag;

	public string _altWeaponModifier;

	/// <summary>
	/// This follows the same pattern as the main weapon: the type reads as Strength unless set, and
	/// its flag records whether it is in use.
	/// </summary>
	public DamageType _damageOverride_altWep;

	public bool _useDamageOverride_altWep;

	[Space]
	public string _shieldTag;

	public string _shieldModifier;

	public string[] _equippedEquipNames => new string[] { _helmTag ?? "", _chestTag ?? "", _leggingTag ?? "", _capeTag ?? "", _ringTag ?? "", _weaponTag ?? "", _altWeaponTag ?? "", _shieldTag ?? "" };
}
