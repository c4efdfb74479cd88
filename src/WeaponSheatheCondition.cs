/*
 * Byte-backed enum for whether a weapon is sheathed or unsheathed.
 */
using UnityEngine;

public enum WeaponSheatheCondition : byte
{
    SHEATHED,
    UNSHEATHED,
}
