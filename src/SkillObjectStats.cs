/*
 * Serializable per-skill numbers: a list of float parameters read by index and a list of stat
 * values.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkillObjectStats
{
    public List<float> _skillParams = new List<float>();
    public List<StatValue> _statValues = new List<StatValue>();

    public float Return_IndexOfSkillParam(int _index)
    {
        // An index past the end gives 0, e.g. index 3 of three entries; a negative index still
        // throws.
        return _index < _skillParams.Count ? _skillParams[_index] : 0f;
    }

    public List<StatValue> Return_StatValues(bool _removePercent)
    {
        return _statValues;
    }
}
