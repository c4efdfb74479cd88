/// <summary>
/// Byte-backed eye state covering gaze directions and expressions, with Center as the default.
/// </summary>
public enum EyeCondition : byte
{
	Center,
	Up,
	Down,
	Left,
	Right,
	Hurt,
	Happy,
	Pissed,
	Closed
}
