// Jobs 2-11 and 22: the game menu, take-off, steering, the flight through the stages, coins, bombs
// and near misses, challenges, tutorials, pause, death and revive, restart, records; and the rules
// the flight rests on.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the GamePlay scene through the host the way a player would: from the roped start balloon
/// in the menu, through take-off, steering, the stages and their challenges, to death, revive,
/// restart and the menu. xUnit builds a new instance for each test, so the constructor loads
/// GamePlay afresh every time, and the base class's Dispose fails any test whose frames logged an
/// exception. Tests read and change the game's state directly through Game and Data, then wait on
/// it with RunUntil, which allows 50 frames for each second of its limit and then asserts the
/// condition. Tests set Game.god to keep a flight going through hits, and clear Game.isAlive to end
/// a flight at once.
/// </summary>
public class FlightTests : GameTest
{
    public FlightTests() => LoadGamePlay();

    /// <summary>
    /// Inside this class the property's name hides the Balloon type, so the type's static instance
    /// has to be reached as global::Balloon further down.
    /// </summary>
    static Rigidbody2D Balloon => Game.balloon;

    static GameObject Spawn(GameObject prefab, Vector2 at) => Object.Instantiate(prefab, at, Quaternion.identity);

    /// <summary>
    /// Ends the flight and declines the revive: one frame lets the game react to isAlive being
    /// false and show the offer, SkipRevive declines it, and the death screen must then appear
    /// within 5 s (250 frames) or the helper's assertion fails.
    /// </summary>
    static void DieWithoutRevive()
    {
        Game.isAlive = false;
        Engine.Frame();
        Click("SkipRevive");
        RunUntil(() => Game.IntDeath.activeSelf, 5f);
    }

    [Fact]
    public void MenuBalloonWaitsOnItsRopeInGustsWithSavedCoinsAndHighScore()
    {
        Data.coinsGD = 123;
        Data.highScore = 456;
        // The numbers are written to the save before the engine is reset, so the scene loaded next
        // can only get them by reading the test's save folder.
        DataControll.instance.Save();
        Engine.Reset();
        Scenes.Register();
        LoadGamePlay();
        Assert.Equal("123", CashController.instance.coinText1.text);
        Assert.Equal("456m", Game.highScoreTextMenu.text);
        // The rope holding the start balloon is made of 45 objects tagged Link.
        Assert.Equal(45, GameObject.FindGameObjectsWithTag("Link").Length);

        Rigidbody2D start = GameObject.FindGameObjectWithTag("StartBalloon").GetComponent<Rigidbody2D>();
        Vector2 place = start.position;
        // For the first 4.8 s the start balloon is a dynamic body, yet it keeps its exact
        // position.
        Engine.Run(4.8f);
        Assert.Equal(place, start.position);
        Assert.Equal(RigidbodyType2D.Dynamic, start.bodyType);
        float sway = 0f;
        // Engine.Frame sits in the loop's step part, so each of the 50 samples is taken before its
        // frame and the first sample is taken before any frame has run.
        for (int i = 0; i < 50; i++, Engine.Frame()) sway = Mathf.Max(sway, Mathf.Abs(start.position.x - place.x));
        Assert.InRange(sway, 0.5f, 1.5f); // the gust sways it on its rope
        Engine.Run(2f);
        Assert.InRange(start.position.x - place.x, -0.1f, 0.1f); // and it comes back
        // By now the object tagged Melnica has been rotated away from zero.
        Assert.NotEqual(0f, GameObject.FindGameObjectWithTag("Melnica").transform.eulerAngles.z);
        Engine.Run(20f);
        Click("TapToFly");
        Assert.InRange(Balloon.position.x, -0.5f, 0.5f); // after many gusts it takes off from its place
    }

    [Fact]
    public void TapToFlyClimbsToFlyingHeightThenScoresInMetres()
    {
        TakeOff(wait: 0.92f); // the tap comes in the frame in which the rope lets the start balloon go
        // Host.Click answers with text starting "no active button" when it cannot press a button,
        // so once the flight has begun the tap button is gone.
        Assert.StartsWith("no active button", Host.Click("TapToFly"));
        Assert.Null(GameObject.FindGameObjectWithTag("StartBalloon"));
        // The flying height is the band from -5.2 to -4.5, the same band the other tests check
        // after a take-off or a revive.
        Assert.InRange(Balloon.position.y, -5.2f, -4.5f);
        Assert.True(Game.IntGamePlay.activeSelf && Game.controllers.activeSelf);
        float score = Game.score;
        Engine.Run(1f);
        // In the first second of flight the score grows by 4 to 7 metres.
        Assert.InRange(Game.score - score, 4f, 7f);
        Assert.EndsWith("m", Game.scoreText.text);
    }

