/// <summary>
/// Byte-backed UI a dialog line may open; NULL, the zero value, is the default.
/// </summary>
public enum DialogUIPrompt : byte
{
	NULL,
	QUEST,
	SHOP,
	STORAGE,
	VANITY_MIRROR,
	DUNGEON_PORTAL,
	ENCHANT
}
