/// <summary>
/// Gamepad axes in order: LeftX through RightTrigger take values 0 to 7, so COUNT equals 8 and
/// INVALID equals 9.
/// </summary>
public enum GamepadAxis
{
	LeftX,
	LeftY,
	RightX,
	RightY,
	DPadX,
	DPadY,
	LeftTrigger,
	RightTrigger,
	COUNT,
	INVALID
}
