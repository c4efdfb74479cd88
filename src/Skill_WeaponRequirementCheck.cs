/// <summary>
/// A skill's weapon requirements are met when there are none, or when any one names the player's
/// current weapon type.
/// </summary>
public static class Skill_WeaponRequirementCheck
{
    public static bool Return_MeetsRequirement(this Skill_WeaponRequirement[] _requirements, PlayerEquipment _pEquip, PlayerCombat _pCombat)
    {
        if (_requirements.Length == 0) return true;
        foreach (Skill_WeaponRequirement _requirement in _requirements)
            if (_requirement._wepType == _pCombat._currentScriptableWeaponType) return true;
        return false;
    }
}
