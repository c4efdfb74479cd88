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
        _slime.transform.position += new Vector3(4f, 0f, 0f);
        Kill_Slime(_player);
        Assert.True(_slime._statusEntity._isDead);
        Assert.Equal(1, _spawner._currentKillCount);

        _player.transform.position = new Vector3(-20f, 0f, -20f);
        Play("frames 60");
        Assert.NotEqual(CreepCondition.ACTIVE, _slime._currentCreepCondition);
        for (int i = 0; i < 100 && _slime._currentCreepCondition != CreepCondition.ACTIVE; i++)
            Play("frames 10");

        Assert.Equal(CreepCondition.ACTIVE, _slime._currentCreepCondition);
        Assert.Same(_slime, Assert.Single(Object.FindObjectsOfType<Creep>()));
        Assert.False(_slime._statusEntity._isDead);
        Assert.Equal(_slime._statusEntity._maxHealth, _slime._statusEntity._currentHealth);
        Assert.Null(_slime._aggroedNetObj);
        Assert.Empty(_slime._creepThreatSlots);
        Assert.True(Vector3.Distance(_spawner._spawnPositions[0].position, _slime.transform.position) < 1.5f);
    }

    [Fact]
    public void Wander_AnIdleSlimeWalksToPointsWithinItsRadius_AndStopsThere()
    {
        Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        Vector3 _spawner = _slime._parentCreepSpawner.transform.position, _start = _slime.transform.position;
        bool _moved = false, _stopped = false;
        for (int i = 0; i < 120; i++)
        {
            Play("frames 10");
            Assert.True(Vector3.Distance(_spawner, _slime.transform.position) <= 3.5f);
            _moved |= Vector3.Distance(_start, _slime.transform.position) > 0.5f;
            _stopped |= _moved && !_slime._isMoving;
        }
        Assert.True(_moved);
        Assert.True(_stopped);
        Assert.Null(_slime._aggroedNetObj);
    }

    [Fact]
    public void AggroAndChase_APlayerInsideTheAwarenessIsChasedToReach_ASlimeHitFromAfarTurnsOnItsAttacker()
    {
        Player _player = Enter_Hub();
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        _player.transform.position = _slime.transform.position + new Vector3(6f, 0f, 0f);
        for (int i = 0; i < 60 && Vector3.Distance(_player.transform.position, _slime.transform.position) > 2.5f; i++)
            Play("frames 10");
        Assert.Equal(_player.netIdentity, _slime._aggroedNetObj);
        Assert.InRange(Vector3.Distance(_player.transform.position, _slime.transform.position), 1.5f, 2.5f);

        _slime.Reset_AggroParameters();
        _slime._creepThreatSlots.Clear();
        _player.transform.position = _slime.transform.position + new Vector3(15f, 0f, 0f);
        Play("frames 2");
        _slime._statusEntity.Take_Damage(new DamageStruct { _netObj = _player.netIdentity, _damageValue = 1, _threatAmount = 10 });
        Play("frames 30");
        Assert.Equal(_player.netIdentity, _slime._aggroedNetObj);
        Assert.True(Vector3.Distance(_player.transform.position, _slime.transform.position) < 14f);
    }

    [Fact]
    public void Elite_TheFieldSpawnersModifierRollMakesAnEliteWithItsHigherStatsAndExperience()
    {
        Player _player = Enter_Hub();
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 120");
        Creep _slime = System.Array.Find(Object.FindObjectsOfType<Creep>(), x => x._parentCreepSpawner.name == "_fieldSlimeSpawner");
        _slime._parentCreepSpawner._creepModifierSlots[0]._modifierChance = 1f;
        _slime._statusEntity.Server_OnDeath(new DamageStruct { _netObj = _player.netIdentity });
        for (int i = 0; i < 100 && _slime._currentCreepCondition != CreepCondition.ACTIVE; i++)
            Play("frames 10");
        Play("frames 2");

        Assert.Equal("Elite", _slime._scriptStatModifier._modifierTag);
        Assert.Equal(90, _slime._statStruct._maxHealth);
        Assert.Equal(90, _slime._statusEntity._currentHealth);
        Assert.Equal(25, _slime._statStruct._attackPower);
        Assert.Equal(180, _slime._statStruct._experience);
    }
}
