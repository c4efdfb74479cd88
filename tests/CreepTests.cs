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
        _player.transform.position = _slime.transform.position - new Vector3(0f, 0f, 1.5f);
        Play("frames 2");
        for (int i = 0; i < 3 && !_slime._statusEntity._isDead; i++)
            Play("key Mouse0", "frames 20");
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
}
