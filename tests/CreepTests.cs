/*
 * Checks how creeps behave by running the game through GameDriver and watching the creeps it
 * spawns: respawn, wandering, aggro and chase, elite modifiers, arenas, day and night spawners, a
 * friendly NPC and special creeps. Creeps are found with FindObjectsOfType and picked by spawner,
 * spawner name or creep name. Random timings are awaited in loops of ten-frame steps that end as
 * soon as the wanted state appears, with a fixed cap on the number of steps. Damage and death are
 * often forced directly through StatusEntity, so a fight need not be played out.
 */
using UnityEngine;
using Xunit;

// Creeps, played through the program's start: the hub's slime spawner and its slime.
public class CreepTests : GameDriver
{
    [Fact]
    public void Respawn_ASlainSlimeCountsForItsSpawner_AndComesBackAtItsSpawnPointWithFullHealthAndNoThreat()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        CreepSpawner _spawner = _slime._parentCreepSpawner;
        // Counts the slime's descendants, inactive ones included, whose name matches exactly.
        int Parts(string _name) => System.Array.FindAll(_slime.GetComponentsInChildren<Transform>(true), x => x.name == _name).Length;
        int _spawnIns = Parts("_spawnInEffect(Clone)");
        // The slime is moved 4 m east before it dies, so the spawn-point check below shows a
        // return to the spawner rather than to where it fell.
        _slime.transform.position += new Vector3(4f, 0f, 0f);
        Kill_Slime(_player);
        Assert.True(_slime._statusEntity._isDead);
        // The spawner's kill count records the death.
        Assert.Equal(1, _spawner._currentKillCount);
        Assert.Equal(_spawnIns, Parts("_spawnInEffect(Clone)")); // its death plays no spawning in

        _player.transform.position = new Vector3(-20f, 0f, -20f);
        // With the player far off, the slime is still not active after 60 frames; the loop then
        // waits up to 100 ten-frame steps.
        Play("frames 60");
        Assert.NotEqual(CreepCondition.ACTIVE, _slime._currentCreepCondition);
        for (int i = 0; i < 100 && _slime._currentCreepCondition != CreepCondition.ACTIVE; i++)
            Play("frames 10");

