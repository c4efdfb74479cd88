/*
 * How an ability's indicator is driven: by the mouse, or by a held key.
 */
[System.Serializable]
public class AbilityInputContext
{
    public enum CastType
    {
        MOUSE,
        HELD_KEY
    }

    public CastType _castType;
}
