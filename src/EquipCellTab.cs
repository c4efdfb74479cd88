/// <summary>
/// Byte-backed equipment panel tab, with GEAR as the zero default.
/// </summary>
public enum EquipCellTab : byte
{
	GEAR,
	VANITY,
	STATS
}