    [Fact]
    public void CuttingTwoRopeLinksTakesOff()
    {
        Engine.Run(1f);
        // Host.Do returns an empty string when the command was carried out; this drag crosses the
        // rope from x 300 to x 780 at a height of 210.
        Assert.Equal("", Host.Do("drag 300 210 780 210"));
        // Either the cut has counted as the tap, or the flight has already begun within the same
        // step.
        Assert.True(Game.click || Game.gamePlay);
        RunUntil(() => Game.gamePlay, 5f);
        Assert.InRange(Balloon.position.y, -5.2f, -4.5f);
    }

    [Fact]
    public void SteeringMovesAndTiltsAndSwipesBoost()
    {
        TakeOff();
        // Holding Left for 0.5 s must move the balloon past x = -0.5 and tilt it to a z angle
        // between 0.1 and 45 degrees.
        Assert.Equal("", Host.Do("down Left"));
        Engine.Run(0.5f);
        Assert.True(Balloon.position.x < -0.5f);
        Assert.InRange(Game.balloon.transform.eulerAngles.z, 0.1f, 45f);
        Assert.Equal("", Host.Do("up Left"));

        // With the balloon moved to x = 5, one frame is enough for its x velocity to turn
        // negative.
        Balloon.position = new Vector2(5f, Balloon.position.y);
        Engine.Frame();
        Assert.True(Balloon.velocity.x < 0f); // pushed back from the edge

        float speed = Game.flyingSpeed;
        // Each run starts with 200 boosts: a 20-unit swipe leaves the counter at 200, while a
        // 300-unit upward swipe spends one, raises flyingSpeed and sets the current swipe count to
        // 1.
        Host.Swipe(0f, 20f); // too short to count
        Assert.Equal(200, Game.swipesCounter);
        Host.Swipe(0f, 300f);
        Assert.Equal(199, Game.swipesCounter);
        Assert.False(Game.isGadgetShop); // the shop's upward swipe waits for the shop
        Assert.Equal(1, Game.currentSwipeCounter);
        Assert.True(Game.flyingSpeed > speed);
        Engine.Run(2f);
        // A downward swipe spends a boost too, taking the counter from 199 to 198.
        Host.Swipe(0f, -300f);
        Assert.Equal(198, Game.swipesCounter);
        PauseAndRestart();
        Assert.Equal(200, Game.swipesCounter); // each run has its own boosts
    }

    [Fact]
    public void StageSpawnsObstaclesAndCoinsSpeedsUpScrollsAndRemovesWhatPassed()
    {
        TakeOff();
        // The host's toggle flips Game.god, so bombs cannot end the flight while the test waits
        // out the stage.
        Assert.Equal("", Host.Do("toggle God"));
        Assert.True(Game.god);
        Vector2 background = Game.bgs[0].transform.position;
        // The test first waits for a NearBomb object, then waits for that same reference to become
        // null, which Unity's == reports once the object has been destroyed after passing.
        RunUntil(() => GameObject.FindGameObjectWithTag("NearBomb") != null, 5f);
        GameObject bomb = GameObject.FindGameObjectWithTag("NearBomb");
        RunUntil(() => bomb == null, 10f);
        RunUntil(() => GameObject.FindGameObjectWithTag("Coins") != null, 25f);
        // By 52 m the current speed has passed stage 1's speed and the first background has moved.
        RunUntil(() => Game.score > 52f, 20f);
        Assert.True(Game.currentSpeed > StagesController.instance.stagesSpeeds[0]);
        Assert.NotEqual(background, (Vector2)Game.bgs[0].transform.position);
        Assert.True(Game.isAlive);

        Game.spawnRateIncreaseCoef = -0.5f; // stage 5's bombs spin slowly before the coefficient reaches -1
        // stageObstacles[4] is stage 5's obstacle, and its BombST5 bomb is what one frame must
        // turn.
        Transform spinning = Spawn(StagesController.instance.stageObstacles[4], Vector2.zero).GetComponent<BombST5>().bomb.transform;
        Engine.Frame();
        // eulerAngles.z is reported between 0 and 360, so a turn of -2 degrees reads 358; taking
        // the smaller of the angle and 360 minus the angle gives 2 either way, and that must lie
        // between 1.5 and 2.5.
        float turned = Mathf.Abs(spinning.eulerAngles.z);
        Assert.InRange(System.Math.Min(turned, 360f - turned), 1.5f, 2.5f);
    }