        Assert.Equal(CreepCondition.ACTIVE, _slime._currentCreepCondition);
        // The same instance comes back: there is exactly one creep, and it is the original object.
        Assert.Same(_slime, Assert.Single(Object.FindObjectsOfType<Creep>()));
        Assert.False(_slime._statusEntity._isDead);
        Assert.Equal(_slime._statusEntity._maxHealth, _slime._statusEntity._currentHealth);
        // Aggro and threat are cleared, so the revived slime does not remember its killer.
        Assert.Null(_slime._aggroedNetObj);
        Assert.Empty(_slime._creepThreatSlots);
        Assert.True(Vector3.Distance(_spawner._spawnPositions[0].position, _slime.transform.position) < 1.5f);
        Assert.Equal(1, Parts(_slime._scriptCreep._model.name + "_Model")); // it wears the one model it came with
    }

    [Fact]
    public void Wander_AnIdleSlimeWalksToPointsWithinItsRadius_AndStopsThere()
    {
        Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        Vector3 _spawner = _slime._parentCreepSpawner.transform.position, _start = _slime.transform.position;
        bool _moved = false, _stopped = false;
        // Every ten frames, up to 1200, the slime must stay within 3.5 m of its spawner. Moving
        // counts once it is 0.5 m from its start, and a stop counts only after such a move.
        for (int i = 0; i < 120; i++)
        {
            Play("frames 10");
            Assert.True(Vector3.Distance(_spawner, _slime.transform.position) <= 3.5f);
            _moved |= Vector3.Distance(_start, _slime.transform.position) > 0.5f;
            _stopped |= _moved && !_slime._isMoving;
        }
        Assert.True(_moved);
        Assert.True(_stopped);
        // Wandering alone never sets an aggro target.
        Assert.Null(_slime._aggroedNetObj);
    }

    [Fact]
    public void AggroAndChase_APlayerInsideTheAwarenessIsChasedToReach_ASlimeHitFromAfarTurnsOnItsAttacker()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        // The player is 6 m east of the slime. The loop waits until the slime closes to 2.5 m, and
        // the range check shows it stopped no closer than 1.5 m.
        _player.transform.position = _slime.transform.position + new Vector3(6f, 0f, 0f);
        for (int i = 0; i < 60 && Vector3.Distance(_player.transform.position, _slime.transform.position) > 2.5f; i++)
            Play("frames 10");
        Assert.Equal(_player.netIdentity, _slime._aggroedNetObj);
        Assert.InRange(Vector3.Distance(_player.transform.position, _slime.transform.position), 1.5f, 2.5f);

        // Aggro and threat are cleared, and the player is placed 15 m away before the slime is hit
        // from afar.
        _slime.Reset_AggroParameters();
        _slime._creepThreatSlots.Clear();
        _player.transform.position = _slime.transform.position + new Vector3(15f, 0f, 0f);
        Play("frames 2");
        // A 1-point hit carrying 10 threat from the player must turn the slime toward it; the
        // slime closes in to under 14 m.
        _slime._statusEntity.Take_Damage(new DamageStruct { _netObj = _player.netIdentity, _damageValue = 1, _threatAmount = 10 });
        Play("frames 30");
        Assert.Equal(_player.netIdentity, _slime._aggroedNetObj);
        Assert.True(Vector3.Distance(_player.transform.position, _slime.transform.position) < 14f);
    }

    [Fact]
    public void ChaseOverADrop_ADropOnTheGroundDoesNotBlockTheSlime()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        // An item with an empty name is dropped 3 m east of the slime, halfway to where the player
        // will stand, right in the chase path.
        GameManager._current.Server_SpawnNetItemObject(_player.gameObject, new ItemData { _itemName = "" }, _player.netIdentity, _slime.transform.position + new Vector3(3f, 0f, 0f), 1, _player.gameObject.scene);
        _player.transform.position = _slime.transform.position + new Vector3(6f, 0f, 0f);
        for (int i = 0; i < 60 && Vector3.Distance(_player.transform.position, _slime.transform.position) > 2.5f; i++)
            Play("frames 10");
        Assert.InRange(Vector3.Distance(_player.transform.position, _slime.transform.position), 1.5f, 2.5f);
    }

    [Fact]
    public void Elite_TheFieldSpawnersModifierRollMakesAnEliteWithItsHigherStatsAndExperience()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Creep _slime = System.Array.Find(Object.FindObjectsOfType<Creep>(), x => x._parentCreepSpawner.name == "_fieldSlimeSpawner");
        // A modifier chance of 1 makes slot 0's modifier certain on the next spawn.
        _slime._parentCreepSpawner._creepModifierSlots[0]._modifierChance = 1f;
        // Server_OnDeath kills the slime directly, so its respawn rolls the modifier.
        _slime._statusEntity.Server_OnDeath(new DamageStruct { _netObj = _player.netIdentity });
        for (int i = 0; i < 100 && _slime._currentCreepCondition != CreepCondition.ACTIVE; i++)
            Play("frames 10");
        Play("frames 2");

        Assert.Equal("Elite", _slime._scriptStatModifier._modifierTag);
        // These are the elite slime's expected stats; current health equals the new maximum.
        Assert.Equal(90, _slime._statStruct._maxHealth);
        Assert.Equal(90, _slime._statusEntity._currentHealth);
        Assert.Equal(25, _slime._statStruct._attackPower);
        Assert.Equal(180, _slime._statStruct._experience);
    }

    [Fact]
    public void Arena_APlayerEnteringStartsItsWavesInOrder_TheLastClearedShowsItsChest_LeavingRearmsIt()
    {
        Player _player = Enter_Map(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        CreepArena _arena = Object.FindObjectsOfType<CreepArena>()[0];
        // A creep belongs to the arena when its spawner's _creepArena is this arena.
        System.Func<Creep[]> _arenaCreeps = () => System.Array.FindAll(Object.FindObjectsOfType<Creep>(), _c => _c._parentCreepSpawner._creepArena == _arena);
        Assert.Empty(_arenaCreeps());

        // entering starts the first wave; leaving for the reset time re-arms the arena and takes its creeps away
        _player.transform.position = Map_Point(_player, 0f, 0f, 17f);
        Play("frames 120");
        Assert.True(_arena._arenaEnabled);
        Assert.Single(_arenaCreeps());
        _player.transform.position = Map_Point(_player, 0f, 0f, 0f);
        // Outside the arena for 600 frames, it disables and its creeps are removed.
        Play("frames 600");
        Assert.False(_arena._arenaEnabled);
        Assert.Empty(_arenaCreeps());

        // each cleared wave brings the next, and the last one's end shows the chest
        _player.transform.position = Map_Point(_player, 0f, 0f, 17f);
        Play("frames 120");
        // The waves hold one creep and then two. The chest stays hidden while each wave stands;
        // each creep takes 1000 damage, and the next wave is given 180 frames to arrive.
        foreach (int _waveSize in new[] { 1, 2 })
        {
            Creep[] _wave = _arenaCreeps();
            Assert.Equal(_waveSize, _wave.Length);
            Assert.True(_arena._creepArenaChests[0]._isChestHidden);
            foreach (Creep _creep in _wave)
                _creep._statusEntity.Take_Damage(new DamageStruct { _netObj = _player.netIdentity, _damageValue = 1000 });
            Play("frames 180");
        }
        // Clearing the last wave completes and disables the arena, reveals its chest and marks
        // every arena of the pattern beaten.
        Assert.True(_arena._arenaCompleted);
        Assert.False(_arena._arenaEnabled);
        Assert.False(_arena._creepArenaChests[0]._isChestHidden);
        Assert.True(Object.FindObjectsOfType<PatternInstanceManager>()[0]._allArenasBeaten);
        Assert.Empty(_arenaCreeps());

        // the chest opens for the interact key and drops its loot for its opener
        _player.transform.position = Map_Point(_player, 0f, 0f, 22.5f);
        Play("frames 2", "key E", "frames 30");
        Assert.True(_arena._creepArenaChests[0]._isChestOpen);
        // The loot is a Guardian Helm item object tagged with the opener's network identity.
        Assert.Contains(Object.FindObjectsOfType<Net_ItemObject>(), x => x._taggedID == _player.netIdentity && x._syncItemData._itemName == "Guardian Helm");
    }

    [Fact]
    public void DayNight_TheFieldsNightSpawnerSpawnsItsSlimeAtNightfall_AndRemovesItAtDawn_APlayerInATimedSpawnersRadiusBringsNoMore()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        CreepSpawner _spawner = System.Array.Find(Object.FindObjectsOfType<CreepSpawner>(), x => x.name == "_nightSlimeSpawner");
        // The map starts in DAY with the night spawner empty.
        Assert.Equal(WorldTime.DAY, _spawner._mapInstance._instanceWorldTime);
        Assert.Empty(_spawner._spawnedCreeps);

        // The instance clock is set and 180 frames pass. The map is then in NIGHT, and the spawner
        // holds exactly one active slime.
        _spawner._mapInstance._instanceClockSetting._currentTime = 299f;
        Play("frames 180");
        Assert.Equal(WorldTime.NIGHT, _spawner._mapInstance._instanceWorldTime);
        Creep _slime = Assert.Single(_spawner._spawnedCreeps);
        Assert.Equal(CreepCondition.ACTIVE, _slime._currentCreepCondition);

        _spawner._mapInstance._instanceClockSetting._currentTime = 59f;
        Play("frames 180");
        Assert.Equal(WorldTime.DAY, _spawner._mapInstance._instanceWorldTime);
        Assert.Empty(_spawner._spawnedCreeps);
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // shows the slime was destroyed at dawn.
        Assert.True(_slime == null);

        // a timed spawner's creeps come by its clock alone: a player walking into its radius brings no more
        CreepSpawner _daySpawner = System.Array.Find(Object.FindObjectsOfType<CreepSpawner>(), x => x.name == "_SlimeDivaSpawner");
        // The spawner is given DAY as its world time; a player 5 m inside its radius still leaves
        // only one creep.
        _daySpawner._spawnerWorldTime = WorldTime.DAY;
        _player.transform.position = _daySpawner.transform.position + new Vector3(0f, 0f, 5f);
        Play("frames 30");
        Assert.Single(_daySpawner._spawnedCreeps);
    }

    [Fact]
    public void FriendlyNPC_ACreepsProjectileStrikingTheScoutsHitboxPlaysItsEvent_AndEarnsItsAchievement()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        NetNPC _scout = System.Array.Find(Object.FindObjectsOfType<NetNPC>(), x => x._npcName == "Scout");
        _player.transform.position = Map_Point(_player, 8f, 0f, -28f);
        bool _earned = false;
        // Up to 100 ten-frame steps run until the Steam achievement reads as earned. The player's
        // health is refilled each step, so the crossfire cannot kill it.
        for (int i = 0; i < 100 && !_earned; i++)
        {
            Play("frames 10");
            _player._statusEntity._currentHealth = _player._statusEntity._maxHealth;
            Steamworks.SteamUserStats.GetAchievement("Scout_Caught_In_Crossfire", out _earned);
        }
        Assert.True(_earned);
        // The scout's animator is in the _flinch state on layer 0.
        Assert.True(_scout._animator.GetCurrentAnimatorStateInfo(0).IsName("_flinch"));
    }

    // Whether a special creep has run its own action, read from its behaviour.
    static bool Acted(CreepBehavior _behavior)
    {
        // Each special behaviour exposes a flag of its own. The Geist Lord's non-public
        // _currentAction is read by reflection and counts as acted once its text is not IDLE. Any
        // other behaviour, such as the Carbuncle's, counts as acted at once.
        switch (_behavior)
        {
            case CreepBehavior_Mekboar _boar: return _boar._isChargeAttacking;
            case CreepBehavior_floatSkull _skull: return _skull._isChargingAtTarget;
            case CreepBehavior_slimeDiva _diva: return _diva._initBehavior;
            case CreepBehavior_kingGolem _golem: return _golem._wakeUpColliderTriggered;
            case CreepBehavior_GeistLord _lord: return typeof(CreepBehavior_GeistLord).GetField("_currentAction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_lord).ToString() != "IDLE";
            default: return true;
        }
    }

    [Theory]
    [InlineData("Carbuncle")]
    [InlineData("Mekboar")]
    [InlineData("Float Skull")]
    [InlineData("Slime Diva")]
    [InlineData("King Golem")]
    [InlineData("Geist Lord")]
    public void SpecialCreeps_EachRunsItsOwnActionsOnAPlayerNearIt_ItsAttacksHurt_AndItDiesLikeAnyCreep(string _name)
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Creep _creep = System.Array.Find(Object.FindObjectsOfType<Creep>(), x => x._scriptCreep._creepName == _name);
        StatusEntity _health = _player._statusEntity;
        // The golem starts asleep: it has not acted and its eye glow is off.
        if (_creep._creepBehavior is CreepBehavior_kingGolem)
            Assert.False(Acted(_creep._creepBehavior) || _creep.transform.Find("_eyeGlow").gameObject.activeSelf); // asleep, its eyes dark, until a player comes
        // The player stands 5 m north of the creep.
        _player.transform.position = _creep.transform.position + new Vector3(0f, 0f, 5f);
        bool _acted = false;
        // The loop ends once the creep has acted and hurt the player. The Carbuncle, which is
        // expected never to hurt, instead ends after acting once more than 60 steps have passed.
        for (int i = 0; i < 300 && !(_acted && (_health._currentHealth < _health._maxHealth || _name == "Carbuncle" && i > 60)); i++)
        {
            // the skull's body strikes what it meets, wherever its random charges took it: the player steps into it anew
            if (_creep._creepBehavior is CreepBehavior_floatSkull)
                _player.transform.position = _creep.transform.position + _creep.transform.forward * (i % 2 == 0 ? 1.25f : 5f);
            Play("frames 10");
            _acted |= Acted(_creep._creepBehavior);
            // Health is kept at no less than half its maximum, so the player outlives the loop.
            _health._currentHealth = Mathf.Max(_health._currentHealth, _health._maxHealth / 2);
        }
        Assert.True(_acted);
        // Only the Carbuncle leaves the player at full health; every other creep's attacks must
        // have lowered it.
        Assert.Equal(_name == "Carbuncle", _health._currentHealth == _health._maxHealth);
        if (_creep._creepBehavior is CreepBehavior_kingGolem)
            Assert.True(_creep.transform.Find("_eyeGlow").gameObject.activeSelf); // woken, its eyes glow

        // Experience is totalled as exp + 100 * level, so a level-up from the kill still shows as
        // a gain.
        int _exp = _player._pStats._currentExp + 100 * _player._pStats._currentLevel;
        // 10000 damage kills any of these creeps in one hit.
        _creep._statusEntity.Take_Damage(new DamageStruct { _netObj = _player.netIdentity, _damageValue = 10000 });
        Play("frames 2");
        Assert.True(_creep._statusEntity._isDead);
        Assert.True(_player._pStats._currentExp + 100 * _player._pStats._currentLevel > _exp);
    }

    // The diva's spike (her bullets held back; her orb flies north, away from a player south of her), the golem's dash
    // clap (a player within its 4 m clap range) and eye rail (one 8 m away, whom it rails or shockwaves): each hurts.
    [Theory]
    [InlineData("Slime Diva", 2.5f, "")]
    [InlineData("King Golem", 3f, "DASHCLAP")]
    [InlineData("King Golem", 8f, "RAIL")]
    public void SpecialAttacks_TheDivasSpike_TheGolemsDashClapAndEyeRail_EachHurtAPlayerInReach(string _name, float _reach, string _golemState)
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Creep _creep = System.Array.Find(Object.FindObjectsOfType<Creep>(), x => x._scriptCreep._creepName == _name);
        if (_creep._creepBehavior is CreepBehavior_slimeDiva _diva)
            _diva._titBulletAmount = 0;
        StatusEntity _health = _player._statusEntity;
        bool _hurt = false;
        for (int i = 0; i < 300 && !_hurt; i++)
        {
            // Each step puts the player _reach metres south again at full health, so any loss
            // comes from a fresh hit within those ten frames.
            _player.transform.position = _creep.transform.position + new Vector3(0f, 0f, -_reach);
            _health._currentHealth = _health._maxHealth;
            Play("frames 10");
            // For the golem, a hit counts only while its non-public _currentState, read by
            // reflection, names the attack expected.
            _hurt = _health._currentHealth < _health._maxHealth && (_golemState == ""
                || typeof(CreepBehavior_kingGolem).GetField("_currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_creep._creepBehavior).ToString() == _golemState);
        }
        Assert.True(_hurt);
    }
}
