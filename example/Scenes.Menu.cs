// The Menu scene (build index 0): the title screen and the standard-asset helpers of its menu UI.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string WebsiteUrl = "https://example.com/balloon";

    /// <summary>
    /// Builds the Menu scene: the canvas with the sound toggle, volume slider, fade image and Start
    /// button, then the menu UI prefab handed to MenuSceneLoader.
    /// </summary>
    static void BuildMenu()
    {
        GameObject canvas = Obj("Canvas");

        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.sounds = new[] { new Sound { name = "MainTheme", clip = ScriptableObject.CreateInstance<AudioClip>(), volume = 1f, pitch = 1f, loop = true } };
        audio.sound = Tgl("Sound", canvas, true);

        MenuController menu = Add<MenuController>("MenuController", canvas);
        menu.background = Obj("Background", canvas);
        menu.soundSlider = Sldr("Volume", canvas, 0f, 1f, 1f);
        // This is the same toggle made for the AudioManager, so the sound setting and the menu
        // read one control.
        menu.SoundToggle = audio.sound;
        menu.black = Img("Fade", canvas);
        menu.black.color = new Color(0f, 0f, 0f, 0f);
        menu.anim = menu.black.gameObject.AddComponent<Animator>();
        // Kept in a local so the FadeIn handler changes this image even if menu.black is later
        // pointed elsewhere; the fade starts at alpha 0 and the event sets it to 1.
        Image black = menu.black;
        menu.anim.On("FadeIn", () => black.color = new Color(0f, 0f, 0f, 1f));
        Btn("Start", canvas, () => MenuController.instance.StartGame());

        // The menu UI prefab that MenuSceneLoader makes: its buttons reach the copy at click time.
        GameObject menuUI = Prefab("MenuUI");
        menuUI.AddComponent<SceneAndURLLoader>();
        Obj("PauseMenu", menuUI).AddComponent<PauseMenu>();
        Btn("PlayScene", menuUI, () => Object.FindObjectOfType<SceneAndURLLoader>().SceneLoad("GamePlay"));
        Btn("Website", menuUI, () => Object.FindObjectOfType<SceneAndURLLoader>().LoadURL(WebsiteUrl));
        CameraSwitch cameras = Add<CameraSwitch>("CameraSwitch", menuUI);
        // Only FrontCamera starts active; SideCamera is made inactive, so the first entry of
        // objects is the one seen at start.
        cameras.objects = new[] { Add<Camera>("FrontCamera", cameras.gameObject).gameObject, Add<Camera>("SideCamera", cameras.gameObject, null, false).gameObject };
        cameras.text = Label("CameraName", cameras.gameObject);
        Btn("NextCamera", menuUI, () => Object.FindObjectOfType<CameraSwitch>().NextCamera());
        Add<LevelReset>("Reset", menuUI);
        // Gets the prefab itself, not a copy.
        Add<MenuSceneLoader>("MenuSceneLoader").menuUI = menuUI;
    }
}
