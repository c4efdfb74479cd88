/// <summary>
/// Byte-backed assistance mode for creeps; the zero default is ASSIST_OTHER_CREEPS.
/// </summary>
public enum CreepAssistType : byte
{
	ASSIST_OTHER_CREEPS,
	ASSIST_SAME_CREEP,
	NO_ASSISTANCE
}
