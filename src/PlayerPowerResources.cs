/*
 * Holds element VFX slots for a hand weapon and a back shield, each marked as main or alternate.
 * Each lookup returns the first slot on the requested side that has a particle effect set, or
 * null; the Has_ checks test that result.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerPowerResources
{
    public List<ElementVFXSlot> _handWeaponVFX = new List<ElementVFXSlot>();
    public List<ElementVFXSlot> _backShieldVFX = new List<ElementVFXSlot>();

    public bool Has_HandWeaponVFX(bool _isAltSlot)
    {
        return Find_HandWeaponVFX(_isAltSlot) != null;
    }

    public ElementVFXSlot Find_HandWeaponVFX(bool _isAltSlot)
    {
        return _handWeaponVFX.Find(x => x._isAltSlot == _isAltSlot && x._elementParticleVFX != null);
    }

    public bool Has_BackShieldVFX(bool _isAltSlot)
    {
        return Find_BackShieldVFX(_isAltSlot) != null;
    }

    public ElementVFXSlot Find_BackShieldVFX(bool _isAltSlot)
    {
        return _backShieldVFX.Find(x => x._isAltSlot == _isAltSlot && x._elementParticleVFX != null);
    }
}
