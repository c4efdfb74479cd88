/*
 * Drives the local player in the hub with held and pressed keys, and checks movement, jumping,
 * dashing, climbing, swimming, the HUD, camera settings, death and targeting. Each case gets its
 * player from Enter_Hub, lets a set number of frames run, then reads positions and component
 * fields. Place moves the player to a fixed spot and runs two frames. The spots put the player by
 * the rope, in or out of the water, near the chest or far from the slime.
 */
using UnityEngine;
using Xunit;

// The player in the world, played through the program's start: the local player in the hub.
public class PlayerWorldTests : GameDriver
{
    static void Place(Player _player, Vector3 _position)
    {
        // Setting the transform skips walking. The two frames after it let the game react to the
        // new spot before anything is asserted.
        _player.transform.position = _position;
        Play("frames 2");
    }

    [Fact]
    public void Walk_MovesAtTheMoveSpeed_AndStopsOnRelease()
    {
        Player _player = Enter_Hub();
        Vector3 _start = _player.transform.position;

        // Holding W for 50 frames must carry the player about 2 units along world +Z, staying
        // grounded at height 0.
        Play("hold W", "frames 50");
        Assert.InRange(_player.transform.position.z - _start.z, 1.9f, 2.1f);
        Assert.Equal(0f, _player.transform.position.y, 3);
        Assert.True(_player._pMove._playerController.isGrounded);

        // The position is taken one frame after the release, and 20 more frames must not change
        // it, so nothing keeps sliding once the key is up.
        Play("release W", "frames 1");
        Vector3 _stopped = _player.transform.position;
        Play("frames 20");
        Assert.Equal(_stopped, _player.transform.position);

        // backwards as well: toward world -Z
        Play("hold S", "frames 25", "release S", "frames 1");
        // The 25 frames of S must cover more than 0.9 units toward -Z from where the player
        // stopped.
        Assert.True(_player.transform.position.z < _stopped.z - 0.9f);
    }

    [Fact]
    public void Jump_RisesAndLands_SecondPressDoubleJumps_LandingResetsTheCount()
    {
        Player _player = Enter_Hub();
        // Ten frames after Space the player must be above 0.3. A second Space counts as a double
        // jump on the animator and gives an upward velocity above 7.
        Play("key Space", "frames 10");
        float _firstRise = _player.transform.position.y;
        Assert.True(_firstRise > 0.3f);

        Play("key Space", "frames 3");
        Assert.Equal(1, _player._pVisual._visualAnimator.GetInteger("doubleJumps"));
        Assert.True(_player._pMove._jumpVelocity > 7f);
        Assert.Null(_player._pMove._pClimb._parentGroundTypeObject); // high above the ground, none under foot

        // Three hundred frames are enough to land: grounded at height 0, with the jump count back
        // to 0 for the next jump.
        Play("frames 300");
        Assert.True(_player._pMove._playerController.isGrounded);
        Assert.Equal(0f, _player.transform.position.y, 3);
        Assert.Equal(0, _player._pMove._currentJumps);

        // a jump from the hub's chest, which is no ground of the map, goes without a fault
        Assert.DoesNotContain("Exception", Output_Of(() => { Place(_player, new Vector3(-4f, 1.2f, 4f)); Play("key Space", "frames 30"); }));
    }

    [Fact]
    public void Dash_BurstsForward_SpendsStamina_ThenCoolsDown()
    {
        Player _player = Enter_Hub();
        // From (20, 0, 0) the dash must end between z 9 and 11 and cost exactly 5 stamina.
        Place(_player, new Vector3(20f, 0f, 0f));
        int _stamina = _player._statusEntity._currentStamina;

        Play("key X", "frames 15");
        Assert.InRange(_player.transform.position.z, 9f, 11f);
        Assert.Equal(_stamina - 5, _player._statusEntity._currentStamina);

        // A second press right afterwards must leave the player in the same window, so the
        // cooldown keeps it from dashing again.
        Play("key X", "frames 15");
        Assert.InRange(_player.transform.position.z, 9f, 11f);
    }

