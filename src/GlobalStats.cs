/*
 * Game-wide constants: the build version and the number of character save slots.
 */
public static class GlobalStats
{
    public const string _version = "1.0.0";
    public const int _characterSaveFileMax = 7;
}
