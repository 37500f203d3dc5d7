// Jobs 1 and 21: the title screen and the standard-asset helpers of its menu UI.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts in the scene that Host.Start opens, because there is no LoadGamePlay, and checks the
/// title screen's volume, Sound and Start controls and the menu helper buttons, following each of
/// them into GamePlay.
/// </summary>
public class MenuSceneTests : GameTest
{
    [Fact]
    public void TitleScreenSetsVolumeMutesAndStartsTheGame()
    {
        Assert.Equal("", Host.Do("slide Volume 0.4"));
        AudioSource music = AudioManager.instance.GetComponent<AudioSource>();
        Assert.Equal(0.4f, music.volume, 3);
        Assert.True(music.isPlaying);

        Assert.Equal("", Host.Do("toggle Sound"));
        Assert.Equal(0f, music.volume);
        Assert.True(music.mute);

        Click("Start");
        // PlayerPrefs returns 20 only when no volume key exists, so 0.4 shows that Start saved the
        // slider's value rather than the muted 0.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("volume", 20), 3);
        Engine.Run(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetSceneAt(0).name);
        Assert.NotNull(GameController.instance);
        // The same AudioSource survives the scene load.
        Assert.Same(music, AudioManager.instance.GetComponent<AudioSource>());

        // GamePlay's own Sound toggle takes over from the title screen's.
        Click("Settings");
        Assert.Equal("", Host.Do("toggle Sound"));
        Assert.True(music.mute);
        Assert.Equal("", Host.Do("toggle Sound"));
        Assert.False(music.mute);
    }

    [Fact]
    public void MenuHelpersLoadScenesOpenUrlsSwitchCamerasAndReset()
    {
        Assert.Single(Engine.Objects, o => o.name == "MenuUI(Clone)");

        Click("NextCamera");
        Assert.Equal("SideCamera", Host.Find("CameraName").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(Host.Find("FrontCamera"));

        TextWriter stdout = Console.Out;
        StringWriter written = new StringWriter();
        // Console output is captured to read the line the Website button prints, and it is
        // restored in finally even if the click fails.
        Console.SetOut(written);
        try { Click("Website"); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("OpenURL " + Scenes.WebsiteUrl, written.ToString());

        MenuController before = MenuController.instance;
        Click("Reset");
        Engine.Frame();
        // Unity's == treats a destroyed object as null, which Assert.Null would not see, so the
        // old controller is checked with == after the frame.
        Assert.True(before == null);
        Assert.NotNull(MenuController.instance);

        PauseMenu pauseMenu = UnityEngine.Object.FindObjectOfType<PauseMenu>();
        // PlayScene hides the pause menu and sets the time scale back to 1.
        Time.timeScale = 0f;
        Click("PlayScene");
        Assert.False(pauseMenu.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("GamePlay", SceneManager.GetSceneAt(0).name);
    }
}
