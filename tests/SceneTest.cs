using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew, with no saved settings, and reads what the stand-in writes.
public abstract class SceneTest
{
    protected readonly StringWriter output = new();

    protected SceneTest()
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Engine.Reset();
        (GameManager.isPause, GameManager.MAX_HEALTH, Menu.isQuit, RocketSoldierAI.isRocketFire) = (false, 100, false, false);
        RocketSoldierAI.islocationVacantOnDeck = null;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Console.SetOut(output);
        Scenes.Register();
    }

    protected static void Start(int level)
    {
        Engine.Load(level);
        Engine.Frame();
    }

    protected static void Tap(float x, float y)
    {
        Engine.Tap(x, y);
        Engine.Frame();
    }

    protected static void Back()
    {
        Engine.Key(KeyCode.Escape);
        Engine.Frame();
    }

    protected int Count(string text) => output.ToString().Split(text).Length - 1;

    // Runs frames until the condition holds, for at most the given seconds of game time.
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (var i = 0; i < seconds * 60 && !condition(); i++)
            Engine.Frame();
        return condition();
    }
}
