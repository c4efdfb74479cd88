/// <summary>
/// A reference type recording a skill's name, library index, rank, loadout index and applied flag.
/// </summary>
[System.Serializable]
public class SkillStruct
{
    public string _skillName;
    public int _skillLibraryIndex;
    public int _rank;
    public int _loadoutIndex;
    public bool _isAppliedToLoadout;
}
