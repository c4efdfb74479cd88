/*
 * Starts the program from its own entry point with a script of commands, and checks the main menu
 * it settles into.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    // Runs the program's own start with the given commands piped in, and returns what it printed.
    public static string Run_Game(string _commands)
    {
        // Each run gets its own data directory under the temp path, named by a new GUID, so no
        // saved profile from another run is found. EngineLoop.Reset clears the loop before
        // Init_Game.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
        EngineLoop.Reset();
        return GameDriver.Output_Of(() =>
        {
            GameStart.Init_Game();
            EngineLoop.Run(new StringReader(_commands));
        });
    }

    [Fact]
    public void Start_ShowsMainMenuWithVersion()
    {
        // The output of "texts" is expected to hold the version as a name: value line. "quit" must
        // set QuitRequested.
        string _output = Run_Game("texts\nquit\nframes 5\n");
        MainMenuManager _menu = MainMenuManager._current;

        Assert.True(_menu._mainMenuParentObject.activeInHierarchy);
        Assert.True(_menu._mainMenuCanvasObject.activeInHierarchy);
        Assert.False(_menu._characterSelectUIObject.activeInHierarchy);
        Assert.False(_menu._characterCreationUIObject.activeInHierarchy);
        Assert.False(_menu._inGameUIObject.activeInHierarchy);
        Assert.Contains("_versionDisplayText: " + GlobalStats._version, _output);
        Assert.True(EngineLoop.QuitRequested);
    }
}
