// The tests' base: each test starts from a reset engine, its own save folder and a seeded Random,
// and drives the game through the example's scenes and host.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "balloon-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        Host.Start();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        string[] errors = Engine.Errors.ToArray();
        Engine.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
        Assert.Empty(errors); // no exception thrown in a frame
    }

    protected static GameController Game => GameController.instance;
    protected static StatisticsData Data => GameController.instance.sData;

    /// <summary>Loads the GamePlay scene and runs its first frames (Awake, Start, the save's load).</summary>
    protected static void LoadGamePlay()
    {
        SceneManager.LoadScene("GamePlay");
        Engine.Run(0.1f);
    }

    protected static void Click(string name) => Assert.Equal("", Host.Click(name));

    /// <summary>Takes off and runs until the balloon flies at its height (tutorials off unless asked).</summary>
    protected static void TakeOff(bool tutorials = false, float wait = 1f)
    {
        foreach (GameObject tutorial in StagesController.instance.tutorials)
            tutorial.GetComponent<TutorialsControll>().dontShowAgain = !tutorials;
        Engine.Run(wait); // the rope lets the start balloon go after a second
        Click("TapToFly");
        for (int i = 0; i < 500 && !Game.gamePlay; i++) Engine.Frame();
        Assert.True(Game.gamePlay);
    }

    /// <summary>Pauses the flight and restarts it, then runs until the new run flies.</summary>
    protected static void PauseAndRestart()
    {
        Click("Pause");
        Click("Restart");
        RunUntil(() => Game.gamePlay, 5f);
    }

    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 50 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }
}
