/// <summary>
/// Menu and game screens, stored in one byte, from MainMenu at 0 to In_Game at 5.
/// </summary>
public enum MainMenuCondition : byte
{
    MainMenu,
    CharacterSelect,
    CharacterCreation,
    ServerMenu,
    AboutMenu,
    In_Game
}
