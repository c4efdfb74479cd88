/*
 * Serializable pair: a particle effect object and whether it fills the alternate slot.
 */
using UnityEngine;

[System.Serializable]
public class ElementVFXSlot
{
    public bool _isAltSlot;
    public GameObject _elementParticleVFX;
}
