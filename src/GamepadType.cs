/// <summary>
/// Names gamepad models. COUNT is 12, so Keyboard, at 13, sits past it.
/// </summary>
public enum GamepadType
{
    Xbox360,
    XboxOne,
    XboxSeries,
    PS2,
    PS3,
    PS4,
    PS5,
    SteamController,
    PcGamepad,
    SwitchPro,
    SwitchJoyconL,
    SwitchJoyconR,
    COUNT,
    Keyboard
}
