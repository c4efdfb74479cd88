/*
 * An editor-created asset describing a weapon class: melee or ranged, its melee equip style,
 * damage type, whether it takes two hands, and combat parameters for that type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "weaponType_", menuName = "ScriptableObjects/Item/Equipment/Weapon Type", order = 3)]
public class ScriptableWeaponType : ScriptableObject
{
    public enum WeaponType : byte
    {
        MELEE,
        RANGED
    }

    public enum MeleeEquipType : byte
    {
        NONE,
        STRAIGHTSWORD
    }

    [Header("Weapon Type")]
    public WeaponType _weaponType;
    public MeleeEquipType _meleeEquipType;
    public DamageType weaponDamageType;
    public bool _isTwoHanded;

    [Space]
    public WeaponTypeCombatParams _wepTypeCombatParams;
}
