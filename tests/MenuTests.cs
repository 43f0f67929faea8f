/*
 * Runs the level 0 menu through taps and Back presses. It checks saved settings, sound, the level
 * load, the store link and the exit dialog through PlayerPrefs, Engine.Drawn and console output.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The y coordinates that fall inside the first and the second button rows.
    /// </summary>
    const float Row1 = 358, Row2 = 423;

    [Fact]
    public void SettingsStartTrueSwitchAndAreReadBackAtTheNextStart()
    {
        // A stored value other than True or False is replaced: after Start both settings read
        // True.
        PlayerPrefs.SetString("SoundOn", "maybe");
        Start(0);
        Assert.Equal(("True", "True"), (PlayerPrefs.GetString("MusicOn"), PlayerPrefs.GetString("SoundOn")));

        Tap(246, Row2);
        Engine.Frame();
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.Equal(0, AudioListener.volume);
        // The tap at (246, 423) lies in this rect, which spans x 192 to 300 and y 353 to 494.
        Assert.Contains("button Music_Off_Btn (192, 353, 108, 141)", Engine.Drawn);
        Tap(92, Row1);
        Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));

        // Reset keeps only the PlayerPrefs file, so the False values come back from disk.
        Engine.Reset();
        Start(0);
        Assert.Equal(("False", "False"), (PlayerPrefs.GetString("MusicOn"), PlayerPrefs.GetString("SoundOn")));
        Assert.Equal(0, AudioListener.volume);
        Tap(246, Row2);
        Engine.Frame();
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void PlayClicksStartsTheIndicatorAndRunsLevelTwo()
    {
        Start(0);
        Tap(988, Row1);
        Assert.Equal(new[] { "Sound buttonClick", "Activity indicator style Large", "Activity indicator started", "Loaded level 2" },
            output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1));
        var soldier = GameObject.Find("FlameSoldier1").transform;
        var begin = soldier.position;
        Engine.Run(1);
        Assert.NotEqual(begin, soldier.position);

        Start(0);
        Tap(92, Row1);
        Tap(988, Row1);
        // With sound switched off, the second Play press adds no click.
        Assert.Equal(1, Count("buttonClick"));
        Assert.Equal(2, Count("Loaded level 2"));
    }

    [Fact]
    public void MoreAppsOpensTheStoreButNotInTheWindowsEditor()
    {
        Start(0);
        Tap(1142, Row2);
        Assert.Contains("Sound buttonClick\nOpen URL https://", output.ToString());

        Application.platform = RuntimePlatform.WindowsEditor;
        Tap(1142, Row2);
        Assert.Equal(1, Count("Open URL"));
    }

    [Fact]
    public void BackShowsTheExitDialogWhichClosesOrQuits()
    {
        Start(0);
        Back();
        Assert.Equal(new[] { "texture texMenu (0, 0, 1280, 720)", "texture texBG (0, 0, 1280, 720)", "texture texQuit (320, 216, 640, 303)",
            "button \"\" (333, 418, 180, 94)", "button \"\" (762, 418, 180, 94)" }, Engine.Drawn);
        Back();
        Assert.Contains("button Play_Btn (934, 288, 108, 141)", Engine.Drawn);
        Back();
        // (852, 464) falls inside the second dialog button at (762, 418, 180, 94), which closes
        // the dialog without quitting.
        Tap(852, 464);
        Assert.False(Menu.isQuit);

        Back();
        // (423, 464) falls in the first dialog button, which spans x 333 to 513.
        Tap(423, 464);
        Assert.True(Engine.Quit);
        Assert.EndsWith("Quit\n", output.ToString());
    }
}
