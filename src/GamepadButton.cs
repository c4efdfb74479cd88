/// <summary>
/// Gamepad buttons, including each stick direction as its own button. Button_South through
/// RightStick_Right take values 0 to 25, so COUNT equals 26, the number of real entries, and
/// INVALID equals 27.
/// </summary>
public enum GamepadButton
{
	Button_South,
	Button_East,
	Button_West,
	Button_North,
	DPad_Up,
	DPad_Down,
	DPad_Left,
	DPad_Right,
	LeftShoulder,
	LeftTrigger,
	LeftStick,
	RightShoulder,
	RightTrigger,
	RightStick,
	Back,
	Start,
	Center,
	Special,
	LeftStick_Up,
	LeftStick_Down,
	LeftStick_Left,
	LeftStick_Right,
	RightStick_Up,
	RightStick_Down,
	RightStick_Left,
	RightStick_Right,
	COUNT,
	INVALID
}
