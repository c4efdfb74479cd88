/*
 * Drives the whole game through GameDriver to check combat and stats from end to end. Each test
 * enters the hub, or a field map with a peer, and places the player by setting its transform. It
 * then acts through key, mouse and command strings passed to Play and Swing, and reads health,
 * stats, experience and UI off the live objects. Expected damage is recomputed with the stat
 * logic's Calc_DMG from the same attack and defense the game uses, so the checks follow the
 * formula rather than fixed numbers. Frame counts given to Play probe timed windows such as
 * hitboxes, i-frames, regeneration delays and condition ticks, just before and just after they
 * pass.
 */
using UnityEngine;
using Xunit;

// Stats and combat, played through the program's start: the local player and the hub's slime.
public class CombatTests : GameDriver
{
    /// <summary>
    /// Face_Slime stands the player 1.5 m south of the slime, and each Swing presses Mouse0 and
    /// then runs 20 frames.
    /// </summary>
    [Fact]
    public void MeleeHit_LowersTheCreepsHealthByTheStats_TheKillGivesTheAttackerExperience()
    {
        Player _player = Enter_Hub();
        Creep _slime = Face_Slime(_player);
        // The expected hit is the player's attack power against the slime's defense, run through
        // the same stat logic; it must exceed 1 for the checks below to mean anything.
        int _damage = GameManager._current._statLogics.Calc_DMG(_player._pStats._statStruct._attackPower, _slime._statStruct._defense);
        Assert.True(_damage > 1);

        Swing(1);
        // Exactly one hit landed, and the slime's aggro target became the attacker's network
        // identity.
        Assert.Equal(_slime._statusEntity._maxHealth - _damage, _slime._statusEntity._currentHealth);
        Assert.Equal(_player.netIdentity, _slime._aggroedNetObj);
        // the attacker sees the damage over the slime in the physical colour, rising, and gone after its time
        FloatingValue _number = _slime.GetComponentInChildren<FloatingValue>();
        // Text and gradient preset are compared together as a tuple; the expected gradient is the
        // entry of _floatGradients indexed by PHYSICAL_DAMAGE cast to int.
        Assert.Equal(("" + _damage, _number._floatGradients[(int)FloatTextColor.PHYSICAL_DAMAGE]), (_number._textMesh.text, _number._textMesh.colorGradientPreset));
        float _height = _number.transform.position.y;

        // the hitbox closes after the swing: standing in it hurts no more
        Play("frames 30");
        // The player never moved during these 30 frames, so unchanged health shows the swing's
        // hitbox no longer deals damage.
        Assert.Equal(_slime._statusEntity._maxHealth - _damage, _slime._statusEntity._currentHealth);
        Assert.True(_number.transform.position.y > _height);
        Play("frames 130");
        Assert.False(_number.gameObject.activeSelf);

        Swing(2);
        Assert.True(_slime._statusEntity._isDead);
        // After three swings in total, experience is checked across levels at 100 per level. For
        // example, level 2 with 20 experience gives 100 * 1 + 20 = 120, so the check holds whether
        // or not the kill crossed a level.
        Assert.Equal(120, 100 * (_player._pStats._currentLevel - 1) + _player._pStats._currentExp);
    }

    [Fact]
    public void Turning_TheMouseTurnsThePlayer_ItsSwingHitsACreepItNowFaces_AndItWalksThatWay()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        // The player stands 1.5 m north of the slime, and the swing that follows misses, showing
        // that it does not face the slime at the start.
        _player.transform.position = _slime.transform.position + new Vector3(0f, 0f, 1.5f);
        Play("frames 2");
        Swing(1);
        Assert.Equal(_slime._statusEntity._maxHealth, _slime._statusEntity._currentHealth);

        // A 180 turn of the mouse leaves forward.z at -1 to three decimals: the player faces
        // south, toward the slime, and the next swing lands.
        Play("mouse 180 0", "frames 2");
        Assert.Equal(-1f, _player.transform.forward.z, 3);
        Swing(1);
        Assert.True(_slime._statusEntity._currentHealth < _slime._statusEntity._maxHealth);

