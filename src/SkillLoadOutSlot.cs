/// <summary>
/// A loadout entry linking a tag and a skill asset to a struct index.
/// </summary>
[System.Serializable]
public class SkillLoadOutSlot
{
    public string _loadoutTag;
    public ScriptableSkill _scriptSkill;
    public int _skillStructIndex;

    public void EmptySlot(SkillLoadOutSlot _slot)
    {
        _slot._loadoutTag = "";
        _slot._scriptSkill = null;
        _slot._skillStructIndex = -1;
    }
}
