/// <summary>
/// Pairs an array of SkillStruct entries with an array of bonus skill strings.
/// </summary>
[System.Serializable]
public class PlayerCasting_SkillsProfile
{
    public SkillStruct[] _setSkillsProfile;
    public string[] _bonusSkillProfile;
}
