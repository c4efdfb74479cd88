/// <summary>
/// Lists desktop platforms. COUNT is 3, the number of platforms listed before it, and INVALID is 4.
/// </summary>
public enum GamepadPlatform
{
    Windows,
    MacOS,
    Linux,
    COUNT,
    INVALID
}
