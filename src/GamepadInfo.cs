/*
 * Details of the connected gamepad.
 */
[System.Serializable]
public class GamepadInfo
{
}
