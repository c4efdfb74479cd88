using System;
using System.IO;
using UnityEngine;

// Plays the program as its start builds it: the start on a data folder of the test's own, then commands, each
// followed by a frame, as the headless input reads them.
public class GameDriver
{
    public readonly string _dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    public void Start_Game(params string[] _commands)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
        EngineLoop.Reset();
        StatusEntity.allStatusEntities.Clear(); // the last test's world went without disabling its objects
        GameStart.Init_Game();
        EngineLoop.RunFrames(1);
        Play(_commands);
    }

    public static void Play(params string[] _commands)
    {
        foreach (string _command in _commands)
            EngineLoop.Execute(_command);
    }

    // Runs the given work and returns what it printed.
    public static string Output_Of(Action _work)
    {
        TextWriter _console = Console.Out;
        StringWriter _output = new StringWriter();
        Console.SetOut(_output);
        try { _work(); }
        finally { Console.SetOut(_console); }
        return _output.ToString();
    }

    // Opens the select screen, then creation, and creates a character with two points in strength.
    public static void Create_Character(string _name)
    {
        Play("call MainMenuManager.Set_MenuCondition 1", "call CharacterSelectManager.Reset_CameraRotation",
            "call CharacterCreationManager.Add_PointToAttribute 0", "call CharacterCreationManager.Add_PointToAttribute 0",
            "type _characterNameInputField " + _name, "call CharacterCreationManager.Create_Character");
    }

    // The start, a character made, a singleplayer host, and that character in the hub.
    public Player Enter_Hub()
    {
        Start_Game();
        Create_Character("Mira");
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        return Player._mainPlayer;
    }

    // The player stands before the hub's slime, facing it.
    public static Creep Face_Slime(Player _player)
    {
        Creep _slime = UnityEngine.Object.FindObjectsOfType<Creep>()[0];
        _player.transform.position = _slime.transform.position - new Vector3(0f, 0f, 1.5f);
        Play("frames 2");
        return _slime;
    }

    // A point of the player's map, as the README gives it: each map stands at its own place in the world.
    public static Vector3 Map_Point(Player _player, float _x, float _y, float _z) => _player._playerMapInstance.transform.position + new Vector3(_x, _y, _z);

    // The player walks into the named quest trigger of the hub, then out of it again.
    public static void Visit(Player _player, string _trigger)
    {
        _player.transform.position = System.Linq.Enumerable.First(UnityEngine.Object.FindObjectsOfType<QuestTrigger>(), x => x.name == _trigger).transform.position;
        Play("frames 2");
        _player.transform.position = Vector3.zero;
        Play("frames 2");
    }

    public static void Swing(int _times)
    {
        for (int i = 0; i < _times; i++)
            Play("key Mouse0", "frames 20");
    }

    // The player kills the hub's slime with its sword, then waits for the drops to settle.
    public static Creep Kill_Slime(Player _player)
    {
        Creep _slime = Face_Slime(_player);
        for (int i = 0; i < 3 && !_slime._statusEntity._isDead; i++)
            Swing(1);
        Play("frames 60");
        return _slime;
    }

    // The character in the hub, then sent to the spawn point of a map, which has loaded and settled.
    public Player Enter_Map(string _scene, string _spawnTag, ZoneDifficulty _difficulty)
    {
        Player _player = Enter_Hub();
        _player.Cmd_SceneTransport(_scene, _spawnTag, _difficulty);
        Play("frames 120");
        return _player;
    }

    // Mira hosts for others and enters the hub; Tomas, of the second save slot, joins from another machine.
    public Player Enter_WithPeer(out Player _peer)
    {
        Start_Game();
        Create_Character("Mira");
        Create_Character("Tomas");
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 1");
        Enter_Game();
        Play("peer 1", "frames 2");
        _peer = System.Linq.Enumerable.First(Mirror.NetworkServer.connections.Values, _conn => _conn.address == "peer1").identity.GetComponent<Player>();
        return Player._mainPlayer;
    }

    // From character select: picks the listed character and enters the game with it.
    public static void Enter_Game(int _row = 0)
    {
        Play("click _characterSelectEntry(Clone)#" + (_row + 1), "call CharacterSelectManager.Send_CharacterFile", "frames 120");
    }
}
