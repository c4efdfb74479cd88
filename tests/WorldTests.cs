using System.Reflection;
using UnityEngine;
using Xunit;

// Maps and the world, played through the program's start.
public class WorldTests : GameDriver
{
    static float Volume(MapInstance _map, string _music) => ((AudioSource)typeof(MapInstance).GetField(_music, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_map)).volume;

    [Fact]
    public void WorldTime_TheFieldsClockTurnsADegreeASecond_AndItsDayAndNightMusicFollow()
    {
        Player _player = Enter_Hub();
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 60");
        MapInstance _field = _player._playerMapInstance;
        int _time = _field._instanceTime;
        Play("frames 300");
        Assert.InRange(_field._instanceTime - _time, 4, 6);
        Assert.Equal(WorldTime.DAY, _field._instanceWorldTime);
        Assert.True(Volume(_field, "_daytimeMusic") > Volume(_field, "_nightMusic"));

        _field._instanceClockSetting._currentTime = 340f;
        Play("frames 300");
        Assert.Equal(WorldTime.NIGHT, _field._instanceWorldTime);
        Assert.True(Volume(_field, "_nightMusic") > Volume(_field, "_daytimeMusic"));
        _field._instanceClockSetting._currentTime = 359.5f;
        Play("frames 60");
        Assert.InRange(_field._instanceTime, 0, 2);
    }
}
