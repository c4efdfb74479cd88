/// <summary>
/// Kinds of item list, stored in one byte: INVENTORY 0, DISPLAY 1, STORAGE 2.
/// </summary>
public enum ItemListEntryType : byte
{
    INVENTORY,
    DISPLAY,
    STORAGE
}
