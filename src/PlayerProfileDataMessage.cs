/*
 * A Mirror network message carrying a player's nickname, version and password strings, plus
 * appearance, stats and skill profiles, currency, alt-weapon and new-character flags, and vanity
 * equip data, and the inventory the character carries. Because it implements NetworkMessage,
 * Mirror can generate its serialization.
 */
using Mirror;

public struct PlayerProfileDataMessage : NetworkMessage
{
    public string _nickName;
    public string _version;
    public string _password;
    public PlayerAppearanceStruct _appearanceProfile;
    public PlayerStats_Profile _statsProfile;
    public PlayerCasting_SkillsProfile _skillsProfile;
    public int _currency;
    public bool _isAltWeaponEquipped;
    public bool _isNewCharacter;
    public EquipSyncStruct _vanityStruct;
    public ItemData[] _inventoryProfile;
}