    [Fact]
    public void CoinsAddUpBombsEndTheFlightAndNearMissesCount()
    {
        TakeOff();
        // A coin wave placed right on the balloon is collected within 0.5 s.
        GameObject wave = Spawn(StagesController.instance.coinStyles1[0], Balloon.position);
        Engine.Run(0.5f);
        Assert.True(Data.coinsPR > 0);

        // A bomb passed close by: its wide zone overlaps the balloon, the bomb does not.
        Spawn(StagesController.instance.stageObstacles[0], Balloon.position + new Vector2(3f, 4f));
        // The second bomb sits in the mirrored spot at (-3, 4) but is marked exploded first, so
        // only the bomb at (3, 4) can count, and after one more second every counter is exactly 1.
        GameObject exploded = Spawn(StagesController.instance.stageObstacles[0], Balloon.position + new Vector2(-3f, 4f));
        exploded.GetComponentInChildren<BombScript>().exploded = true;
        RunUntil(() => Data.nearBombPR > 0, 3f);
        Engine.Run(1f);
        Assert.Equal(1, Data.nearBombPR);
        Assert.Equal(1, Data.maxNearBombInRowPR);
        Assert.Equal(1, global::Balloon.instance.nearBombs);

        Game.god = true;
        // In god mode a bomb placed on the balloon still explodes, but the balloon stays alive;
        // the bomb is then destroyed so it cannot hit again once god is switched off.
        GameObject hit = Spawn(StagesController.instance.stageObstacles[0], Balloon.position);
        Engine.Frame();
        Assert.True(hit.GetComponentInChildren<BombScript>().exploded);
        Assert.True(Game.isAlive);
        Object.Destroy(hit);
        Game.god = false;
        Spawn(StagesController.instance.stageObstacles[0], Balloon.position);
        Engine.Frame();
        // Without god the same hit kills in a single frame, and the death clears the balloon's
        // count of near misses.
        Assert.False(Game.isAlive);
        Assert.Equal(0, global::Balloon.instance.nearBombs);
    }

    [Fact]
    public void BalanceIsLostInTheWindWithoutSteeringAndHeldBySteeringThenTheNextStageStartsWithItsSpeed()
    {
        TakeOff();
        Game.god = true;
        // The first challenge reached in a run is gradient 1, the balance.
        RunUntil(() => StagesController.instance.onGradient, 60f);
        Assert.Equal(1, StagesController.instance.currentGradient);
        RunUntil(() => GameObject.FindGameObjectWithTag("BalanceObj") != null, 1f);
        RunUntil(() => GameObject.FindGameObjectWithTag("Wind") != null, 5f);
        Engine.Run(2f);
        // The balance time still needed is read after 2 s of wind; 0.5 s later the balloon is more
        // than 2 units from the centre and that time has not moved.
        float need = StagesController.instance.needTimerForBalance1;
        Engine.Run(0.5f);
        Assert.True(Mathf.Abs(Balloon.position.x) > 2f); // blown out of the zone: its time stops
        Assert.Equal(need, StagesController.instance.needTimerForBalance1);

        void SteerUntil(System.Func<bool> done) // against the drift: it brings the balloon back and holds it
        {
            string held = "";
            // Each pass picks a side from the balloon's x, with no side inside ±0.3; a key is
            // pressed only when the side changes, and the old key is released first, so at most
            // one key is ever held; the 3000-pass cap ends the loop even if done never becomes
            // true.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                string side = Balloon.position.x > 0.3f ? "Left" : Balloon.position.x < -0.3f ? "Right" : "";
                if (side == held) { Engine.Frame(); continue; }
                if (held != "") Host.Do("up " + held);
                if (side != "") Host.Do("down " + side);
                held = side;
            }
            // The key still held is released, so the frames that follow start with no key down.
            if (held != "") Host.Do("up " + held);
        }
        void SteerToTheNextStage() => SteerUntil(() => StagesController.instance.currentStage > 1);
        SteerUntil(() => StagesController.instance.gradientChallangeCompleted);
        float slow = Game.flyingSpeed;
        Engine.Run(0.5f);
        Assert.InRange(Game.flyingSpeed, slow + 0.9f, slow + 1.1f); // back to the stage's speed at 2 a second
        SteerToTheNextStage();
        // Passing the balance sets the gradient bonus to 1.5 and counts one passed challenge;
        // stage 2 then settles its flying speed on stagesSpeeds[1] and its obstacle counter on 1.
        Assert.Equal(1.5f, AnimationController.instance.gradientBonus);
        Assert.Equal(1, Data.successfulGradientPassedPR);
        RunUntil(() => Game.flyingSpeed == StagesController.instance.stagesSpeeds[1], 10f);
        Assert.Equal(1, RandomSpawner.instance.obstacleCounter);
        Animator[] icons = AnimationController.instance.gradientBonuses;
        RunUntil(() => icons[0].GetBool("Show"), 5f);

