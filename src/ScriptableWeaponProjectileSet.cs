using UnityEngine;

/// <summary>
/// An asset pairing a weapon's projectile objects with the item used as its ammunition.
/// </summary>
[CreateAssetMenu(fileName = "weaponProjectileSet_", menuName = "ScriptableObjects/Item/Equipment/WeaponProjectileSet", order = 5)]
public class ScriptableWeaponProjectileSet : ScriptableObject
{
    [Header("Weapon Projectile Set")]
    public GameObject[] _projectileObjects;
    public ScriptableItem _ammunitionItem;
}
