/// <summary>
/// Names the three stick-like gamepad inputs. COUNT is 3 and INVALID is 4.
/// </summary>
public enum GamepadStick
{
    LeftStick,
    RightStick,
    DPad,
    COUNT,
    INVALID
}