    [Fact]
    public void Climb_RopeTakesThePlayer_VerticalClimbs_JumpLetsGo()
    {
        Player _player = Enter_Hub();
        // Walking forward from (10, 0, -2) reaches the rope. After 90 frames the player is on it,
        // between heights 2 and 5, and still at x 10.
        Place(_player, new Vector3(10f, 0f, -2f));

        Play("hold W", "frames 90");
        Assert.True(_player._pMove._pClimb._onRope);
        Assert.InRange(_player.transform.position.y, 2f, 5f);
        Assert.Equal(10f, _player.transform.position.x, 3);

        // Releasing W and jumping lets go of the rope, and 200 frames bring the player back onto
        // the ground.
        Play("release W", "key Space", "frames 200");
        Assert.False(_player._pMove._pClimb._onRope);
        Assert.True(_player._pMove._playerController.isGrounded);
    }

    [Fact]
    public void Swim_WaterSetsItsStateAndGravity_LeavingClearsIt()
    {
        Player _player = Enter_Hub();
        Place(_player, new Vector3(-10f, 0f, 0f));
        // At x -10 the player stands in water. The land value is gravityScale times _gravMultiply,
        // and the water's gravity must be greater than it.
        float _landGravity = _player._pMove.gravityScale * _player._pMove._gravMultiply;
        Assert.True(_player._pMove._pWater._inWater);
        Assert.True(_player._pMove._gravity.y > _landGravity);

        // At x -20, out of the water, the gravity returns to exactly that product and the jump
        // force to the standard one.
        Place(_player, new Vector3(-20f, 0f, 0f));
        Assert.False(_player._pMove._pWater._inWater);
        Assert.Equal(_landGravity, _player._pMove._gravity.y, 3);
        Assert.Equal(_player._pMove._standardJumpForce, _player._pMove._jumpForce);
    }

    [Fact]
    public void Hud_BarsAndCurrency_FollowThePlayer_TheHideKeyHidesAndShowsIt()
    {
        Player _player = Enter_Hub();
        InGameUI _hud = InGameUI._current;
        Assert.InRange(_hud._barFill_health.fillAmount, 0.95f, 1f);

        // Damage, a stamina change and currency are applied directly to the player's components.
        // After 60 frames the health bar must read 1 - 50 / max (0.75 with a max of 200), the
        // counter must read 42 and the stamina wheel about 0.6.
        _player._statusEntity.Take_Damage(new DamageStruct { _damageValue = 50 });
        _player._statusEntity.CmdModifyEntityStates("stamina", 40, false);
        _player._pInventory._heldCurrency = 42;
        Play("frames 60");
        Assert.Equal(1f - 50f / _player._statusEntity._maxHealth, _hud._barFill_health.fillAmount, 2);
        Assert.Equal("42", _hud._text_currencyCounter.text);
        StatusEntityGUI _gui = _player.GetComponent<StatusEntityGUI>();
        Assert.InRange(_gui._stamWheelFill.fillAmount, 0.55f, 0.65f);

        // the hide key hides the HUD, and shows it again
        Assert.Equal(1f, _hud._baseCanvasGroup.alpha);
        // F10 toggles the HUD's canvas group alpha between 1 and 0.
        Play("key F10", "frames 2");
        Assert.Equal(0f, _hud._baseCanvasGroup.alpha);
        Play("key F10", "frames 2");
        Assert.Equal(1f, _hud._baseCanvasGroup.alpha);

        // the escape menu closes again a moment after its last close, and the hide key works again then
        Play("key Escape", "frames 2", "call InGameUI.Close_EscapeMenu", "frames 60", "key Escape", "frames 2", "call InGameUI.Close_EscapeMenu", "frames 60");
        // After two open-and-close rounds of the escape menu, the menu stays closed and F10 hides
        // the HUD again.
        Assert.False(_hud._escapeMenuElement.isEnabled);
        Play("key F10", "frames 2");
        Assert.Equal(0f, _hud._baseCanvasGroup.alpha);
    }

    [Fact]
    public void CameraSettings_TheFieldOfViewAndOffsetSlidersMoveTheCamera()
    {
        Player _player = Enter_Hub();
        // Slider values typed in the settings take effect on closing. The field of view becomes
        // 75, and the camera sits 0.5 units to the player's left, measured along the player's
        // right axis.
        Play("call MainMenuManager.Open_SettingsMenu", "type _cameraFieldOfViewSlider 75", "type _cameraHorizPosSlider -0.5",
            "call SettingsManager.Close_SettingsMenu", "frames 2");
        Transform _camera = CameraFunction._current.transform;
        Assert.Equal(75f, CameraFunction._current._cam.fieldOfView);
        Assert.Equal(-0.5f, Vector3.Dot(_camera.position - _player.transform.position, _player.transform.right), 3);
    }