        // The chained assignment moves the player 4 m east of the slime and keeps that point as
        // the start of the walk.
        Vector3 _start = _player.transform.position = _slime.transform.position + new Vector3(4f, 0f, 0f);
        // After a 90 turn, 30 frames of W must carry it more than 1 m along +x. Its z must stay
        // equal to the start's when both are rounded to one decimal, so the walk follows the
        // facing.
        Play("mouse 90 0", "frames 2", "hold W", "frames 30", "release W", "frames 2");
        Assert.Equal(1f, _player.transform.forward.x, 3);
        Assert.True(_player.transform.position.x - _start.x > 1f);
        Assert.Equal(_start.z, _player.transform.position.z, 1);
    }

    [Fact]
    public void LevelUp_GrantsThePointsOfTheStatLogic_AndRaisesTheStats_NotPastTheMaxLevel()
    {
        Player _player = Enter_Hub();
        PlayerStats _stats = _player._pStats;
        // Points and max health are captured before the kill so that the gains can be measured.
        int _attributePoints = _stats._currentAttributePoints, _skillPoints = _stats._currentSkillPoints;
        int _maxHealth = _stats._statStruct._maxHealth;

        Face_Slime(_player);
        // Three swings kill the slime. As in the first test, that gives 120 experience in all:
        // level 2 with 20 left over.
        Swing(3);
        Assert.Equal(2, _stats._currentLevel);
        Assert.Equal("2", InGameUI._current._text_mainPlayerLevel.text);
        Assert.Equal(20, _stats._currentExp);
        // The level-up grants one attribute point and one skill point.
        Assert.Equal(_attributePoints + 1, _stats._currentAttributePoints);
        Assert.Equal(_skillPoints + 1, _stats._currentSkillPoints);
        Assert.True(_stats._statStruct._maxHealth > _maxHealth);

        // Forcing the level to the maximum and then granting 500 experience, with that maximum as
        // the cap, must leave the level where it is.
        _stats._currentLevel = GameManager._current._statLogics._maxMainLevel;
        _stats.GainExp(500, GameManager._current._statLogics._maxMainLevel);
        Assert.Equal(GameManager._current._statLogics._maxMainLevel, _stats._currentLevel);
    }

    [Fact]
    public void SpendAttributePoints_RaisesTheAttributeAndItsStats_KeepsTheRest_RefusesMoreThanHeld()
    {
        PlayerStats _stats = Enter_Hub()._pStats;
        int _points = _stats._currentAttributePoints;
        StatStruct _before = _stats._statStruct;
        // The attribute values are copied into an array that serves both as the request and as the
        // expected result.
        int[] _values = new int[_stats._syncAttributes.Count];
        for (int i = 0; i < _values.Length; i++)
            _values[i] = _stats._syncAttributes[i]._attributeValue;

        // Builds the command string: the requested attribute values, joined by commas, followed by
        // a second list of four zeros.
        string Spend(int[] _attributes) => "call PlayerStats.Cmd_ApplyAttributePoints " + string.Join(",", _attributes) + " 0,0,0,0";

        // These raises spend three points in total; the test expects attack power and defense each
        // to rise by 3, and max health to grow.
        _values[0] += 2;
        _values[3] += 1;
        Play(Spend(_values));
        // The whole list of synced attribute values is compared at once through Linq's Select.
        Assert.Equal(_values, System.Linq.Enumerable.Select(_stats._syncAttributes, _a => _a._attributeValue));
        Assert.Equal(_points - 3, _stats._currentAttributePoints);
        Assert.Equal(_before._attackPower + 3, _stats._statStruct._attackPower);
        Assert.Equal(_before._defense + 3, _stats._statStruct._defense);
        Assert.True(_stats._statStruct._maxHealth > _before._maxHealth);

        // The request now asks for all the points held at the start, although only _points - 3
        // remain. It is refused as a whole: the point count stays the same and attribute 1 keeps
        // its earlier value.
        _values[1] += _points;
        Play(Spend(_values));
        Assert.Equal(_points - 3, _stats._currentAttributePoints);
        Assert.Equal(_values[1] - _points, _stats._syncAttributes[1]._attributeValue);
    }

    [Fact]
    public void GearStats_TakingOffThePieceRemovesItsStats_PuttingItOnAddsThemBack()
    {
        Player _player = Enter_Hub();
        StatStruct _dressed = _player._pStats._statStruct;
        EquipSyncStruct _equips = _player._pEquipment._equipSyncStruct;

        // An empty chest tag takes the chest piece off. The struct is sent back through
        // Cmd_SyncEquipStruct and given two frames to apply.
        _equips._chestTag = "";
        _player._pEquipment.Cmd_SyncEquipStruct(_equips);
        Play("frames 2");
        // The shirt's share of the stats is expected to be 2 defense and 10 max health.
        Assert.Equal(_dressed._defense - 2, _player._pStats._statStruct._defense);
        Assert.Equal(_dressed._maxHealth - 10, _player._pStats._statStruct._maxHealth);

        _equips._chestTag = "Cloth Shirt";
        _player._pEquipment.Cmd_SyncEquipStruct(_equips);
        Play("frames 2");
        // Putting the shirt back on must restore every field of the stats that were captured while
        // it was worn.
        Assert.Equal(_dressed, _player._pStats._statStruct);
    }

    [Fact]
    public void ClassTome_SetsTheClassAndTier_AndItsSkills_RefusedBelowTheClassLevel()
    {
        Player _player = Enter_Hub();
        PlayerStats _stats = _player._pStats;
        // The tome is appended to the inventory, so its slot is the last index.
        _player._pInventory._inventorySlots.Add(new ItemData { _itemName = "Guardian Tome", _quantity = 1, _maxQuantity = 1 });
        int _slot = _player._pInventory._inventorySlots.Count - 1;

        // At the starting level the tome is refused: the class stays empty and the item is not
        // consumed.
        _player._pInventory.Cmd_UseItem(_slot);
        Assert.Equal("", _stats._syncClass);
        Assert.Equal(_slot + 1, _player._pInventory._inventorySlots.Count);
        // a client's own class request is held to the same rules, and to the class's tiers
        Play("call PlayerStats.Cmd_RequestClass Guardian 0", "frames 2");
        Assert.Equal("", _stats._syncClass);

        _stats._currentLevel = 2;
        Play("call PlayerStats.Cmd_RequestClass Guardian 1", "frames 2");
        Assert.Equal("", _stats._syncClass);
        // At level 2 the tome succeeds. It sets the class to Guardian at tier 0, adds Slash to the
        // skill library and consumes the item.
        _player._pInventory.Cmd_UseItem(_slot);
        Play("frames 2");
        Assert.Equal("Guardian", _stats._class._className);
        Assert.Equal(0, _stats._classTier);
        Assert.Contains(_player._pCasting._skillLibrary, _skill => _skill._skillTag == "Slash");
        Assert.Equal(_slot, _player._pInventory._inventorySlots.Count);
    }

    [Fact]
    public void Condition_MendsEachTickAndAddsItsStatsForItsTime_ThenEnds_TakenAgainItIsRefreshed()
    {
        Player _player = Enter_Hub();
        StatusEntity _status = _player._statusEntity;
        // 50 damage first, so that the tonic's healing has room to show.
        _status.Take_Damage(new DamageStruct { _damageValue = 50 });
        int _health = _status._currentHealth, _defense = _status._defenseCount;
        _player._pInventory._inventorySlots.Add(new ItemData { _itemName = "Fortifying Tonic", _quantity = 2, _maxQuantity = 5 });
        int _slot = _player._pInventory._inventorySlots.Count - 1;

        _player._pInventory.Cmd_UseItem(_slot);
        // The defense bonus applies as soon as the tonic is used.
        Assert.Equal(_defense + 5, _status._defenseCount);
        Play("frames 110");
        Assert.Equal(_health + 10, _status._currentHealth);

        // A second use while the first condition runs leaves a single entry in _conditionalData:
        // the condition is refreshed, not stacked.
        _player._pInventory.Cmd_UseItem(_slot);
        Assert.Single(_status._conditionalData);
        // 125 frames after the second use the bonus still holds; 50 frames later the condition is
        // gone and defense is back to its base.
        Play("frames 125");
        Assert.Equal(_defense + 5, _status._defenseCount);
        Play("frames 50");
        Assert.Empty(_status._conditionalData);
        Assert.Equal(_defense, _status._defenseCount);
    }

    [Fact]
    public void Regeneration_RefillsStaminaAndMana_OnlyAfterTheirDelays()
    {
        StatusEntity _status = Enter_Hub()._statusEntity;
        // Drains 40 stamina and 30 mana so that regeneration has something to refill.
        _status.CmdModifyEntityStates("stamina", 40, false);
        _status.CmdModifyEntityStates("mana", 30, false);
        int _stamina = _status._currentStamina, _mana = _status._currentMana;

        // Neither value has moved at 140 frames. Stamina starts by 170 frames, while mana waits
        // until 220, so the two delays differ.
        Play("frames 140");
        Assert.Equal(_stamina, _status._currentStamina);
        Assert.Equal(_mana, _status._currentMana);
        Play("frames 30");
        Assert.True(_status._currentStamina > _stamina);
        Assert.Equal(_mana, _status._currentMana);
        Play("frames 50");
        Assert.True(_status._currentMana > _mana);

        // After 1500 more frames both values sit at their maxima, which regeneration does not
        // pass.
        Play("frames 1500");
        Assert.Equal(_status._maxStamina, _status._currentStamina);
        Assert.Equal(_status._maxMana, _status._currentMana);
    }

    [Fact]
    public void Pvp_FlaggedPlayersHurtEachOther_NotAnUnflaggedOne_NorPastTheLevelLimit_AndNeverInASafeZone()
    {
        Player _host = Enter_WithPeer(out Player _peer);

        // In the hub, P leaves the host in PVE.
        Play("key P", "frames 2");
        Assert.Equal(VersusCondition.PVE, _host._pPvp._currentVersusCondition);

        // Both players are sent to the field, where the same key flags the host for PVP.
        foreach (Player _player in new[] { _host, _peer })
            _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 30", "key P", "frames 2");
        Assert.Equal(VersusCondition.PVP, _host._pPvp._currentVersusCondition);
        // the peer steps south of the host, which turns about to face it
        Play("peer 1 call PlayerMove.CmdProvideVelocity 0,0,-90", "mouse 180 0", "frames 2");
        int _health = _peer._statusEntity._currentHealth;
        // The peer is not flagged yet, so the host's swing leaves its health unchanged.
        Swing(1);
        Assert.Equal(_health, _peer._statusEntity._currentHealth);

        Play("peer 1 call PlayerPvp.Cmd_FlagPvp true");
        Swing(1);
        int _damage = GameManager._current._statLogics.Calc_DMG(_host._pStats._statStruct._attackPower, _peer._pStats._statStruct._defense);
        // PvP damage is the normal hit scaled by _physicalDamagePvp, truncated to an int and
        // floored at 1. For example, 5 * 0.5 = 2.5 becomes 2, and a result of 0 becomes 1.
        Assert.Equal(_health - Mathf.Max(1, (int)(_damage * GameManager._current._statLogics._physicalDamagePvp)), _peer._statusEntity._currentHealth);
        _health = _host._statusEntity._currentHealth;
        // The peer attacks back through Cmd_InitAttackAction, which shows that the rule works both
        // ways.
        Play("peer 1 call PlayerCombat.Cmd_InitAttackAction 0.3", "frames 20");
        Assert.True(_host._statusEntity._currentHealth < _health);

        _health = _peer._statusEntity._currentHealth;
        // Widening the level gap by Player._playerPVP_LevelDifference stops the host's hits from
        // landing.
        _peer._pStats._currentLevel += Player._playerPVP_LevelDifference;
        Swing(1);
        Assert.Equal(_health, _peer._statusEntity._currentHealth);

        // Going back to the hub, a safe zone, returns the host to PVE.
        _host.Cmd_SceneTransport(GameStart._hubScene, "hubMainSpawn", ZoneDifficulty.NORMAL);
        Play("frames 30");
        Assert.Equal(VersusCondition.PVE, _host._pPvp._currentVersusCondition);
    }

    [Fact]
    public void RangedShot_FliesAndHitsTheCreepInLine_ByTheSameRules_AndIsGoneAfterItsLifetime()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        EquipSyncStruct _equips = _player._pEquipment._equipSyncStruct;
        // The bow is equipped through the same sync command as armour, then given two frames to
        // apply.
        _equips._weaponTag = "Short Bow";
        _player._pEquipment.Cmd_SyncEquipStruct(_equips);
        Play("frames 2");
        // The player stands 10 m south of the slime, out of sword reach, so only the arrow can hit
        // it.
        _player.transform.position = _slime.transform.position - new Vector3(0f, 0f, 10f);

        Play("frames 2", "key Mouse0", "frames 2");
        ProjectileObject _arrow = Object.FindObjectsOfType<ProjectileObject>()[0];
        // Right after the shot the slime is still at full health: the arrow is in flight.
        Assert.Equal(_slime._statusEntity._maxHealth, _slime._statusEntity._currentHealth);
        Play("frames 40");
        int _damage = GameManager._current._statLogics.Calc_DMG(_player._pStats._statStruct._attackPower, _slime._statStruct._defense);
        // The arrow deals exactly the melee formula's damage and then stops.
        Assert.Equal(_slime._statusEntity._maxHealth - _damage, _slime._statusEntity._currentHealth);
        Assert.True(_arrow._isStopped);

        // 150 frames later no projectile object is left in the scene.
        Play("frames 150");
        Assert.Empty(Object.FindObjectsOfType<ProjectileObject>());
    }

    [Fact]
    public void SwapKey_SwapsToTheEmptyAlternateHandAndBack_AnInterruptOfTheUnarmedHandDrawsTheMainWeapon()
    {
        PlayerCombat _combat = Enter_Hub()._pCombat;
        // V swaps to the alternate hand, which holds no weapon.
        Play("key V", "frames 2");
        Assert.Null(_combat._equippedWeapon);

        // Interrupting combat with true draws the main weapon, unsheathed.
        Play("call PlayerCombat.Cmd_InterruptCombat true", "frames 2");
        Assert.Equal(("Wooden Sword", WeaponSheatheCondition.UNSHEATHED), (_combat._equippedWeapon?._itemName, _combat._currentSheathCondition));

        // After sheathing, V swaps to the empty hand again, and a second V brings the sword back.
        Play("call PlayerCombat.Cmd_SheatheWeapon SHEATHED", "frames 60", "key V", "frames 60");
        Assert.Null(_combat._equippedWeapon);
        Play("key V", "frames 2");
        Assert.Equal("Wooden Sword", _combat._equippedWeapon?._itemName);
    }

    [Fact]
    public void BeHit_TheCreepsHitHurts_IFramesStopTheNext_ABlockTakesItOnStamina()
    {
        Player _player = Enter_Hub();
        // Base evasion is set to 0 and the stats are recalculated, so that every hit the slime
        // makes is counted.
        GameManager._current._statLogics._baseEvasion = 0f; // a player who never evades
        _player._pStats.Apply_StatCalculations();
        StatusEntity _status = _player._statusEntity;
        int _health = _status._currentHealth, _stamina = _status._currentStamina;
        Creep _slime = Face_Slime(_player);
        // The direction is reversed from the melee test: the slime's attack power against the
        // player's defense.
        int _damage = GameManager._current._statLogics.Calc_DMG(_slime._statStruct._attackPower, _player._pStats._statStruct._defense);

        // Standing before the slime, the player is hit within 10 frames and enters i-frames.
        Play("frames 10");
        Assert.Equal(_health - _damage, _status._currentHealth);
        Assert.True(_player._inIFrame);
        // No second hit lands in the next 40 frames; one more lands within the 40 after that.
        Play("frames 40");
        Assert.Equal(_health - _damage, _status._currentHealth);
        Play("frames 40");
        Assert.Equal(_health - 2 * _damage, _status._currentHealth);

        // While Q is held for 80 frames the player blocks: health stays the same and stamina drops
        // by exactly one hit's damage.
        Play("key Q", "frames 80");
        Assert.True(_player._pCombat._isBlocking);
        Assert.Equal(_health - 2 * _damage, _status._currentHealth);
        Assert.Equal(_stamina - _damage, _status._currentStamina);
    }
}
