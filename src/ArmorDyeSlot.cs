/// <summary>
/// A serializable slot holding one armour dye; emptying it clears the dye reference.
/// </summary>
[System.Serializable]
public class ArmorDyeSlot
{
    public ScriptableArmorDye _scriptDye;

    public void EmptyOutSlot_Handler()
    {
        _scriptDye = null;
    }
}
