/*
 * Drives the local player through skill play with script commands sent to Play, then checks the
 * casting, status, stats and UI state those commands leave behind. Most tests start from
 * Enter_WithSkill, which enters the hub, teaches a skill by reading its scroll and binds it to an
 * action-bar slot. Its three fields then point at the player, its casting and its status for the
 * asserts that follow. Where frames pass between reading the mana and checking it, tests usually
 * switch off natural regeneration first, so the cast's cost is the only change left to measure.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Skills, played through the program's start: the local player learns skills from scrolls, puts them on the action
// bar and casts them by its keys.
public class SkillTests : GameDriver
{
    /// <summary>
    /// Set by Enter_WithSkill, or directly by tests that enter the hub themselves; the Recall test
    /// sets only this and _casting.
    /// </summary>
    Player _player;
    PlayerCasting _casting;
    StatusEntity _status;

    // In the hub with the named skill (Slash is the race's own) learned from its scroll and put in the action bar's slot.
    void Enter_WithSkill(string _skill, int _slot)
    {
        _player = Enter_Hub();
        _casting = _player._pCasting;
        _status = _player._statusEntity;
        // The scroll is read before the slot is set, so the skill is already learned when
        // CmdUpdate_AssignedSkill binds it to the slot.
        Read_Scroll(_skill);
        _casting.CmdUpdate_AssignedSkill(true, _skill, _slot);
    }

    /// <summary>
    /// Appends a one-item stack named "Scroll of " plus the skill, then uses it at once. Count - 1
    /// is the index of that appended stack: a list of 3 stacks grows to 4, and the scroll sits at
    /// index 3.
    /// </summary>
    void Read_Scroll(string _skill)
    {
        _player._pInventory._inventorySlots.Add(new ItemData { _itemName = "Scroll of " + _skill, _quantity = 1, _maxQuantity = 1 });
        _player._pInventory.Cmd_UseItem(_player._pInventory._inventorySlots.Count - 1);
    }

    [Fact]
    public void Cast_SpendsManaStartsTheCooldowns_AndItsObjectStrikesTheCreepInItsPath()
    {
        Enter_WithSkill("Slash", 0);
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        // Puts the player 6 units short of the first creep found, along z, the path the cast's
        // object has to cross to strike it.
        _player.transform.position = _slime.transform.position - new Vector3(0f, 0f, 6f);
        // The baseline is read after the move has settled, so the cast's cost is the only
        // difference two frames after Alpha1.
        Play("frames 2");
        int _mana = _status._currentMana;

        Play("key Alpha1", "frames 2");
        Assert.Equal(_mana - 10, _status._currentMana);
        // Slot 0's own cooldown is 3 at rank 1. _cooldownTimer is a separate timer, and the test
        // only needs it to be running.
        Assert.Equal(3f, _casting._skillCoolDowns[0]);
        Assert.True(_casting._cooldownTimer > 0f);
        Assert.Single(Object.FindObjectsOfType<SkillObject>());

        Play("frames 30");
        // The expected hit is recomputed with the same stat formula from the player's attack and
        // the creep's defense. A creep struck exactly once sits at its maximum health minus that
        // value; a second hit would leave it lower.
        int _damage = GameManager._current._statLogics.Calc_DMG(_player._pStats._statStruct._attackPower, _slime._statStruct._defense);
        Assert.Equal(_slime._statusEntity._maxHealth - _damage, _slime._statusEntity._currentHealth);

        // its key bound to P, with no skill in the interrupt slot, the slot casts by P
        InputControlManager.current.actionBar_0 = KeyCode.P;
        // Regen is off from here on, so the mana read after the 150-frame wait, which outlasts the
        // three-second cooldown, is still the value the P cast is measured against.
        _status._applyNaturalRegen = false;
        Play("frames 150");
        _mana = _status._currentMana;
        Play("key P", "frames 2");
        Assert.Equal(_mana - 10, _status._currentMana);
    }

    [Fact]
    public void Refusals_DuringTheCooldown_WithTooLittleMana_OrWhileCasting_SpendNothing()
    {
        Enter_WithSkill("Slash", 0);
        Read_Scroll("Ward");
        _casting.CmdUpdate_AssignedSkill(true, "Ward", 1);
        // With regen off, each equality below means the press cost nothing.
        _status._applyNaturalRegen = false;

        Play("key Alpha1", "frames 2");
        int _mana = _status._currentMana;
        // This second Alpha1 falls inside Slash's cooldown.
        Play("key Alpha1", "frames 2");
        Assert.Equal(_mana, _status._currentMana);

        // The 160 frames clear Slash's cooldown before Ward starts its timed cast, so the next
        // Alpha1 is refused because of the cast alone.
        Play("frames 160", "key Alpha2", "frames 2");
        Assert.True(_casting._isCasting);
        _mana = _status._currentMana;
        Play("key Alpha1", "frames 2");
        Assert.Equal(_mana, _status._currentMana);

        // The 100 frames let Ward's cast end. 9 mana is one short of Slash's 10, and a cooldown
        // still at 0 shows the refused press never started it.
        Play("frames 100");
        _status._currentMana = 9;
        Play("key Alpha1", "frames 2");
        Assert.Equal(9, _status._currentMana);
        Assert.Equal(0f, _casting._skillCoolDowns[0]);
    }

    [Fact]
    public void CastTime_TheCastEndsAfterIt_PressingItsKeyAgainInterruptsIt()
    {
        Enter_WithSkill("Ward", 1);

        // Ward starts a timed cast, with one skill object alive for its length; 80 frames later
        // both the cast and the object are gone.
        Play("key Alpha2", "frames 2");
        Assert.True(_casting._isCasting);
        Assert.Single(Object.FindObjectsOfType<SkillObject>());
        Play("frames 80");
        Assert.False(_casting._isCasting);
        Assert.Empty(Object.FindObjectsOfType<SkillObject>());

        // After 200 frames the cooldown is over. Pressing Alpha2 again 10 frames into the new cast
        // ends it early and removes its object.
        Play("frames 200", "key Alpha2", "frames 10");
        Assert.True(_casting._isCasting);
        Play("key Alpha2", "frames 2");
        Assert.False(_casting._isCasting);
        Assert.Empty(Object.FindObjectsOfType<SkillObject>());
    }

    [Fact]
    public void Recall_TakesThePlayerToTown_ThenWaitsOutItsCooldown()
    {
        _player = Enter_Hub();
        _casting = _player._pCasting;
        // The player starts in the field, so Recall has somewhere to return from.
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 30");
        Assert.Equal(GameStart._fieldScene, _player.gameObject.scene.name);

        // 60 frames after R the recall is still casting; 60 more take the player to the hub.
        Play("key R", "frames 60");
        Assert.True(_casting._isCasting);
        Play("frames 60");
        Assert.Equal(GameStart._hubScene, _player.gameObject.scene.name);

        // Sent straight back out, a second R press 30 frames later leaves the player in the field
        // for 150 frames, because the recall's cooldown is still running.
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 30", "key R", "frames 150");
        Assert.Equal(GameStart._fieldScene, _player.gameObject.scene.name);
    }

    [Fact]
    public void Learn_AScrollTeachesItsSkillAtTheFirstRank_AgainItIsRefused()
    {
        Enter_WithSkill("Ward", 0);
        // Reading the scroll learns the skill at rank 1, and the slot 0 assignment binds that same
        // skill.
        Assert.Equal(1, _casting._playerSkillStructs.Find(_skill => _skill._skillName == "Ward")._rank);
        Assert.Equal("Ward", _casting._skillLoadoutSlots[0]._scriptSkill._skillName);

        // A scroll for a skill already known is refused, so it stays in the inventory as one stack
        // more than before, and no second entry for the skill is added.
        int _items = _player._pInventory._inventorySlots.Count;
        Read_Scroll("Ward");
        Assert.Equal(_items + 1, _player._pInventory._inventorySlots.Count);
        Assert.Single(_casting._playerSkillStructs.FindAll(_skill => _skill._skillName == "Ward"));
    }

    [Fact]
    public void RankUp_ASkillPointRaisesTheRank_TheNextCastTakesThatRanksValues_NoneBeyondTheLast()
    {
        Enter_WithSkill("Slash", 0);
        // Points are read after the experience gain, so the spend below is measured from whatever
        // that gain granted.
        _player._pStats.GainExp(100, GameManager._current._statLogics._maxMainLevel);
        int _points = _player._pStats._currentSkillPoints;

        // Upgrade_SkillRank takes an action-bar slot, here slot 0 holding Slash, and spends one
        // point.
        _casting.Upgrade_SkillRank(0);
        Assert.Equal(2, _casting._playerSkillStructs.Find(_skill => _skill._skillName == "Slash")._rank);
        Assert.Equal(_points - 1, _player._pStats._currentSkillPoints);

        Play("frames 2");
        int _mana = _status._currentMana;
        // Rank 2's values apply from the next cast on: the cost is 14 instead of 10, and the
        // cooldown is 2 instead of 3.
        Play("key Alpha1", "frames 2");
        Assert.Equal(_mana - 14, _status._currentMana);
        Assert.Equal(2f, _casting._skillCoolDowns[0]);

        // Even with a point available, rank 2 is Slash's last, so the rank stays at 2. The call on
        // the empty slot 3 must also leave that point unspent.
        _player._pStats._currentSkillPoints = 1;
        _casting.Upgrade_SkillRank(0);
        Assert.Equal(2, _casting._playerSkillStructs.Find(_skill => _skill._skillName == "Slash")._rank);
        // an empty slot has no rank to raise
        Assert.DoesNotContain("Exception", Output_Of(() => Play("call PlayerCasting.Upgrade_SkillRank 3")));
        Assert.Equal(1, _player._pStats._currentSkillPoints);
    }

    [Fact]
    public void Saved_LearnedSkillsRanksAndLoadout_ASkillPutOverAnotherTakesItsSlot_TheMenuListsTheLearnedSkillsAfterAClassAndReentering()
    {
        Enter_WithSkill("Ward", 4);
        // Slash is put into slot 4 over Ward, which leaves Ward learned but off the loadout.
        Play("call PlayerCasting.CmdUpdate_AssignedSkill true Slash 4");
        _player._pStats.GainExp(100, GameManager._current._statLogics._maxMainLevel);
        // Slot 4 now holds Slash, so the rank raised is Slash's.
        _casting.Upgrade_SkillRank(4);
        // Using the tome changes the player's class to Guardian, which the re-entered character
        // must keep.
        _player._pInventory._inventorySlots.Add(new ItemData { _itemName = "Guardian Tome", _quantity = 1, _maxQuantity = 1 });
        Play("call PlayerInventory.Cmd_UseItem " + (_player._pInventory._inventorySlots.Count - 1), "frames 2");
        Assert.Equal("Guardian", _player._pStats._class._className);
        // Whatever survives this disconnect and the re-entry below is what the save kept: class,
        // ranks, slots and the applied flags.
        Play("call InGameUI.Disconnect_Game", "frames 60");

        Play("call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        PlayerCasting _again = Player._mainPlayer._pCasting;
        // a Guardian again: the Guardian Helm goes on
        _again._pInventory.Server_AddItem(new ItemData { _itemName = "Guardian Helm", _quantity = 1 });
        _again._pInventory._pEquipment.CmdUse_EquipItem(_again._pInventory.Find_ItemSlot(_again._pInventory.Find_ItemByName("Guardian Helm")), 2);
        Play("frames 2");
        Assert.Equal("Guardian Helm", _again._pInventory._pEquipment._equipLoadout[2]?._itemName);
        // Rank, slot and the applied flag are each read back from the reloaded character.
        Assert.Equal(2, _again._playerSkillStructs.Find(_skill => _skill._skillName == "Slash")._rank);
        Assert.Equal("Slash", _again._skillLoadoutSlots[4]._scriptSkill._skillName);
        Assert.False(_again._playerSkillStructs.Find(_skill => _skill._skillName == "Ward")._isAppliedToLoadout);

        // the race's Slash, the class's Slash and the learned Ward, each with its rank
        Play("key K", "frames 2");
        Assert.Equal(new[] { "Slash (Rank 2)", "Slash (Rank 2)", "Ward (Rank 1)" },
            System.Array.ConvertAll(_again.GetComponentInChildren<SkillsMenuCell>().GetComponentsInChildren<SkillListDataEntry>(), _row => _row._dataNameText.text));
    }

    [Fact]
    public void Passive_SwordMasteryRaisesTheAttackWhileASwordIsInHand()
    {
        _player = Enter_Hub();
        PlayerStats _stats = _player._pStats;
        int _attack = _stats._statStruct._attackPower;
        // The mastery is passive: learning it and waiting 30 frames raises attack by 5 while the
        // player keeps the weapon tag it entered with.
        Read_Scroll("Sword Mastery");
        Play("frames 30");
        Assert.Equal(_attack + 5, _stats._statStruct._attackPower);

        // Clearing the weapon tag and syncing it leaves attack 5 below its start, which is 10
        // below the mastered value. Setting the tag back to Wooden Sword restores the +5.
        EquipSyncStruct _equips = _player._pEquipment._equipSyncStruct;
        _equips._weaponTag = "";
        _player._pEquipment.Cmd_SyncEquipStruct(_equips);
        Play("frames 30");
        Assert.Equal(_attack - 5, _stats._statStruct._attackPower);

        _equips._weaponTag = "Wooden Sword";
        _player._pEquipment.Cmd_SyncEquipStruct(_equips);
        Play("frames 30");
        Assert.Equal(_attack + 5, _stats._statStruct._attackPower);
    }

    [Fact]
    public void SkillsMenuAndBar_TheMenuListsTheSkills_TheBarShowsTheSlots_UnassignedTheKeyCastsNothing()
    {
        Enter_WithSkill("Ward", 1);
        SkillsMenuCell _menu = _player.GetComponentInChildren<SkillsMenuCell>();
        // K opens the skills menu. Its rows list each learned skill with its rank, and one text
        // shows the current skill points.
        Play("key K", "frames 2");
        Assert.True(_menu.GetComponent<MenuElement>().isEnabled);
        Assert.Equal(new[] { "Slash (Rank 1)", "Ward (Rank 1)" }, System.Array.ConvertAll(_menu.GetComponentsInChildren<SkillListDataEntry>(), _row => _row._dataNameText.text));
        Assert.Contains(_menu.GetComponentsInChildren<Text>(), _text => _text.text == "Available Skill Points: " + _player._pStats._currentSkillPoints);
        // the sub-class tab's button shows the tier-two skills under its own header
        Play("call SkillsMenuCell.Select_SkillTab 12");
        Assert.Equal(SkillTier.TIER2, _menu._currentSkillTab);
        Assert.Contains(_menu.GetComponentsInChildren<Text>(), _text => _text.text == "Sub-Class Skills");

        // Slot 1 shows its hotkey by the key's name and Ward's cost of 8 mana. Ten frames into the
        // cast, the cast bar names Ward and the slot's cooldown fill is still above 0.9.
        ActionBarManager _bar = ActionBarManager._current;
        Assert.Equal("Alpha2", _bar._actionSlots[1]._actionSlotHotkey.text);
        Assert.Equal("8", _bar._actionSlots[1]._manaCounter.text);
        Play("key Alpha2", "frames 10");
        Assert.Equal("Ward", _bar._castBarTag.text);
        Assert.True(_bar._actionSlots[1]._skillCoolDown.fillAmount > 0.9f);
        // The tooltip for slot 1 shows the name, the rank, the description ending with its rank
        // line, and the mana cost.
        Play("call ActionBarManager.Init_SkillToolTip 1");
        SkillToolTip _toolTip = ToolTipManager._current._skillToolTip;
        Assert.Equal(new[] { "Ward", "Rank 1", "Channels a ring of force around the caster that strikes foes within it.\nRank 1.", "8 Mana" },
            new[] { _toolTip._toolTipName.text, _toolTip._toolTipSubName.text, _toolTip._toolTipDescription.text, _toolTip._manaCost.text });

        // After 300 frames the cast and its cooldown are over, so the refusal below comes only
        // from the cleared slot. Clearing the slot also marks Ward as no longer applied to the
        // loadout.
        Play("frames 300");
        _status._applyNaturalRegen = false;
        _bar.Init_ClearSlot(1);
        int _mana = _status._currentMana;
        Play("key Alpha2", "frames 2");
        Assert.False(_casting._isCasting);
        Assert.Equal(_mana, _status._currentMana);
        Assert.False(_casting._playerSkillStructs.Find(_skill => _skill._skillName == "Ward")._isAppliedToLoadout);
    }
}
