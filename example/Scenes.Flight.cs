// The GamePlay scene's flight: stages, spawners, obstacles, coin waves, challenges and tutorials.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] TutorialTexts =
    {
        "Hold Left or Right to steer the balloon past the bombs.",
        "Swipe up to speed up, swipe down to slow down.",
        "Balance: keep the indicator inside the zone until the timer runs out.",
        "Bomb walls: steer through the gaps.",
        "Swipe in the direction of each arrow to fill the boxes.",
        "Swipe up while the moving zone is over the centre.",
        "A plane is coming: watch the warning on the side.",
    };

    static void BuildFlight()
    {
        // ---- the world: two scrolling backgrounds, the destroyers below the screen, the edges ----
        BgControllerGp backgrounds = Add<BgControllerGp>("BgController");
        backgrounds.sprites = new Sprite[12];
        for (int i = 0; i < 12; i++) backgrounds.sprites[i] = Blank("Location" + i);
        backgrounds.startLocation = Blank("StartLocation");
        backgrounds.pointForGradient = 100;
        backgrounds.startLocations = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            // RepeatingBg wraps a background below -80 up by 128: the two follow each other.
            GameObject bg = Obj("Background" + i, world, new Vector2(0f, 16f + 64f * i), "Bground");
            Body(bg);
            Box(bg, 18f, 64f);
            bg.AddComponent<ScrollingBg>();
            bg.AddComponent<RepeatingBg>();
            backgrounds.startLocations[i] = Sprite(bg, i == 0 ? "StartLocation" : "Location0");
        }
        // Below the screen (y -16): passed bombs, coins, arrows and bomb walls go at -25; the rest
        // (menu ground, rope, stage extras) at -30.
        Box(Add<Destroyer>("Destroyer", world).gameObject, 30f, 2f).transform.position = new Vector2(0f, -25f);
        Box(Add<OtherDestroyer>("OtherDestroyer", world).gameObject, 30f, 2f).transform.position = new Vector2(0f, -30f);
        foreach (string side in new[] { "LeftSide", "RightSide" })
        {
            GameObject edge = Obj(side, world, new Vector2(side == "LeftSide" ? -7f : 7f, 0f), side);
            SideObstacle obstacle = edge.AddComponent<SideObstacle>();
            obstacle.balloon = balloon;
            obstacle.side = Body(edge, RigidbodyType2D.Static);
            Box(edge, 1f, 40f);
        }
        Add<RatiosControll>("RatiosControll");

        // ---- the stages ----
        StagesController stages = Add<StagesController>("StagesController");
        stages.sData = sData;
        stages.balloon = balloon;
        stages.stageObstacles = new GameObject[5];
        stages.stageObstacles[0] = NearBomb("Stage1Bomb");
        // Stage 2: the sheep-bomb jumps and turns round (OvcaLife) on its way down.
        stages.stageObstacles[1] = NearBomb("Stage2Bomb");
        stages.stageObstacles[1].GetComponentInChildren<BombScript>().gameObject.AddComponent<OvcaLife>();
        // Stage 3: the bombs fall (GameController sets this prefab's gravity and raises it with the speed).
        GameObject falling = Prefab("Stage3Bomb", "NearBomb");
        Body(falling, RigidbodyType2D.Dynamic, 1.5f);
        Box(falling, 5f, 3f);
        falling.AddComponent<Nobombongradient>();
        Bomb(falling, Vector2.zero);
        stages.stageObstacles[2] = falling;
        // Stage 4 spawns RandomSpawner's pushed bombs; its wind gust is kept here.
        GameObject gust = Mover("Stage4Wind", "StageObstacle4", 18f, 6f);
        gust.AddComponent<AreaEffector2D>().forceMagnitude = 22f;
        gust.AddComponent<ST4Obstacle>();
        stages.stageObstacles[3] = gust;
        // Stage 5: a spinning bomb that drifts sideways (BombST5 places it at y 29).
        GameObject spinning = NearBomb("Stage5Bomb");
        spinning.AddComponent<BombST5>().bomb = spinning.GetComponentInChildren<BombScript>().gameObject;
        stages.stageObstacles[4] = spinning;

        stages.coinStyles1 = CoinWaves(1);
        stages.coinStyles2 = CoinWaves(2);
        stages.coinStyles3 = CoinWaves(3);
        stages.coinStyles4 = CoinWaves(4);
        stages.coinStyles5 = CoinWaves(5);

        GameObject rain = Prefab("MeteoritRain", "MeteoritRainST3");
        Sprite(rain);
        rain.AddComponent<Animator>();
        rain.AddComponent<MeteoritControll>().animators = new[] { ScriptableObject.CreateInstance<AnimationClip>() };
        stages.meteoritRainST3 = rain;
        stages.siavoTypes = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            stages.siavoTypes[i] = Mover("Siavo" + i, "SiavoST4", 1f, 1f);
            stages.siavoTypes[i].AddComponent<SiavoElement>();
        }
        // Stage 5's shooting stars cross from one side to the other, then scroll away.
        GameObject stars = Prefab("StarsST5", "StarsST5");
        Sprite(stars);
        Body(stars);
        Box(stars, 1f, 1f);
        stars.AddComponent<AsteroidLife5>();
        stages.starsST5 = stars;

        // The stage 1 plane and its warning.
        GameObject plane = Prefab("Plane", "NearPlane1");
        Sprite(plane);
        Body(plane);
        Box(plane, 6f, 3f);
        Box(Obj("PlaneBody", plane, Vector2.zero, "Stage1Plane"), 3f, 1f);
        stages.Stage1Plane = plane;
        stages.planeIndicator = Prefab("PlaneIndicator", "Stage1PlaneIndicator");
        Sprite(stages.planeIndicator);

        // ---- challenge 1: balance while the wind blows ----
        GameObject balance = Prefab("BalanceObj", "BalanceObj");
        Sprite(balance);
        GameObject zone = Piece("BalanceZone", balance, Vector2.zero, "BalanceZone", 3f, 1f);
        zone.AddComponent<ZoneTriggerEnterGR1>().sData = sData;
        // The indicator follows the balloon's x; its own body lets it meet the zone.
        Body(Piece("BalanceIndicator", balance, Vector2.zero, "BalanceIndicator", 0.5f, 1f));
        foreach (float x in new[] { -7f, 7f }) Piece("BalanceBound", balance, new Vector2(x, 0f), null, 1f, 2f).AddComponent<BalanceTrigger>();
        stages.balanceObj = balance;
        stages.wind = Prefab("Wind", "Wind");
        Box(stages.wind, 18f, 12f);
        stages.wind.AddComponent<AreaEffector2D>().forceMagnitude = 22f;
        stages.LeftArrowWind1 = Prefab("LeftArrowWind", "ArrowWind1");
        Sprite(stages.LeftArrowWind1);
        stages.RightArrowWind1 = Prefab("RightArrowWind", "ArrowWind1");
        Sprite(stages.RightArrowWind1);
        stages.timerText = Label("Timer", canvas, "", false);
        stages.timerText.gameObject.AddComponent<Animator>();

        // ---- challenge 2: walls of bombs, with gaps to steer through ----
        stages.GR2_Triple = BombWall("GR2_Triple", -6f, 0f, 6f);
        stages.GR2_Double = BombWall("GR2_Double", -2.5f, 2.5f);

        // ---- challenge 3: swipe as each arrow shows, the boxes fill ----
        stages.gradient3Arrows = new GameObject[4];
        string[] directions = { "Up", "Right", "Down", "Left" };
        for (int i = 0; i < 4; i++)
        {
            stages.gradient3Arrows[i] = Prefab("Arrow" + directions[i], "Arrow");
            Sprite(stages.gradient3Arrows[i]);
            Body(stages.gradient3Arrows[i]);
        }
        stages.GR3Arrows = (GameObject[])stages.gradient3Arrows.Clone();
        stages.gradient3CurrentArrow = stages.gradient3Arrows[0];
        // The paper that slides in with each arrow waits off centre (at x -5.5, where its
        // Controllers keep it transparent) between challenges: MovePartIn, which ends every
        // challenge, needs it there.
        GameObject movePart = Obj("GR3_MovePart", world, new Vector2(-5.5f, 11f), "GR3_MovePart");
        Body(movePart);
        Piece("Paper", movePart, Vector2.zero, "GR3_Paper", 4f, 4f).AddComponent<Controller>();
        Piece("PaperArrow", movePart, Vector2.zero, "GR3_Arrow", 2f, 2f).AddComponent<Controller>();
        GameObject gr3 = Prefab("GR3Object", "GR3_Object");
        Sprite(gr3);
        Piece("Hider", gr3, new Vector2(-4.5f, 0f), null, 1f, 4f).AddComponent<Hider>();
        Piece("Shower", gr3, Vector2.zero, null, 1f, 4f).AddComponent<Shower>();
        stages.GR3Object = gr3;

        BoxesController boxes = Add<BoxesController>("BoxesGR3", canvas, null, false);
        boxes.boxLevels = new GameObject[3];
        for (int i = 0; i < 3; i++) boxes.boxLevels[i] = Img("BoxLevel" + (i + 1), boxes.gameObject, i == 0).gameObject;
        boxes.boxes = new Slider[18];
        for (int i = 0; i < 18; i++) boxes.boxes[i] = Sldr("Box" + (i + 1), boxes.gameObject, 0f, 1f, 0f);
        stages.BoxesGR3 = boxes.gameObject;

        // ---- challenge 4: swipe up when the moving zone is over the centre ----
        stages.GR4_sizes = new Sprite[5];
        for (int i = 0; i < 5; i++) stages.GR4_sizes[i] = Blank("GR4_Size" + i);
        GameObject gr4 = Prefab("GR4Object", "GR4_Object");
        GameObject moving = Piece("GR4_Moving", gr4, Vector2.zero, "GR4_Moving", 5.95f, 0.8f);
        moving.GetComponent<SpriteRenderer>().sprite = stages.GR4_sizes[0];
        Body(moving);
        moving.AddComponent<ZoneTriggerEnterGR4>().sData = sData;
        Piece("GR4_Center", gr4, Vector2.zero, "BalanceIndicator", 0.2f, 0.8f).AddComponent<CenterTrigger>();
        foreach (float x in new[] { -7f, 7f }) Piece("GR4_Side", gr4, new Vector2(x, 0f), null, 1f, 2f).AddComponent<SideTrigger>();
        stages.GR4_Object = gr4;
        stages.GR4_GameObject = Obj("GR4Texts", canvas);
        stages.GR4_FunText = Label("GR4Fun", stages.GR4_GameObject, "", false);
        stages.GR4_FunText.gameObject.AddComponent<Animator>();
        stages.GR4_CounterText = Label("GR4Counter", stages.GR4_GameObject, "", false);
        stages.GR4_CounterText.gameObject.AddComponent<Animator>();
        stages.gradient4CounterText = Label("Gradient4Counter", stages.GR4_GameObject);

        // ---- tutorials: each pauses the flight until SkipTutorial ----
        stages.tutorials = new GameObject[TutorialTexts.Length];
        for (int i = 0; i < TutorialTexts.Length; i++)
        {
            stages.tutorials[i] = Prefab("Tutorial" + i, "Tutorials");
            stages.tutorials[i].AddComponent<TutorialsControll>();
            Label("TutorialText", stages.tutorials[i], TutorialTexts[i]);
        }
        stages.IntTutorial = Obj("IntTutorial", canvas, null, false);
        stages.blurTutorials = Img("TutorialBlur", stages.IntTutorial).gameObject;
        Btn("SkipTutorial", stages.IntTutorial, () => StagesController.instance.SkipTutorial());
        stages.tutorToggle = Tgl("DontShowAgain", stages.IntTutorial, false);
        stages.timerUnpauseText = Label("UnpauseTimer", canvas, "", false).gameObject;

        // ---- the spawner: stage 4's bombs are pushed aside when the balloon comes near ----
        RandomSpawner spawner = Add<RandomSpawner>("RandomSpawner");
        spawner.ST_3LeftBomb = PushedBomb("Stage4LeftBomb", 0);
        spawner.ST_3RightBomb = PushedBomb("Stage4RightBomb", 1);

        // ---- for ItemsFunctionality: the stage-up transitions and the bomb scanner's mark ----
        stageUpGradients = new GameObject[4];
        for (int i = 0; i < 4; i++) stageUpGradients[i] = Mover("StageUp" + (i + 2), "OtherStuff", 18f, 10f);
        bombIndicator = Prefab("BombIndicator", "BombIndicator");
        Sprite(bombIndicator);
        Body(bombIndicator);
        bombIndicator.AddComponent<Deactivator>();
    }

    /// <summary>A part with a sprite and a trigger box.</summary>
    static GameObject Piece(string name, GameObject parent, Vector2 at, string tag, float width, float height)
    {
        GameObject go = Obj(name, parent, at, tag);
        Sprite(go);
        Box(go, width, height);
        return go;
    }

    /// <summary>A prefab that scrolls down with the backgrounds: kinematic body, ScrollingBg, trigger box.</summary>
    static GameObject Mover(string name, string tag, float width, float height)
    {
        GameObject go = Prefab(name, tag);
        Sprite(go);
        Body(go);
        go.AddComponent<ScrollingBg>();
        Box(go, width, height);
        return go;
    }

    /// <summary>A bomb: touching it ends the flight; its "ex" clip is the explosion.</summary>
    static GameObject Bomb(GameObject parent, Vector2 at)
    {
        GameObject bomb = Piece("Bomb", parent, at, null, 1.2f, 1.2f);
        bomb.AddComponent<Animator>();
        bomb.AddComponent<BombScript>();
        return bomb;
    }

    /// <summary>
    /// A stage bomb inside its wide "NearBomb" zone (leaving the zone is a near miss). The zone is
    /// removed when a challenge begins (Nobombongradient).
    /// </summary>
    static GameObject NearBomb(string name)
    {
        GameObject zone = Mover(name, "NearBomb", 5f, 3f);
        zone.AddComponent<Nobombongradient>();
        Bomb(zone, Vector2.zero);
        return zone;
    }

    /// <summary>Stage 4's bomb: the balloon entering its zone pushes it left (type 0) or right (1).</summary>
    static GameObject PushedBomb(string name, int type)
    {
        GameObject zone = NearBomb(name);
        BombST_3 push = zone.AddComponent<BombST_3>();
        push.type = type;
        push.mainBomb = zone;
        push.animBomb = zone.GetComponentInChildren<BombScript>().gameObject;
        return zone;
    }

    /// <summary>Challenge 2's wall: bombs in a row at the given x.</summary>
    static GameObject BombWall(string name, params float[] xs)
    {
        GameObject wall = Mover(name, "Gradient2", 14f, 1.2f);
        foreach (float x in xs) Bomb(wall, new Vector2(x, 0f));
        return wall;
    }

    /// <summary>
    /// A stage's ten coin waves: "Coins" groups that scroll down, coins climbing 1.5 apart in a
    /// column, a diagonal, a zigzag or a V, and at the bottom the AfterCoins line across the
    /// screen that lets obstacles spawn again when the balloon reaches it.
    /// </summary>
    static GameObject[] CoinWaves(int stage)
    {
        GameObject[] waves = new GameObject[10];
        for (int s = 0; s < 10; s++)
        {
            GameObject wave = Prefab("Coins" + stage + "_" + s, "Coins");
            Body(wave);
            wave.AddComponent<ScrollingBg>();
            int count = 4 + (s + stage) % 5;
            for (int i = 0; i < count; i++)
            {
                float centred = i - (count - 1) / 2f;
                float x = (s % 4) switch { 0 => 0f, 1 => 0.8f * centred, 2 => i % 2 == 0 ? -1f : 1f, _ => 0.8f * System.Math.Abs(centred) };
                Piece("Coin", wave, new Vector2(x, 1.5f * (i + 1)), "Coin", 1f, 1f);
            }
            Box(Obj("AfterCoins", wave, Vector2.zero, "OtherStuff"), 30f, 0.5f).gameObject.AddComponent<AfterCoins>();
            waves[s] = wave;
        }
        return waves;
    }
}
