/// <summary>
/// Links a weapon type asset to charge and cast animation override names.
/// </summary>
[System.Serializable]
public class Skill_WeaponRequirement
{
    public ScriptableWeaponType _wepType;
    public string _animOverride_charge;
    public string _animOverride_cast;
}