        DieWithoutRevive(); // the next run's first bonus reveals the first icon again
        Click("Restart");
        // A restart sets the first bonus icon's Hide flag.
        Assert.True(icons[0].GetBool("Hide"));
        RunUntil(() => StagesController.instance.onGradient, 120f);
        SteerToTheNextStage();
        // After the new run passes its challenge, the first icon's Hide flag clears and the second
        // icon stays hidden, so the icons count from the start again.
        RunUntil(() => !icons[0].GetBool("Hide"), 10f);
        Assert.False(icons[1].GetBool("Show"));
    }

    [Fact]
    public void RestartFromDeathBeforeOrPauseInTheApproachOrInsideTheBalanceChallengeFliesAsAFirstRun()
    {
        StagesController stages = StagesController.instance;
        TakeOff();
        Game.god = true;
        RunUntil(() => BgControllerGp.instance.spawned, 60f); // 100 m: the approach begins at the next wrap
        // With a precision of 3, both values are rounded to three decimals before comparing; at
        // about 100 m the first run spaces bombs at 3.1.
        Assert.Equal(3.1f, Game.spawnRateObstacles, 3);
        DieWithoutRevive();
        Click("Restart");
        RunUntil(() => Game.gamePlay, 5f);
        RunUntil(() => Game.score > 20f, 10f);
        // The restarted run reads 3.2 just past 20 m.
        Assert.Equal(3.2f, Game.spawnRateObstacles, 3); // bombs are spaced as in a first run
        RunUntil(() => stages.isGradient, 60f);
        Assert.True(Game.score > 100f);
        PauseAndRestart(); // paused in the approach
        // Raising pointForGradient to 200 moves the restarted run's approach later, so no
        // challenge has begun at 150 m.
        BgControllerGp.instance.pointForGradient = 200; // the next approach comes later than the last one
        RunUntil(() => Game.score > 150f, 60f);
        Assert.False(stages.onGradient);
        RunUntil(() => GameObject.FindGameObjectWithTag("BalanceObj") != null, 60f);
        RunUntil(() => GameObject.FindGameObjectWithTag("Wind") != null, 5f);
        PauseAndRestart(); // paused inside the challenge, in a gust
        RunUntil(() => GameObject.FindGameObjectWithTag("BalanceObj") != null, 60f);
        Assert.True(Game.score > 200f);
        RunUntil(() => GameObject.FindGameObjectWithTag("Wind") != null, 5f);
        // After a pause inside the challenge, the restarted run finds the balance object past 200
        // m and is still at stage 1; within 30 s it moves on to stage 2, and no exception has been
        // logged.
        Assert.Equal(1, stages.currentStage);
        RunUntil(() => stages.currentStage > 1, 30f);
        Engine.Run(1f);
        Assert.Equal(2, stages.currentStage);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArrowChallengeCompletesAtThirteenBoxes()
    {
        TakeOff();
        Game.god = true;
        StagesController stages = StagesController.instance;
        BoxesController boxes = stages.BoxesGR3.GetComponent<BoxesController>();
        // Sets the next challenge to the arrows and waits for it to begin, then swipes the way
        // each arrow points until 13 boxes are filled or `most` swipes have been made, and returns
        // the number of swipes made.
        int AnswerTheArrows(int most)
        {
            stages.currentGradient = 2; // the next challenge is the arrows
            RunUntil(() => stages.onGradient, 60f);
            int swipes = 0;
            for (; boxes.currentBox < 13 && swipes < most; swipes++)
            {
                // Before each swipe, the test waits up to 3 s for the challenge to accept swipes
                // and for an Arrow object to be present.
                RunUntil(() => stages.gradient3CanSwipe && GameObject.FindGameObjectWithTag("Arrow") != null, 3f);
                string arrow = GameObject.FindGameObjectWithTag("Arrow").name; // ArrowUp, ArrowRight, ArrowDown, ArrowLeft
                // The name's prefix picks the swipe: ArrowR gives (300, 0), ArrowL gives (-300,
                // 0), ArrowU gives (0, 300) and ArrowD gives (0, -300).
                Host.Swipe(arrow.StartsWith("ArrowR") ? 300f : arrow.StartsWith("ArrowL") ? -300f : 0f, arrow.StartsWith("ArrowU") ? 300f : arrow.StartsWith("ArrowD") ? -300f : 0f);
            }
            return swipes;
        }
        Assert.True(AnswerTheArrows(99) >= 13); // one right swipe fills one box
        Assert.True(boxes.boxLevels[2].activeSelf); // through the three levels' boxes
        RunUntil(() => stages.currentStage == 2, 60f);
        Assert.Equal(1.5f, AnimationController.instance.gradientBonus);
        Assert.Equal(1, Data.successfulGradientPassedPR);

        PauseAndRestart();
        // After the restart only the first level's boxes show, and every box's value is back to 0.
        Assert.True(boxes.boxLevels[0].activeSelf && !boxes.boxLevels[2].activeSelf);
        Assert.All(boxes.boxes, box => Assert.Equal(0f, box.value));
        Assert.True(AnswerTheArrows(99) >= 13); // the restarted run fills all 13 boxes again
        Assert.True(boxes.boxLevels[2].activeSelf);

        PauseAndRestart();
        // With a limit of 3 the loop stops after exactly 3 swipes, far short of 13 boxes.
        Assert.Equal(3, AnswerTheArrows(3));
        PauseAndRestart(); // in the middle of the arrows
        RunUntil(() => stages.currentStage == 2, 120f); // the balance challenge ends as in a first run
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimingChallengeCountsHitsOverTheCentreAndARestartedRunNeedsAllFifteen()
    {
        TakeOff();
        Game.god = true;
        StagesController stages = StagesController.instance;
        // Sets the next challenge to the moving zone and waits for its GR4_Moving object; the
        // counter must read 15 every time the zone is reached.
        void ReachTheZone()
        {
            stages.currentGradient = 3; // the next challenge is the moving zone
            RunUntil(() => stages.onGradient && GameObject.FindGameObjectWithTag("GR4_Moving") != null, 60f);
            Assert.Equal("15", stages.GR4_CounterText.text);
        }
        ReachTheZone();
        // Each of the three upward swipes comes while gradient4InHitWindow is true, taking the
        // counter from 15 to 12.
        for (int hits = 0; hits < 3; hits++)
        {
            RunUntil(() => stages.gradient4InHitWindow, 5f);
            Host.Swipe(0f, 300f);
        }
        Assert.Equal("12", stages.GR4_CounterText.text);
        PauseAndRestart(); // while the hit's "X3" shows
        ReachTheZone();
        // The restarted run's zone shows no text left over from the last hit.
        Assert.Equal("", stages.GR4_FunText.text);
        Engine.Run(1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialPausesSkipClosesAndDontShowAgainIsKept()
    {
        // One frame after take-off the first tutorial's panel shows and stops time at 0.
        TakeOff(tutorials: true);
        Engine.Frame();
        Assert.True(StagesController.instance.IntTutorial.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Ticking DontShowAgain before Skip keeps the flag on tutorial 0 and sets its status entry
        // to 0.
        Assert.Equal("", Host.Do("toggle DontShowAgain"));
        Click("SkipTutorial");
        Assert.True(StagesController.instance.tutorials[0].GetComponent<TutorialsControll>().dontShowAgain);
        Assert.Equal(0, QuestManager.instance.tutorialsStatus[0]);

        Engine.Frame(); // the second tutorial (boosts) follows
        Assert.True(StagesController.instance.IntTutorial.activeSelf);
        Click("SkipTutorial");
        Assert.False(StagesController.instance.IntTutorial.activeSelf);
        // Skipping without the tick leaves tutorial 1 free to show again; time returns to 1 within
        // 3 s, and no Tutorials object is left.
        Assert.False(StagesController.instance.tutorials[1].GetComponent<TutorialsControll>().dontShowAgain);
        RunUntil(() => Time.timeScale == 1f, 3f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Tutorials"));
    }

    [Fact]
    public void ClosingTheFirstTutorialResumesWhenTheSecondIsOffForGood()
    {
        TakeOff(tutorials: true);
        // With the second tutorial switched off, closing the first must bring time back by itself.
        StagesController.instance.tutorials[1].GetComponent<TutorialsControll>().dontShowAgain = true;
        Engine.Frame();
        Click("SkipTutorial");
        RunUntil(() => Time.timeScale == 1f, 3f);
    }

    [Fact]
    public void PauseFreezesWithQuestsAndResumeCountsDown()
    {
        TakeOff();
        Assert.Equal("", Host.Do("key Escape"));
        Assert.True(Game.isPause);
        Assert.Equal(0f, Time.timeScale);
        // The first quest slot on the pause panel shows the first active quest's description.
        Assert.Equal(QuestManager.instance.activeQuests[0].description, QuestManager.instance.inPauseQuestSlots[0].GetComponent<QuestSlot>().description.text);
        float score = Game.score;
        Engine.Run(1f);
        Assert.Equal(score, Game.score);

        // Resume clears the pause flag, but time stays at 0 until the countdown brings it back to
        // 1 within 3 s.
        Click("Resume");
        Assert.False(Game.isPause);
        Assert.Equal(0f, Time.timeScale);
        RunUntil(() => Time.timeScale == 1f, 3f);

        // The host's pause command opens the pause panel, and pausing writes jalnetix.dat into the
        // test's save folder.
        Assert.Equal("", Host.Do("pause"));
        Assert.True(Game.isPause && Game.IntPause.activeSelf);
        Assert.True(File.Exists(Path.Combine(saveDir, "jalnetix.dat")));
        // After the host's resume the Resume button is still there to press, and pressing it
        // brings back the game panel.
        Assert.Equal("", Host.Do("resume"));
        Click("Resume");
        Assert.True(Game.IntGame.activeSelf);
    }

    [Fact]
    public void DeathOffersReviveThenShowsCoinsTimesBonusTimesCoefficient()
    {
        Data.coinsGD = 300;
        TakeOff();
        Game.isAlive = false;
        Engine.Frame();
        Assert.True(Game.IntRevive.activeSelf);
        // The coin revive takes 200 of the 300 coins.
        Click("ReviveCoins");
        Assert.Equal(100, Data.coinsGD);
        RunUntil(() => Game.gamePlay && !Game.preGamePlay, 10f);
        Assert.True(Game.isAlive);
        Assert.False(Game.IntRevive.activeSelf);
        Engine.Run(1f); // clicked while still falling, the revive climbs back and flies on
        Assert.True(Game.isAlive);
        Assert.InRange(Balloon.position.y, -5.2f, -4.5f);

        // Worked numbers: 40 coins this run × bonus 1.5 × coefficient 2 = 120 on the death screen;
        // added to the 100 left after the revive, that makes 220. The score of 312.9 becomes a
        // high score of 312, and the high-score label shows.
        Data.coinsPR = 40;
        AnimationController.instance.gradientBonus = 1.5f;
        ShopManager.instance.moneyCoef = 2;
        Game.score = 312.9f;
        Game.isAlive = false;
        RunUntil(() => Game.IntDeath.activeSelf, 5f);
        Assert.Equal("120", Game.coinsText.text);
        Assert.Equal(220, Data.coinsGD);
        Assert.Equal(312, Data.highScore);
        Assert.True(Game.highScoreText.gameObject.activeSelf);
    }

    [Fact]
    public void RestartFliesAgainFromTheGroundAndMenuSavesAndReloadsTheTitle()
    {
        TakeOff();
        Data.coinsPR = 5;
        DieWithoutRevive();
        Click("Restart");
        // The first full death counts one flight and writes norrovo.dat; the file is deleted here
        // so the menu's save can be checked later. The new run starts with 0 coins, at stage 1,
        // with a score under 1.
        Assert.Equal(1, Data.flightsGS);
        string save = Path.Combine(saveDir, "norrovo.dat");
        Assert.True(File.Exists(save)); // saved after the full death, as Menu does
        File.Delete(save);
        Assert.Equal(0, Data.coinsPR);
        Assert.Equal(1, StagesController.instance.currentStage);
        Assert.InRange(Game.score, 0f, 1f);
        RunUntil(() => Game.gamePlay, 5f);
        Assert.True(Game.isAlive);
        Assert.InRange(Balloon.position.y, -5.2f, -4.5f);

        Game.isAlive = false;
        RunUntil(() => Balloon.position.y < -19f, 2f);
        Engine.Run(0.2f);
        Assert.False(Game.dieReady); // this drop, too, waits 0.3 s below the screen
        Click("SkipRevive");
        RunUntil(() => Game.IntDeath.activeSelf, 5f);
        Click("Menu");
        Engine.Frame();
        // Menu loads the Menu scene and writes the save again.
        Assert.Equal("Menu", SceneManager.GetSceneAt(0).name);
        Assert.True(File.Exists(save));
    }

    [Fact]
    public void RestartAfterDyingInASpeedRampSpeedsUpAsAFirstRun()
    {
        TakeOff();
        Game.god = true;
        RunUntil(() => Game.score > 55f, 20f); // the ramp of 50 m runs until 75 m
        DieWithoutRevive();
        Click("Restart");
        RunUntil(() => Game.gamePlay, 5f);
        RunUntil(() => Game.score > 80f, 30f);
        // After the restart, by 80 m the current speed has reached 9 and the flying speed is
        // between 8.9 and 9.
        Assert.Equal(9f, Game.currentSpeed);
        Assert.InRange(Game.flyingSpeed, 8.9f, 9f);
    }

    [Fact]
    public void FinishedQuestShowsItsBannerGivesStarsAndIsReplacedAfterAFullDeath()
    {
        TakeOff();
        DieWithoutRevive();
        QuestObject first = QuestManager.instance.quests[0];
        // One flight completes quest 0, whose description is shown on the in-game banner; after
        // one second the star level and the stars total are both 1.
        Assert.True(first.isCompleted);
        Assert.Equal(first.description, AnimationController.instance.CompleteSlotInGame.GetComponentInChildren<Text>().text);
        Assert.True(QuestManager.instance.completeQuestSlots[0].activeSelf);
        Engine.Run(1f);
        Assert.Equal(1, QuestManager.instance.currentLvlStar);
        Assert.Equal(1, Data.starsGS);

        // Going to the menu puts quest 3 into slot 0 and counts one completed mission.
        Click("Menu");
        Assert.Equal(3, QuestManager.instance.questIndexes[0]);
        Assert.Equal(1, Data.missionCompletedGS);
    }

    [Fact]
    public void TopSpeedIsKeptAsRecordAcrossMenuAndStart()
    {
        TakeOff();
        Engine.Run(1f);
        // After a second of flight the speed record equals the current flying speed and is at
        // least stage 1's speed.
        float record = Data.maxSpeedPR;
        Assert.Equal(Game.flyingSpeed, record);
        Assert.True(record >= StagesController.instance.stagesSpeeds[0]);
        Click("Pause");
        Click("Menu");
        Engine.Frame();
        Click("Start");
        // Start reloads GamePlay; the test waits until scene 0 is GamePlay and the controller
        // exists, and the record must survive the reload.
        RunUntil(() => SceneManager.GetSceneAt(0).name == "GamePlay" && Game != null, 5f);
        Assert.Equal(record, Data.maxSpeedPR);
    }

    [Fact]
    public void ReviveNeedsCoinsAndTheCoinButtonMoreThan250()
    {
        Data.coinsGD = 250;
        TakeOff();
        Game.isAlive = false;
        Engine.Frame();
        // With exactly 250 coins the coin revive button cannot be pressed.
        Assert.StartsWith("no active button", Host.Click("ReviveCoins"));
        Data.coinsGD = 150;
        // With 150 coins, Reviver(2) leaves the coins at 150, and the death screen follows.
        ItemsFunctionality.instance.Reviver(2);
        Assert.Equal(150, Data.coinsGD);
        RunUntil(() => Game.IntDeath.activeSelf, 5f);
    }
}
