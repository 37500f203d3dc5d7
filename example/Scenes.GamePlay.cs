// The GamePlay scene (build index 1): the game's world and screens. This part holds the camera, the
// saves, the balloons on the ground and in flight, the game controller with its screens (panels) and
// buttons; BuildFlight and BuildMenus add the rest.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The StatisticsData asset: made once for each start of the host (Register), and shared by every
    // GamePlay load, as a Unity asset stays in memory while the program runs.
    static StatisticsData sData;
    // Shared by the three parts of the GamePlay build; set before BuildFlight and BuildMenus run.
    static GameObject world, canvas;
    static GameObject IntStart, IntGame, IntGamePlay, IntPause, IntRevive, IntDeath, IntShop, IntStats;
    static Rigidbody2D balloon;
    static GameObject startBalloon, gameBalloon;
    // Set by BuildFlight for ItemsFunctionality.
    static GameObject[] stageUpGradients;
    static GameObject bombIndicator;
    // Set by BuildMenus for GameController.
    static GameObject shopBalloon, statObj;
    static Toggle soundToggle;

    static void BuildGamePlay()
    {
        Camera camera = Add<Camera>("Main Camera", null, "MainCamera");
        camera.orthographicSize = 16f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.gameObject.AddComponent<RopeCutter>();
        world = Obj("World");
        canvas = Obj("Canvas");

        // Made first, so that its Start loads the saves before the others read them.
        DataControll data = Add<DataControll>("DataControll");
        data.sData = sData;
        data.road = Label("SavePath", canvas);
        data.status = Label("SaveStatus", canvas);

        IntStart = Obj("IntStart", canvas);
        IntStats = Obj("IntStats", canvas);
        IntShop = Obj("IntShop", canvas);
        IntGame = Obj("IntGame", canvas, null, false);
        IntGamePlay = Obj("IntGamePlay", canvas, null, false);
        IntPause = Obj("IntPause", canvas, null, false);
        IntRevive = Obj("IntRevive", canvas, null, false);
        IntDeath = Obj("IntDeath", canvas, null, false);

        // The balloon on its rope, and the flying balloon that takes its place at take-off.
        GameObject BgCanvas = Obj("BgCanvas", world);
        GameObject menuBg = Prefab("MenuBg", "MenuBg");
        Sprite(menuBg);
        Body(menuBg);
        Box(menuBg, 18f, 8f);
        menuBg.AddComponent<ScrollingMenu>();
        Object.Instantiate(menuBg, new Vector2(0f, -12f), Quaternion.identity, BgCanvas.transform);
        GameObject melnica = Prefab("Melnica", "Melnica");
        Sprite(melnica);

        startBalloon = Obj("StartBalloon", world, new Vector2(0f, -10f), "StartBalloon");
        Sprite(startBalloon, "RedBalloon");
        Body(startBalloon);
        startBalloon.AddComponent<BalloonItems>().item = Sprite(Obj("Item", startBalloon, Vector2.zero));
        EndLink endLink = startBalloon.AddComponent<EndLink>();
        GameObject link = Prefab("Link", "Link");
        link.AddComponent<HingeJoint2D>();
        Body(link);
        Box(link, 0.4f, 3f);
        Rope rope = Add<Rope>("Rope", world, "PartOfRope");
        rope.transform.position = new Vector2(0f, -12.5f);
        rope.root = Obj("RopeRoot", world, new Vector2(0f, -14f), "PartOfRope");
        Body(rope.root, RigidbodyType2D.Static);
        rope.linkPrefab = link;
        rope.endLink = endLink;

        // The flying balloon waits under the one on the rope: cutting the rope (RopeCutter) makes it
        // climb from there, as RestartLevel does.
        gameBalloon = Obj("Balloon", world, new Vector2(0f, -8f), "balloon");
        Sprite(gameBalloon, "RedBalloon");
        balloon = Body(gameBalloon, RigidbodyType2D.Dynamic);
        gameBalloon.AddComponent<PolygonCollider2D>().size = new Vector2(1.5f, 2f);
        gameBalloon.GetComponent<PolygonCollider2D>().isTrigger = true;
        gameBalloon.AddComponent<BalloonItems>().item = Sprite(Obj("Item", gameBalloon, Vector2.zero));
        Balloon flying = gameBalloon.AddComponent<Balloon>();
        flying.sData = sData;
        flying.magnet = Obj("Magnet", gameBalloon, null, false);

        BuildFlight();
        BuildMenus();

        ItemsFunctionality items = Add<ItemsFunctionality>("ItemsFunctionality");
        items.sData = sData;
        items.BombIndicator = bombIndicator;
        items.balloon = flying;
        items.stageUpGradients = stageUpGradients;
        items.ItemUseBtnInGame = Btn("UseItem", IntGame, () => ItemsFunctionality.instance.BalloonUse(), false).gameObject;
        items.itemUseImageBalloon = Sprite(Obj("ItemUseImage", gameBalloon, null, false));

        GameController game = Add<GameController>("GameController");
        game.sData = sData;
        game.mainCamera = camera;
        game.statObj = statObj;
        game.startBalloon = startBalloon;
        game.gameBalloon = gameBalloon;
        game.deathBalloon = Img("DeathBalloon", IntDeath).gameObject;
        game.shopBalloon = shopBalloon;
        game.BgCanvas = BgCanvas;
        game.melnicaInt = Obj("MelnicaPlace", world, new Vector2(4f, -9f));
        game.melnica = melnica;
        game.menuBg = menuBg;
        game.FuelObject = Obj("Fuel", IntGamePlay);
        game.spawnRateObject = Obj("SpawnRate", IntGamePlay);
        game.spawnRateSlider = Obj("SpawnRateSlider", IntGamePlay);
        game.IntShop = IntShop;
        game.IntStart = IntStart;
        game.IntDeath = IntDeath;
        game.IntGamePlay = IntGamePlay;
        game.IntGame = IntGame;
        game.IntPause = IntPause;
        game.IntRevive = IntRevive;
        game.IntStats = IntStats;
        game.statBtn = Obj("StatBtn", IntStats);
        game.balloon = balloon;

        // The button is on the label, so hiding the label hides what the player taps.
        game.TapToFlyText = Label("TapToFlyText", IntStart, "Tap to fly");
        Btn("TapToFly", game.TapToFlyText.gameObject, () => GameController.instance.GamePlayStarted());
        game.animTapToFly = game.TapToFlyText.gameObject.AddComponent<Animator>();
        game.highScoreTextMenu = Label("HighScore", IntStart);
        game.scoreText = Label("Score", IntGamePlay);
        game.animScore = game.scoreText.gameObject.AddComponent<Animator>();
        game.fuelHasSlider = Sldr("FuelHas", IntGamePlay, 0f, game.fuelHasValue, game.fuelHasValue);
        Btn("Pause", IntGamePlay, () => GameController.instance.GamePlayPause());
        game.toggleGod = Tgl("God", IntGamePlay, false);
        game.toggleGod.onValueChanged.AddListener(on => GameController.instance.GodModeCheck());

        game.controllers = Obj("Controllers", canvas, null, false);
        game.leftTurn = Hold("Left", game.controllers, () => GameController.instance.onPressLeft(), () => GameController.instance.onReleaseLeft(), () => GameController.instance.onPressedLeft());
        game.rightTurn = Hold("Right", game.controllers, () => GameController.instance.onPressRight(), () => GameController.instance.onReleaseRight(), () => GameController.instance.onPressedRight());

        Btn("Resume", IntPause, () => GameController.instance.UnpauseFunc());
        game.ReviveCoinButton = Btn("ReviveCoins", IntRevive, () => ItemsFunctionality.instance.Reviver(2));
        Btn("ReviveAd", IntRevive, () => AdsController.instance.ShowRewardedAdRevive());
        Btn("SkipRevive", IntRevive, () => AdsController.instance.SkipReviveWindow());
        game.reviveSlider = Sldr("ReviveTimer", IntRevive, 0f, 2f, 2f);

        game.coinsText = Label("DeathCoins", IntDeath);
        game.deathScoreText = Label("DeathScore", IntDeath);
        game.highScoreText = Label("NewHighScore", IntDeath, "New high score!");
        foreach (GameObject panel in new[] { IntPause, IntDeath })
        {
            Btn("Restart", panel, () => GameController.instance.RestartLevel());
            Btn("Menu", panel, () => GameController.instance.ExitMenu());
        }

        // The scene's fade: its "NewFade" clip clears the image.
        game.black = Img("Black", canvas);
        game.animFading = Anim("Fading", canvas);
        Image fade = game.animFading.GetComponent<Image>();
        game.animFading.On("NewFade", () => fade.color = new Color(0f, 0f, 0f, 0f));

        // The one kept from the Menu scene by DontDestroyOnLoad wins over this one.
        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.sounds = new[] { new Sound { name = "MainTheme", clip = ScriptableObject.CreateInstance<AudioClip>(), volume = 1f, pitch = 1f, loop = true } };
        audio.sound = soundToggle;

        StatisticsMaker records = Add<StatisticsMaker>("StatisticsMaker");
        records.sData = sData;
        records.boolmaxSpeedPR = true;
    }
}
