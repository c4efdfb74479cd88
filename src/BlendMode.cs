/// <summary>
/// Byte-backed choice among three color blend operations, with Multiply as the zero default.
/// </summary>
public enum BlendMode : byte
{
	Multiply,
	Overlay,
	Screen
}
