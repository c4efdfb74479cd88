using UnityEngine;

// States for global world time shifting.
public enum WorldTime : byte
{
    DAY,
    NIGHT,
    NULL,
}
