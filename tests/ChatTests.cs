/*
 * Each test starts a session through Enter_WithPeer, which returns the host's player and hands out
 * the peer's. It then drives the session with Play scripts of key presses, typing, clicks, console
 * lines, peer calls and frame waits, or calls commands and target methods on the players directly.
 * Results are read from both players' chat and message texts, from their synced fields, and from
 * the static GameManager._current and PartyUIManager._current. Most actions are followed by frame
 * waits, so that sent lines and synced values arrive before the asserts read them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Chat and party, played through the program's start with a host and a peer: lines on the channels, emotes, system
// lines, and a party made from an invite.
public class ChatTests : GameDriver
{
    /// <summary>
    /// Returns the whole text of the player's chat box. Earlier lines stay in it, which is why the
    /// asserts check its end or its contents rather than the full text.
    /// </summary>
    static string Chat(Player _player) => _player._cB._chatText.text;

    [Fact]
    public void Chat_ASentMessageShowsWithItsSendersName_InTheLocalPlayersChatBoxAlone_AnEmptyOneSendsNothing()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        // Only the host's chat canvas is active, so the typed input and the lines checked below go
        // through the host's box.
        Assert.True(_host._cB._chatCanvasObject.activeInHierarchy);
        Assert.False(_peer._cB._chatCanvasObject.activeInHierarchy);
        Play("key Return", "type _chatInput hello there", "key Return", "frames 2");
        Assert.EndsWith("Mira: hello there", Chat(_host));
        // After the second Return has sent the line, the host is expected to be out of chat mode
        // again.
        Assert.False(_host._inChat);
        // Typing into _chatInput reached only the host's field, so the peer's input is still
        // empty.
        Assert.Equal("", _peer._cB._chatInput.text);

        // A line sent on the peer's command still shows in the host's box, headed by the peer's
        // name.
        _peer._cB.Cmd_SendChatMessage("hi Mira", ChatBehaviour.ChatChannel.GLOBAL);
        Assert.EndsWith("Tomas: hi Mira", Chat(_host));

        string _before = Chat(_host);
        // The typed text is only spaces, and the chat must stay exactly as it was, so whitespace
        // counts as an empty message.
        Play("key Return", "type _chatInput    ", "key Return", "frames 2");
        Assert.Equal(_before, Chat(_host));
    }

    [Fact]
    public void Channels_AZoneLineReachesOnlyTheSameMapInstance_TheChosenChannelsButtonIsLit()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        // Clicking the map button switches the channel to ZONE and lights that button white, while
        // the others such as the global button turn gray.
        Play("click _channelButton_map", "frames 2");
        Assert.Equal(ChatBehaviour.ChatChannel.ZONE, _host._cB._syncChatChannel);
        Assert.Equal(Color.white, _host._cB._channelButton_map.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.gray, _host._cB._channelButton_global.GetComponent<UnityEngine.UI.Image>().color);

        _peer._cB.Cmd_SendChatMessage("in the hub", ChatBehaviour.ChatChannel.ZONE);
        // The 30 frames let the peer's move into the field scene finish. The second zone line then
        // comes from another map and must not reach the host, who is still in the hub.
        _peer.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 30");
        _peer._cB.Cmd_SendChatMessage("in the field", ChatBehaviour.ChatChannel.ZONE);
        Assert.Contains("Tomas: in the hub", Chat(_host));
        Assert.DoesNotContain("in the field", Chat(_host));
    }

    [Fact]
    public void Emote_PlaysItsAnimationAndShowsItsLine_ASecondInsideTheBufferIsRefused()
    {
        Player _host = Enter_WithPeer(out _);
        Play("key Return", "type _chatInput /wave", "key Return", "frames 2");
        Assert.True(_host._pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0).IsName("Emote_Wave"));
        Assert.EndsWith("Mira waves.", Chat(_host));

        // This second emote comes only two frames after the first, inside the buffer. Its line is
        // refused and the animator stays on the wave.
        Play("key Return", "type _chatInput /cheer", "key Return", "frames 2");
        Assert.DoesNotContain("cheers!", Chat(_host));
        Assert.True(_host._pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0).IsName("Emote_Wave"));
    }

    [Fact]
    public void SystemLines_ReachOnlyTheirPlayer_AServerMessageReachesTheChat()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        // Accepting a quest on the peer writes its message to the peer's game message text only.
        _peer._pQuest.Accept_Quest(GameManager._current.LocateQuest("Slime Cull"));
        Assert.Contains("Accepted", _peer._cB._gameMessageText.text);
        Assert.DoesNotContain("Accepted", _host._cB._gameMessageText.text);

        _peer._cB.Target_RecieveTriggerMessage("A cold wind blows.");
        Assert.Equal("A cold wind blows.", _peer._cB._triggerMessageText.text);
        Assert.Equal("", _host._cB._triggerMessageText.text);

        // A console line typed on the host goes out as a server message into the chat.
        Play("console The server restarts soon.", "frames 2");
        Assert.Contains("The server restarts soon.", Chat(_host));
    }

    [Fact]
    public void PartyInvite_TheInviteeIsAsked_AcceptingMakesAPartyOfBothShownOnTheHud_DecliningOrTimingOutMakesNone()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        PartyUIManager _partyUI = PartyUIManager._current;
        // The peer invites the host's object (#1), so the host's party panel shows the prompt with
        // the inviter's name.
        Play("peer 1 call Player.Cmd_InviteToParty _player(Clone)#1", "frames 2");
        Assert.True(_partyUI._partyInviteElement.isEnabled);
        Assert.Equal("Invitation from: Tomas", _partyUI._invitedByPrompt.text);
        Play("click _declineInviteButton", "frames 2");
        Assert.False(_partyUI._partyInviteElement.isEnabled);
        Assert.Null(_host._partyObject);

        // Each pass tries one way to refuse: a 1900-frame wait that the test expects to outlast
        // the invite, or an explicit decline from the peer. Either way the status ends DECLINED
        // and no party exists.
        foreach (string _answer in new[] { "frames 1900", "peer 1 call Player.Cmd_SetPartyInviteCondition declined" })
        {
            // The host invites the peer's object (#2).
            Play("call Player.Cmd_InviteToParty _player(Clone)#2", "frames 2");
            Assert.Equal(PartyInviteStatus.INVITED, _peer._partyInviteStatus);
            Play(_answer, "frames 2");
            Assert.Equal(PartyInviteStatus.DECLINED, _peer._partyInviteStatus);
            Assert.Null(_peer._partyObject);
        }

        Play("call Player.Cmd_InviteToParty _player(Clone)#2", "peer 1 call Player.Cmd_SetPartyInviteCondition accepted", "frames 2");
        Assert.NotNull(_host._partyObject);
        Assert.Same(_host._partyObject, _peer._partyObject);
        Assert.Equal(_host, _host._partyObject._partyLeaderPlayer);
        // Both members are listed, host first, with the host as leader.
        Assert.Equal(new[] { _host, _peer }, _host._partyObject._syncPartyPeers.ToArray());
        // The first filled row on the HUD shows the peer, at level 1 with a full health bar.
        PartyUIDataEntry _row = _partyUI._partyDataEntries.First(x => x._player != null);
        Assert.Equal("Tomas", _row._playerNameText.text);
        Assert.Equal("1", _row._playerLevelCounterText.text);
        Assert.Equal(1f, _row._healthbarFill.fillAmount);
    }

    [Fact]
    public void PartyKillCredit_AndLeave_AMembersKillCountsForTheOthersQuest_LeavingWithTwoEndsTheParty()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        Play("call Player.Cmd_InviteToParty _player(Clone)#2", "peer 1 call Player.Cmd_SetPartyInviteCondition accepted");
        _host._pQuest.Accept_Quest(GameManager._current.LocateQuest("Slime Cull"));
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        // The peer's identity is given as the killer. The host's quest then finishing proves that
        // a party member's kill counts for the others.
        _slime._statusEntity.Server_OnDeath(new DamageStruct { _netObj = _peer.netIdentity });
        Play("frames 2");
        Assert.True(_host._pQuest._finishedQuests.ContainsKey("Slime Cull"));

        PartyObjectBehavior _party = _host._partyObject;
        // With two members, one leaving ends the party for both. The stored reference itself then
        // compares equal to null, so the party object is gone and not merely unlinked.
        Play("peer 1 call Player.Cmd_LeaveParty", "frames 2");
        Assert.Null(_peer._partyObject);
        Assert.Null(_host._partyObject);
        Assert.True(_party == null);
    }
}
