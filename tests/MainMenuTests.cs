/*
 * Drives the main menu through the running program and checks both the screen and the files
 * written into _dataDir. Several cases call Start_Game twice. The second start has to rebuild its
 * settings, key bindings or character list from what the first one saved. Creation, Select and
 * Appearance reach into the menu's managers. Save_Files and Listed_Names give the saved character
 * files and the names on the select screen, which the character cases compare with each other.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu's jobs, played through the program's start: settings, key rebinding, quit, and making,
// listing, picking and deleting characters.
public class MainMenuTests : GameDriver
{
    static CharacterCreationManager Creation => MainMenuManager._current._characterCreationManager;
    static CharacterSelectManager Select => MainMenuManager._current._characterSelectManager;
    /// <summary>
    /// Returns a ref into the customization struct held by GameManager, so every assert reads its
    /// current fields rather than a copy taken once.
    /// </summary>
    static ref PlayerAppearanceStruct Appearance => ref GameManager._current.Claim_CustomizationElement(3);

    /// <summary>
    /// Character saves match Profile_File*.json.bin in the data folder. Their count is how creation
    /// and deletion are checked on disk.
    /// </summary>
    string[] Save_Files() => Directory.GetFiles(_dataDir, "Profile_File*.json.bin");

    static string[] Listed_Names() => Select._characterSelectEntries.Select(_entry => _entry._dataNameText.text).ToArray();

    [Fact]
    public void Settings_SavedOnClose_LoadedAtNextStart()
    {
        // Both toggles are clicked while the settings menu is open. Closing the menu writes
        // SettingsData.json, so the file holds "_isVsync": true before any restart.
        Start_Game("call MainMenuManager.Open_SettingsMenu", "click _vSyncToggle", "click _muteMusicToggle", "call SettingsManager.Close_SettingsMenu");
        Assert.Contains("\"_isVsync\": true", File.ReadAllText(Path.Combine(_dataDir, "SettingsData.json")));

        // The second start reads that file back: both toggles are on again, and vsync reaches
        // QualitySettings as a count of 1.
        Start_Game();
        Assert.True(SettingsManager._current._vSyncToggle.isOn);
        Assert.True(SettingsManager._current._muteMusicToggle.isOn);
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    [Fact]
    public void Settings_UnreadableFile_LeavesDefaults()
    {
        // The settings file is cut off in the middle of a value, so it cannot be parsed. Vsync
        // then stays off and the first key button keeps its default "E".
        Directory.CreateDirectory(_dataDir);
        File.WriteAllText(Path.Combine(_dataDir, "SettingsData.json"), "{ \"_isVsync\": tr");
        Start_Game();

        Assert.False(SettingsManager._current._vSyncToggle.isOn);
        Assert.Equal("E", SettingsManager._current.keyBindButtons[0]._buttonLabel.text);
    }

    [Fact]
    public void KeyRebind_PressedKeyIsBoundSavedAndReadBack()
    {
        // A key pressed while no button waits binds nothing.
        Start_Game("key H", "click Keyboard_Interact", "key G");
        // Only the G pressed after clicking the Interact button is bound, and it is written to
        // InputData.json as a key name.
        Assert.Equal(KeyCode.G, InputControlManager.current._interact);
        Assert.Contains("\"_interactInput\": \"G\"", File.ReadAllText(Path.Combine(_dataDir, "InputData.json")));

        // After a restart the binding comes back from the file and its button shows it. An
        // unrelated binding, consumable slot 0, keeps F1.
        Start_Game();
        Assert.Equal(KeyCode.G, InputControlManager.current._interact);
        Assert.Equal("G", SettingsManager._current.keyBindButtons[0]._buttonLabel.text);
        Assert.Equal(KeyCode.F1, InputControlManager.current._consumableSlot_0);
    }

    [Fact]
    public void Quit_EndsTheProgram()
    {
        // Run_Game takes its steps as one newline-separated string and returns what the run
        // printed. The texts step after the quit must print no _versionDisplayText, and EngineLoop
        // must record that a quit was requested.
        string _output = StartTests.Run_Game("call MainMenuManager.Quit_Game\ntexts\n");
        Assert.True(EngineLoop.QuitRequested);
        Assert.DoesNotContain("_versionDisplayText", _output);
    }

    [Fact]
    public void CreateCharacter_WritesSaveFileAndLists()
    {
        // Condition 1 opens character creation. Race 0, hair style 2 and one point into attribute
        // 2 are chosen before the hue slider is set by hand.
        Start_Game("call MainMenuManager.Set_MenuCondition 1", "call CharacterSelectManager.Reset_CameraRotation",
            "call CharacterCreationManager.SelectRace 0", "call CharacterCreationManager.ApplyRaceTemplate",
            "call CharacterCreationManager.Apply_HairValue 2", "call CharacterCreationManager.Add_PointToAttribute 2");
        Creation._hueSlider.value = 0.25f;
        // One frame is enough for the race model to take the slider's 0.25 as its skin hue and to
        // wear the hair mesh at index 2 of the race's list.
        Play("frames 1");
        Assert.Equal(0.25f, Creation._currentRaceModel._setSkinColorProfile._hue);
        Assert.Equal(Creation._currentRaceModel._scriptablePlayerRace._hairStyleMeshes[2], Creation._currentRaceModel._hairStyleMeshFilter.mesh);

        Play("type _characterNameInputField Mira", "call CharacterCreationManager.Create_Character");
        // Exactly one save file must exist, read back with JsonUtility. Attributes start at 5 each
        // and the pool at 20, so the one point on attribute 2 gives 5, 5, 6, 5 and leaves 19.
        CharacterFile _file = JsonUtility.FromJson<CharacterFile>(File.ReadAllText(Assert.Single(Save_Files())));
        Assert.Equal("Mira", _file._nickName);
        Assert.Equal("Human", _file._appearanceProfile._setRaceTag);
        Assert.Equal(2, _file._appearanceProfile._hairStyleID);
        Assert.Equal(0.25f, _file._appearanceProfile._bodyColorHue);
        Assert.Equal(new[] { 5, 5, 6, 5 }, _file._statsProfile._attributes.Select(_a => _a._attributeValue));
        Assert.Equal(19, _file._statsProfile._attributePoints);
        Assert.Equal("Wooden Sword", _file._inventoryProfile[0]._itemName);
        Assert.Equal(new[] { "Mira" }, Listed_Names());
    }

    [Fact]
    public void CreateCharacter_EmptyOrTakenName_Refused()
    {
        Start_Game();
        Create_Character("Mira");
        // The second Mira is refused as a taken name and the blank one as empty, so one file and
        // one listed name remain.
        Play("type _characterNameInputField Mira", "call CharacterCreationManager.Create_Character",
            "type _characterNameInputField  ", "call CharacterCreationManager.Create_Character");

        Assert.Single(Save_Files());
        Assert.Equal(new[] { "Mira" }, Listed_Names());
    }

    [Fact]
    public void SelectCharacter_ByItsRow_ShowsItsNameAttributesAndLook_AndEntersWithIt()
    {
        Start_Game();
        Create_Character("Mira");
        Play("call CharacterCreationManager.Apply_HairValue 1", "call CharacterCreationManager.Add_PointToAttribute 3");
        Create_Character("Tomas");
        // The third character, Ash, gets hair style 2 and one point on attribute 1, which is the
        // mind value read as 6 below.
        Play("call MainMenuManager.Set_MenuCondition 1", "call CharacterSelectManager.Reset_CameraRotation", "call CharacterCreationManager.Apply_HairValue 2",
            "call CharacterCreationManager.Add_PointToAttribute 1", "type _characterNameInputField Ash", "call CharacterCreationManager.Create_Character");

        // A new start reloads the saves, and they are listed in the order they were made.
        Start_Game("call MainMenuManager.Set_MenuCondition 1");
        Assert.Equal(new[] { "Mira", "Tomas", "Ash" }, Listed_Names());
        PlayerRaceModel _model = Creation._raceDisplayModels[0];
        foreach ((int _row, string _name, string _strength, string _mind) in new[] { (1, "Tomas", "7", "5"), (2, "Ash", "5", "6") })
        {
            // List index 1 is clicked as "#2". Each click must make that file the current one,
            // highlight its row, fill the strength and mind counters, and give display model 0 the
            // file's hair and skin hue.
            Play("click _characterSelectEntry(Clone)#" + (_row + 1), "frames 1");
            CharacterFile _file = ProfileDataManager._current._characterFiles[_row];
            Assert.Equal(_name, ProfileDataManager._current._characterFile._nickName);
            Assert.True(Select._characterSelectEntries[_row]._isHighlighted);
            Assert.Equal((_strength, _mind), (Creation._strengthCounter.text, Creation._mindCounter.text));
            Assert.True(_model.gameObject.activeInHierarchy);
            Assert.Equal("Human", _model._scriptablePlayerRace._raceName);
            Assert.Equal(_file._appearanceProfile._hairStyleID, _model._setHairIndex);
            Assert.Equal(_file._appearanceProfile._bodyColorHue, _model._setSkinColorProfile._hue);
        }
        // Ash was clicked last, so the model keeps Ash's hair style 2.
        Assert.Equal(2, _model._setHairIndex);

        // With host mode 0, picking row 3 and sending its file enters the game. After 120 frames
        // the local player carries Ash's name.
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 0", "click _characterSelectEntry(Clone)#3",
            "call CharacterSelectManager.Send_CharacterFile", "frames 120");
        Assert.Equal("Ash", Player._mainPlayer._nickname);
    }

    [Fact]
    public void DeleteCharacter_ByTypedName_GoneNowAndAtNextStart()
    {
        Start_Game();
        Create_Character("Mira");
        Create_Character("Tomas");
        Play("call MainMenuManager.Set_MenuCondition 1");
        // The first listed row, Mira, is selected by a direct click on its object.
        UnityEngine.UI.HeadlessUI.Click(Select._characterSelectEntries[0].gameObject);

        // A name that is not the selected character's deletes nothing.
        Play("type _characterDeleteConfirmInput Tomas", "call CharacterSelectManager.Init_DeleteCharacter");
        Assert.Equal(2, Save_Files().Length);

        // Typing the selected character's own name deletes it: only Tomas stays listed, and the
        // file named here no longer exists.
        Play("type _characterDeleteConfirmInput Mira", "call CharacterSelectManager.Init_DeleteCharacter");
        Assert.Equal(new[] { "Tomas" }, Listed_Names());
        Assert.False(File.Exists(Path.Combine(_dataDir, "Profile_File1.json.bin")));

        // The deletion still holds after a restart.
        Start_Game("call MainMenuManager.Set_MenuCondition 1");
        Assert.Equal(new[] { "Tomas" }, Listed_Names());
    }

    [Fact]
    public void CreationControls_KeepThePoolAndValuesInBounds()
    {
        Start_Game("call MainMenuManager.Set_MenuCondition 1", "call CharacterSelectManager.Reset_CameraRotation");
        ScriptablePlayerRace _race = Creation._scriptablePlayerRaces[0];
        // Values come in the order pool, strength, mind, dexterity, vitality. The add and subtract
        // calls index the attributes from 0 in the same order after the pool, so attribute 1 is
        // mind.
        void Assert_Attributes(params int[] _expected) =>
            Assert.Equal(_expected, new[] { Appearance._unspentPoints, Appearance._strengthAttribute, Appearance._mindAttribute, Appearance._dexterityAttribute, Appearance._vitalityAttribute });

        Play("call CharacterCreationManager.RandomizeCharacterName");
        // A randomised name must be one of the first race's default names.
        Assert.Contains(Creation._characterNameInputField.text, _race._raceDefaultNames);

        // The pool: a point added or taken back moves between the pool and the attribute, never below the base.
        Play("call CharacterCreationManager.Subtract_PointToAttribute 1");
        // Taking a point from an attribute at its base of 5 changes nothing, and the pool stays at
        // 20.
        Assert_Attributes(20, 5, 5, 5, 5);
        // Two adds and one subtract on mind move a net single point: pool 19, mind 6.
        Play("call CharacterCreationManager.Add_PointToAttribute 1", "call CharacterCreationManager.Add_PointToAttribute 1", "call CharacterCreationManager.Subtract_PointToAttribute 1");
        Assert_Attributes(19, 5, 6, 5, 5);
        // Applying the race template afterwards keeps the spent points and sets the race tag.
        Play("call CharacterCreationManager.ApplyRaceTemplate");
        Assert_Attributes(19, 5, 6, 5, 5);
        Assert.Equal("Human", Appearance._setRaceTag);

        // A roll spends the whole pool from the base values, however often it is rolled.
        Play("call CharacterCreationManager.Roll_AttributePoints", "call CharacterCreationManager.Roll_AttributePoints");
        // The 20 points go 5 onto each base of 5, so every attribute reads 10. With the pool at 0
        // an add does nothing, and a reset gives all 20 back.
        Assert_Attributes(0, 10, 10, 10, 10);
        Play("call CharacterCreationManager.Add_PointToAttribute 0");
        Assert_Attributes(0, 10, 10, 10, 10);
        Play("call CharacterCreationManager.Reset_AttributePoints");
        Assert_Attributes(20, 5, 5, 5, 5);

        // A dye picked is the one kept, each time.
        Play("call CharacterCreationManager.Apply_ArmorDyeValue 1");
        // Armor dye 1 is stored on the creation manager and on each of the four armor pieces.
        // Picking 0 afterwards replaces it.
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { Creation._setArmorDyeIndex, Appearance._helmDyeIndex, Appearance._chestDyeIndex, Appearance._legsDyeIndex, Appearance._capeDyeIndex });
        Play("call CharacterCreationManager.Apply_ArmorDyeValue 0");
        Assert.Equal(new[] { 0, 0 }, new[] { Creation._setArmorDyeIndex, Appearance._chestDyeIndex });

        // Randomised looks pick pieces the race has; the default body puts each value on its own control.
        for (int i = 0; i < 20; i++)
        {
            // Twenty rounds of randomising must keep the hair, ear and misc ids inside the race's
            // and model's arrays and the height weight within -1 to 1.
            Play("call CharacterCreationManager.RandomizeAll", "call CharacterCreationManager.Randomize_Face");
            Assert.InRange(Appearance._hairStyleID, 0, _race._hairStyleMeshes.Length - 1);
            Assert.InRange(Appearance._earID, 0, Creation._currentRaceModel._earDisplays.Length - 1);
            Assert.InRange(Appearance._miscID, 0, Creation._currentRaceModel._miscDisplays.Length - 1);
            Assert.InRange(Appearance._heightWeight, -1f, 1f);
        }
        // The female preset sets the chest value to 12 in the appearance and on its slider, and
        // the belly and bottom values to 0.
        Play("call CharacterCreationManager.SelectBodyPreset_Female");
        Assert.Equal(12f, Appearance._boobWeight);
        Assert.Equal(12f, Creation._bodySlider_chestSize.value);
        Assert.Equal(0f, Appearance._bellyWeight);
        Assert.Equal(0f, Appearance._bottomWeight);
    }
}
