/// <summary>
/// A library entry linking a skill tag and asset to a struct index and a tier.
/// </summary>
[System.Serializable]
public class SkillLibrarySlot
{
    public string _skillTag;
    public ScriptableSkill _scriptSkill;
    public int _skillStructIndex;
    public SkillTier _skillTier;
}
