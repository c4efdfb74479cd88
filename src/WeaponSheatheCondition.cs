using UnityEngine;

public enum WeaponSheatheCondition : byte
{
    PUT_AWAY,
    TAKEN_OUT,
}
