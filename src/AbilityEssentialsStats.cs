/// <summary>
/// Serializable holder of three casting stats, edited as inspector data.
/// </summary>
[System.Serializable]
public class AbilityEssentialsStats
{
    public float baseCastingStat = 1f;
    public int intelligence;
    public int intRegenManaStat = 1;
}
