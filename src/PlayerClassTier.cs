/// <summary>
/// Names one class tier and lists the skill assets it holds.
/// </summary>
[System.Serializable]
public class PlayerClassTier
{
    public string _classTierName;
    public ScriptableSkill[] _classTierSkills;
}
