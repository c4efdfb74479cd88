/// <summary>
/// Serializable character progress: level, class ID and tier, experience, skill and attribute point
/// counts, and attribute entries.
/// </summary>
[System.Serializable]
public class PlayerStats_Profile
{
    public int _currentLevel;
    public string _classID;
    public int _classTier;
    public int _currentExp;
    public int _skillPoints;
    public int _attributePoints;
    public AttributeStruct[] _attributes;
}
