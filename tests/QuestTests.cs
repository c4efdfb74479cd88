/*
 * Drives the hub's quests with the local player and checks the quest lists, rewards, quest log,
 * tracker, tutorial hint, a quest-bound object, the trader's stock and a host with a peer. The
 * player and its PlayerQuesting are kept in two fields that the helpers read. Enter, or setting
 * both fields as the last case does, must come before Visit or Holds. Several cases write Slime
 * Cull into _finishedQuests directly, which lets The Old Well be taken without first playing Slime
 * Cull.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Quests, played through the program's start: the hub's quest givers hand out quests, the slime, its gel and the old
// well count for them, and a finished quest pays its rewards.
public class QuestTests : GameDriver
{
    /// <summary>
    /// Set by Enter or by the last case, and null until then.
    /// </summary>
    Player _player;
    PlayerQuesting _quests;

    void Enter()
    {
        _player = Enter_Hub();
        _quests = _player._pQuest;
    }

    /// <summary>
    /// Passes the named trigger to the base class's Visit together with the stored player.
    /// </summary>
    void Visit(string _trigger) => Visit(_player, _trigger);

    /// <summary>
    /// A quest counts as held while an entry with its tag is in the progress list. Finished quests
    /// leave that list.
    /// </summary>
    bool Holds(string _quest) => _quests._questProgressData.Exists(x => x._questTag == _quest);

    [Fact]
    public void Accept_AGiverOrAQuestItemHandsOutItsQuest_NotToAPlayerWithoutItsEarlierQuest_NorTwice()
    {
        Enter();
        // The well's giver hands out nothing while Slime Cull is unfinished. Two visits to the
        // slime giver leave a single Slime Cull entry.
        Visit("_wellQuestGiver");
        Assert.False(Holds("The Old Well"));

        Visit("_slimeCullGiver");
        Visit("_slimeCullGiver");
        Assert.Single(_quests._questProgressData, x => x._questTag == "Slime Cull");

        // a quest item hands out its quest when used
        _player._pInventory.Server_AddItem(new ItemData { _itemName = "Tattered Notice", _quantity = 1 });
        // The notice is added through Server_AddItem and used from its slot, which must hand out
        // Gel Gathering.
        _player._pInventory.Cmd_UseItem(_player._pInventory.Find_ItemSlot(_player._pInventory.Find_ItemByName("Tattered Notice")));
        Assert.True(Holds("Gel Gathering"));
    }

    [Fact]
    public void KillQuest_TheKillCompletesIt_ItsRewardsArePaidOnce_AndItCountsAsFinished()
    {
        Enter();
        // the reward command pays nothing for a quest not held, nor for one held short of its goal
        Play("call PlayerQuesting.Cmd_InitServersideQuestRewards Slime Cull", "frames 2");
        Visit("_slimeCullGiver");
        Play("call PlayerQuesting.Cmd_InitServersideQuestRewards Slime Cull", "frames 2");
        Assert.Equal(0, _player._pInventory._heldCurrency);
        // Experience is totalled as 100 per level gained plus the current exp, so a level-up
        // during the kill cannot hide the gain; level 3 with 40 exp gives 240. The kill must add
        // 170: the 50 the log lists as Slime Cull's reward, plus 120 more.
        int _exp = 100 * (_player._pStats._currentLevel - 1) + _player._pStats._currentExp;
        Kill_Slime(_player);

        // The kill removes the quest from the progress list, records it as finished, and pays 25
        // currency and two potions.
        Assert.False(Holds("Slime Cull"));
        Assert.True(_quests._finishedQuests.ContainsKey("Slime Cull"));
        Assert.Equal(_exp + 120 + 50, 100 * (_player._pStats._currentLevel - 1) + _player._pStats._currentExp);
        Assert.Equal(25, _player._pInventory._heldCurrency);
        Assert.Equal(2, _player._pInventory.Find_ItemByName("Minor Health Potion")._quantity);

        // A second reward call pays nothing more, and the giver does not hand a finished quest out
        // again.
        _quests.Cmd_InitServersideQuestRewards("Slime Cull");
        Assert.Equal(25, _player._pInventory._heldCurrency);
        Visit("_slimeCullGiver");
        Assert.False(Holds("Slime Cull"));
    }

    [Fact]
    public void ItemAndTriggerQuests_PickingUpTheItemsAndReachingTheTrigger_CompleteThem_ARepeatableOneIsTakenAgain()
    {
        Enter();
        Visit("_gelGatheringGiver");
        Kill_Slime(_player);
        // The kill drops a Slime Gel object. Standing on it and pressing E must complete Gel
        // Gathering, and the giver then hands it out again.
        Net_ItemObject _gel = Object.FindObjectsOfType<Net_ItemObject>().First(x => x._syncItemData._itemName == "Slime Gel");
        _player.transform.position = _gel.transform.position;
        Play("frames 2", "key E", "frames 30");
        Assert.False(Holds("Gel Gathering"));
        Assert.True(_quests._finishedQuests.ContainsKey("Gel Gathering"));
        Visit("_gelGatheringGiver");
        Assert.True(Holds("Gel Gathering"));

        // Marking Slime Cull finished opens the well quest. A visit to the well before the quest
        // is held must not count: its trigger progress is 0 after accepting, and only the next
        // visit finishes it.
        _quests._finishedQuests["Slime Cull"] = GameManager._current.LocateQuest("Slime Cull");
        Visit("_hubWell");
        Visit("_wellQuestGiver");
        Assert.Equal(0, _quests._questProgressData.Find(x => x._questTag == "The Old Well")._triggerProgressValues[0]);
        Visit("_hubWell");
        Assert.True(_quests._finishedQuests.ContainsKey("The Old Well"));
    }

    [Fact]
    public void AbandonAndSaved_TheSelectedSlotsQuestIsShownAndAbandoned_TheLogAndFinishedQuestsComeBackAfterEnteringAgain()
    {
        Enter();
        Visit("_slimeCullGiver");
        Visit("_gelGatheringGiver");
        // Slot 1 of the log holds the second quest taken, Gel Gathering, with its 0 / 2 errand.
        // Abandoning it leaves Slime Cull, and the last J closes the log.
        Play("key J", "frames 2", "click _questMenuCellSlot1", "frames 2");
        UnityEngine.UI.Text[] _texts = _player.GetComponentInChildren<QuestMenuCell>().GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal("Quest Log: Gel Gathering", _texts.First(x => x.name == "_questHeaderText").text);
        Assert.Contains("0 / 2", _texts.First(x => x.name == "_questErrandsText").text);
        Play("click _abandonQuestButton", "frames 2", "key J");
        Assert.False(Holds("Gel Gathering"));
        Assert.True(Holds("Slime Cull"));

        // The kill finishes Slime Cull so that the well quest can be taken. The game is then left
        // and entered again with host mode 0.
        Kill_Slime(_player);
        Visit("_wellQuestGiver");
        Play("call InGameUI.Disconnect_Game", "frames 60", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        PlayerQuesting _again = Player._mainPlayer._pQuest;
        // On entering again, the only held quest is The Old Well, with its quest asset attached
        // again, and Slime Cull is still finished.
        Assert.Equal(new[] { "The Old Well" }, _again._questProgressData.Select(x => x._questTag));
        Assert.NotNull(_again._questProgressData[0]._scriptableQuest);
        Assert.True(_again._finishedQuests.ContainsKey("Slime Cull"));
    }

    [Fact]
    public void QuestLogAndTracker_ShowTheQuestsErrandsWithTheirCountsAndRewards_AndFollowTheProgress()
    {
        Enter();
        Visit("_slimeCullGiver");
        Visit("_gelGatheringGiver");
        Play("key J", "frames 2");
        QuestMenuCell _menu = _player.GetComponentInChildren<QuestMenuCell>();
        string Shown(string _text) => _menu.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(x => x.name == _text).text;
        Assert.True(_menu.GetComponent<MenuElement>().isEnabled);
        // With two quests held, the counter reads 2 / 5.
        Assert.Equal("2 / 5", Shown("_questLogCounterText"));

        // Lists each text that isn't empty as its object name and its text, for example "_count X
        // 1", so rows can be counted and filtered by name.
        string[] Showing() => _menu.GetComponentsInChildren<UnityEngine.UI.Text>().Where(x => x.text != "").Select(x => x.name + " " + x.text).ToArray();
        // Gel Gathering's view (its gel, its tonic and dye), then Slime Cull's, which has no item to gather
        Play("click _questMenuCellSlot1", "frames 2");
        Assert.Contains("_count / 2", Showing());
        Assert.Equal(2, Showing().Count(x => x == "_count X 1"));
        // Slot 0 is Slime Cull. Clicked through OnPointerClick, it shows its header, its errand at
        // 0 / 1 and its rewards. The 50 experience and 25 currency match what the kill case pays.
        QuestMenuCellSlot _slot = _menu.GetComponentsInChildren<QuestMenuCellSlot>()[0];
        Assert.Equal("Slime Cull", _slot._scriptQuest._questName);
        _slot.OnPointerClick();
        Play("frames 2");
        Assert.Equal("Quest Log: Slime Cull", Shown("_questHeaderText"));
        Assert.Contains("Slime 0 / 1", Shown("_questErrandsText"));
        Assert.Equal(new[] { "_count X 2", "_count X 1", "_rewardsPanelText_experience 50", "_rewardsPanelText_currency 25" },
            Showing().Where(x => x.StartsWith("_rewards") || x.StartsWith("_count")));

        // The tracker has one row per held quest, in the order taken, each with its progress.
        QuestTrackElement[] _rows = QuestTrackerManager._current._questTrackElements.ToArray();
        Assert.Equal(new[] { "Slime Cull", "Gel Gathering" }, _rows.Select(x => x._trackQuestNameText.text));
        Assert.Equal(new[] { "0 / 1", "0 / 2" }, _rows.Select(x => x._trackElementText.text));

        // The kill finishes Slime Cull: its tracker row goes, the counter drops to 1 / 5 and no
        // reward text is left shown.
        Kill_Slime(_player);
        Assert.Equal("Gel Gathering", Assert.Single(QuestTrackerManager._current._questTrackElements)._trackQuestNameText.text);
        Assert.Equal("1 / 5", Shown("_questLogCounterText"));
        Assert.DoesNotContain(Showing(), x => x.StartsWith("_rewards"));
    }

    [Fact]
    public void LexiconHint_WalkingPastTheQuestGiversShowsTheHintOnce_AnotherPlayerWalkingPastFirstUsesNoneOfIt()
    {
        Enter_WithPeer(out Player _peer);
        // The peer is placed at (0, 0, -3) and then moved to (6, 0, 6) before the local player
        // walks. The hint must still come up for the local player.
        _peer.transform.position = new Vector3(0f, 0f, -3f);
        Play("frames 2");
        _peer.transform.position = new Vector3(6f, 0f, 6f);
        Play("frames 2", "hold S", "frames 90", "release S", "frames 2");
        Assert.StartsWith("Walk into a quest giver", TutorialManager._current._tutorialText.text);

        // The text is cleared by hand, and walking past again must leave it empty, so the hint
        // shows only once.
        TutorialManager._current._tutorialText.text = "";
        Play("hold W", "frames 90", "release W", "hold S", "frames 90", "release S", "frames 2");
        Assert.Equal("", TutorialManager._current._tutorialText.text);
    }

    [Fact]
    public void QuestGroup_TheWellsBucketIsThereOnlyWhileAPlayerHoldsOrHasFinishedTheWellsQuest()
    {
        Enter();
        // The search includes inactive objects, since the bucket starts hidden and would not be
        // found otherwise.
        GameObject _bucket = Object.FindObjectsOfType<NetTrigger>(true).First(x => x.name == "_wellBucket").gameObject;
        Assert.False(_bucket.activeSelf);

        // With Slime Cull marked finished the well quest can be taken, which shows the bucket.
        // Abandoning it as quest 0 hides the bucket again two frames later.
        _quests._finishedQuests["Slime Cull"] = GameManager._current.LocateQuest("Slime Cull");
        Visit("_wellQuestGiver");
        Assert.True(_bucket.activeSelf);
        _quests.Abandon_Quest(0);
        Play("frames 2");
        Assert.False(_bucket.activeSelf);
    }

    [Fact]
    public void Npc_TheTraderWalksItsStallsWaitingAtEach_ItsShopIsStockedFromItsTables_AndRestocksOnItsTimer()
    {
        Enter();
        NetNPC _trader = Object.FindObjectsOfType<NetNPC>()[0];
        Vector3 _stallA = new Vector3(8f, 0f, -10f), _stallB = new Vector3(12f, 0f, -10f);
        // Up to 100 steps of 10 frames are allowed for the trader to come within 0.3 units of
        // stall A. It must still be there 60 frames later, and at stall B after 900 more.
        for (int i = 0; i < 100 && Vector3.Distance(_trader.transform.position, _stallA) > 0.3f; i++)
            Play("frames 10");
        Play("frames 60");
        Assert.True(Vector3.Distance(_trader.transform.position, _stallA) <= 0.3f);
        Play("frames 900");
        Assert.True(Vector3.Distance(_trader.transform.position, _stallB) <= 0.3f);

        // The stock holds three items, five of them health potions. After one item is removed, 660
        // frames must bring the count back to three.
        Assert.Equal(5, _trader._vendorItems["Minor Health Potion"]._stockQuantity);
        Assert.Equal(3, _trader._vendorItems.Count);
        _trader._vendorItems.Remove("Wooden Sword");
        Play("frames 660");
        Assert.Equal(3, _trader._vendorItems.Count);
    }

    [Fact]
    public void HostWithPeer_TheHostAbandonsItsOwnSelectedQuest_AQuestItemThePeerUsesHandsItsQuestToThePeer()
    {
        // The fields come from Enter_WithPeer instead of Enter, so the helpers act on the host's
        // player.
        _player = Enter_WithPeer(out Player _peer);
        _quests = _player._pQuest;
        Visit("_slimeCullGiver");
        Visit("_gelGatheringGiver");
        // the peer's own client holds Slime Cull, and the notice it uses hands it Gel Gathering
        _peer._pQuest.Accept_Quest(GameManager._current.LocateQuest("Slime Cull"));
        _peer._pInventory.Server_AddItem(new ItemData { _itemName = "Tattered Notice", _quantity = 1 });
        // The "peer 1" step makes the peer's client use the notice, with its slot number added to
        // the step. The peer must then hold both quests, and the host keeps its own two.
        Play("peer 1 call PlayerInventory.Cmd_UseItem " + _peer._pInventory.Find_ItemSlot(_peer._pInventory.Find_ItemByName("Tattered Notice")), "frames 2");
        Assert.Equal(new[] { "Slime Cull", "Gel Gathering" }, _peer._pQuest._questProgressData.Select(x => x._questTag));
        Assert.Equal(new[] { "Slime Cull", "Gel Gathering" }, _quests._questProgressData.Select(x => x._questTag));

        // The host abandons its second quest through its own log. Only the host's list changes;
        // the peer keeps both quests.
        Play("key J", "frames 2", "click _questMenuCellSlot1", "frames 2", "click _abandonQuestButton", "frames 2");
        Assert.Equal(new[] { "Slime Cull" }, _quests._questProgressData.Select(x => x._questTag));
        Assert.Equal(new[] { "Slime Cull", "Gel Gathering" }, _peer._pQuest._questProgressData.Select(x => x._questTag));
    }
}
