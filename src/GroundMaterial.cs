/// <summary>
/// Lists ground surface kinds, numbered from Basic at 0 to Wood at 4.
/// </summary>
public enum GroundMaterial
{
    Basic,
    Stone,
    Grass,
    Water,
    Wood
}