    [Fact]
    public void Death_StopsThePlayer_ReleasingTheSoulRespawnsAtTheSpawnPoint()
    {
        Player _player = Enter_Hub();
        DeathPromptManager _prompt = Object.FindFirstObjectByType<DeathPromptManager>();

        // 500 damage kills the player. Holding W for 60 frames afterwards must leave it where it
        // fell, with the death prompt open.
        _player._statusEntity.Take_Damage(new DamageStruct { _damageValue = 500 });
        Play("frames 2");
        Vector3 _fell = _player.transform.position;
        Play("hold W", "frames 60", "release W");
        Assert.Equal(PlayerCondition.DEAD, _player._currentPlayerCondition);
        Assert.Equal(_fell, _player.transform.position);
        Assert.True(_prompt._deathPromptElement.isEnabled);

        // Releasing the soul restores ACTIVE and full health, puts the player on the map
        // instance's spawn point 1 and closes the prompt.
        Play("call DeathPromptManager.Init_ReleaseSoul", "frames 60");
        Assert.Equal(PlayerCondition.ACTIVE, _player._currentPlayerCondition);
        Assert.Equal(_player._statusEntity._maxHealth, _player._statusEntity._currentHealth);
        Vector3 _respawn = _player._playerMapInstance._instanceSpawnPoints[1].transform.position;
        Assert.Equal(_respawn, _player.transform.position);
        Assert.False(_prompt._deathPromptElement.isEnabled);
    }

    [Fact]
    public void Target_PicksTheCreepInRange_ShowsItOnThePanel_DropsItOutOfRange()
    {
        Player _player = Enter_Hub();
        TargetInfoDisplayManager _panel = TargetInfoDisplayManager._current;

        // Tab picks the slime, and the panel shows its name, level 2 and nearly full health.
        Play("key Tab", "frames 30");
        Assert.Equal("Slime", _player._pTargeting._targetedEntity._nicknameEntry);
        Assert.Equal(1f, _panel._displayGroup.alpha);
        Assert.Equal("Slime", _panel._targetNameField.text);
        Assert.Equal("Lvl: 2", _panel._targetLevelCounter.text);
        Assert.InRange(_panel._targetHealthFill.fillAmount, 0.95f, 1f);

        // its conditions show as icons, each following its condition: one ended and another begun at the same count too
        StatusEntity _slime = _player._pTargeting._targetedEntity;
        // Fortify is applied with chance 1, and the panel's single icon must hold that very
        // condition data. Removing it and applying it again before a frame runs must still leave
        // one icon, now bound to the new entry.
        ConditionSlot _fortify = new ConditionSlot { _scriptableCondition = Resources.Load<ScriptableCondition>("Conditions/Fortify"), _chance = 1f };
        _slime.Apply_Condition(_fortify, true, null, default);
        Play("frames 2");
        Assert.Same(_slime._conditionalData[0], Assert.Single(_panel._conditionDataEntries)._conditionData);
        _slime.Remove_Condition(_slime._conditionalData[0]);
        _slime.Apply_Condition(_fortify, true, null, default);
        Play("frames 2");
        Assert.Same(_slime._conditionalData[0], Assert.Single(_panel._conditionDataEntries)._conditionData);

        // At z -40 the slime is out of range: the target is dropped and the panel's alpha goes to
        // 0.
        Place(_player, new Vector3(0f, 0f, -40f));
        Assert.Null(_player._pTargeting._targetedEntity);
        Assert.Equal(0f, _panel._displayGroup.alpha);

        // too far to pick
        Play("key Tab", "frames 2");
        Assert.Null(_player._pTargeting._targetedEntity);

        // in range, but behind the hub's chest
        Object.FindObjectsOfType<Creep>()[0].transform.position = new Vector3(-4f, 0f, 5.5f);
        // The slime moves to (-4, 0, 5.5) and the player to (-6, 0, -7), with the chest between
        // them. Tab must pick nothing although the slime is within range.
        Place(_player, new Vector3(-6f, 0f, -7f));
        Play("key Tab", "frames 2");
        Assert.Null(_player._pTargeting._targetedEntity);
    }
}
