using UnityEngine;

// Determines which hand is used to display weapon.
public enum WeaponRenderDisplaymode : byte
{ 
    RIGHT,
    LEFT,
    DUAL,
}
