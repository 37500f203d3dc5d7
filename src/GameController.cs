/*
 * Runs one balloon flight from the menu to the death screen. That covers menu drift, launch,
 * steering and swipe boosts, fuel, score-driven speed and spawn pacing, quest progress, revive,
 * and restart or exit. Update handles the back button; while alive it calls GamePlay each frame
 * during a run, or MenuPlay before one. FixedUpdate advances the launch through PreGamePlay, then
 * the death sequence, and spins the windmill. A run goes: GamePlayStarted or RestartLevel sets
 * click, PreGamePlay lifts the balloon to yStartPos and sets gamePlay, GamePlay runs until isAlive
 * turns false, WaitForDeath decides fullDeath, and DeathBomb shows the results. The bool flags
 * here and the StatisticsData counters carry state between these steps; other systems are reached
 * through their static instance fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller for one flight; other scripts reach it through the static instance and change
/// its public flags and speeds directly.
/// </summary>
public class GameController : MonoBehaviour
{
    public StatisticsData sData;
    public Camera mainCamera;

    /// <summary>
    /// Set in Awake to the first controller that wakes; any later one destroys its own GameObject.
    /// </summary>
    public static GameController instance;
    public GameObject statObj;
    public GameObject startBalloon;
    public GameObject gameBalloon;
    public GameObject deathBalloon;
    public GameObject shopBalloon;
    public GameObject BgCanvas;
    public GameObject melnicaInt;
    public GameObject melnica;
    public GameObject FuelObject;
    public GameObject spawnRateObject;
    public GameObject IntShop;
    public GameObject IntStart;
    public GameObject IntDeath;
    public GameObject IntGamePlay;
    public GameObject IntGame;
    public GameObject IntPause;
    public GameObject IntRevive;
    public GameObject IntStats;
    public GameObject statBtn;
    public GameObject controllers;

    public Button ReviveCoinButton;
    public Slider reviveSlider;
    public Rigidbody2D balloon;

    public bool stageUpSingle = false;
    public Text TapToFlyText;

    /// <summary>
    /// While true, the revive countdown in WaitForDeath is frozen, so the revive window stays open.
    /// </summary>
    public bool reviveAd = false;
    public bool preGamePlay = false;
    public bool gamePlay = false;
    public bool god = false;

    /// <summary>
    /// Set by DeathBomb once the falling balloon has rested at y -19 for 0.3 s; with fullDeath it
    /// opens the results step.
    /// </summary>
    public bool dieReady = false;
    public bool isSwipeBoost = false;
    /// <summary>
    /// Set by WaitForDeath when the revive window ends with no revive. It decides whether PRinfo
    /// adds the run to the global totals, and whether RestartLevel and ExitMenu save.
    /// </summary>
    public bool fullDeath = false;
    /// <summary>
    /// Makes FixedUpdate start WaitForDeath once per death; PreGamePlay clears it when the next run
    /// reaches cruising height.
    /// </summary>
    public bool pastDeathWaiting = false;
    public bool isPause = false;
    public bool isShop = false;
    public bool isStat = false;
    public bool isSkippingQuest = false;
    public bool isRewardingMenu = false;
    public bool isPainting = false;
    public bool isGadgetShop = false;
    public bool isSinglesShop = false;
    public bool isInfoPage = false;
    public bool isSettings = false;
    public bool isCoinDonation = false;


    public Text highScoreText;
    public Text highScoreTextMenu;
    public Text scoreText;
    public Text deathScoreText;
    public Text coinsText;
    public Image black;
    public Animator animFading;
    public Animator animTapToFly;
    public Animator animScore;
    public Toggle toggleGod;


    /// <summary>
    /// Seconds left in the revive window; also the value shown on reviveSlider.
    /// </summary>
    public float deathTimer = 0;

    //GAMEPLAY NUMBERS
    int boostCoef;


    private bool leftTurnUp = false;
    private bool rightTurnUp = false;
    private bool boosting = false;
    private bool swipedTop = false;
    private bool swipedBottom = false;


    [HideInInspector] public float highScore = 0;

    private float Xpos = 0;

    public GameObject spawnRateSlider;

    public GameObject menuBg;

    /// <summary>
    /// Time the balloon has spent at the bottom of its death fall; reset when each death begins.
    /// </summary>
    float deathDropTimer = 0;

    /// <summary>
    /// Seconds since the last menu gust; MenuPlay fires a gust and resets it after 5.
    /// </summary>
    private float startWindTime = 0;

    private float startPercentage = 0;

    public float gradientSpeed = 0;
    public bool flag = false;

    /// <summary>
    /// False during play and true once DeathBomb has sent this run's quest and coin results. It
    /// keeps that block to a single pass per death.
    /// </summary>
    public bool questInfoSend = true;
    public bool isFuel = true;

    /// <summary>
    /// When false, FuelControll does not drain fuel at all.
    /// </summary>
    public bool fuelMechanic = false;

    public bool isAlive = true;


    private float clickTime = 0;


    //GAMEPLAY VARIABLE STATS
    public float lengthBeetwenBombs = 7f;
    /// <summary>
    /// Distance in meters; drives obstacle spawns, the 50 m speed steps, gradient starts and the
    /// score quests.
    /// </summary>
    public float score = 1;
    public float fuelHasValue = 35;
    /// <summary>
    /// Read by DeathControll only after it counts down from 1 s below 0.
    /// </summary>
    private float deathClickTimer = 1f;
    /// <summary>
    /// With the value 2, SpeedControll takes 1 unit of speed per second from an out-of-fuel
    /// balloon.
    /// </summary>
    private float downAcceleration = 2f;
    /// <summary>
    /// Upper bound that CheckFlyingSpeed puts on flyingSpeed, unless the item start boost is on.
    /// </summary>
    float maxSpeed = 15f;

    float minSpeed = 2f;

    /// <summary>
    /// Cruising height. PreGamePlay lifts the balloon to it, yControllPosition pulls the balloon
    /// back to it, and the unboost coroutines return to it.
    /// </summary>
    public float yStartPos = -5;

    private float forwardSpeed = .5f;
    /// <summary>
    /// Revives offered per run; WaitForDeath takes one each time it opens the revive window, and
    /// RestartLevel sets it back to 1.
    /// </summary>
    public int reviveCounter = 1;
    public float normalSpeed = 7.5f;
    public float turnSpeedUp = 7.5f;
    public float turnSpeed = 37f;

    private float restoringSpeed = 1f;
    private float stopSpeed = 3f;
    private float Ypos = 18f;

    public float rightSideX16 = 7;
    public float leftSideX16 = -7f;
    public float rightSideX18 = 6.15f;
    public float leftSideX18 = -6.15f;

    /// <summary>
    /// Current forward speed. Score, distance counters and fuel drain all grow with it each frame.
    /// </summary>
    public float flyingSpeed = 0;

    /// <summary>
    /// Speed level that boosts decay back to; ScoreChecked raises it every 50 m.
    /// </summary>
    public float currentSpeed = 0;
    /// <summary>
    /// Spacing in meters between obstacle spawns, used as a modulus in ScoreChecked.
    /// </summary>
    public float spawnRateObstacles = 0;

    /// <summary>
    /// Adjusted by stage in ScoreChecked at each 50 m step; RestartLevel sets it back to 0.
    /// </summary>
    public float spawnRateIncreaseCoef = 0;

    public int stageUpCounter = 0;

    private float breakSpeed = 20f;

    public bool readyToBreakSpeed = false;

    public bool restartedGame = false;
    public bool isRestarting = false;

    /// <summary>
    /// Length in seconds of the double-tap window.
    /// </summary>
    private float duration = 0.5f;

    /// <summary>
    /// Added to currentSpeed at each 50 m step, and itself reshaped by stage after every step.
    /// </summary>
    public float speedIncreaseCoef = 0.5f;

    /// <summary>
    /// Stops the 50 m check from firing again until the 25 m speed ramp it started has finished.
    /// </summary>
    private bool canIncreaseSpeed = true;


    private Vector2 fingerEnd;
    private Vector2 fingerStart;

    /// <summary>
    /// Looked up by tag in Awake; RestartLevel uses entries 0 and 1, so at least two are needed.
    /// </summary>
    public GameObject[] bgs;

    /// <summary>
    /// Vector2.zero means the spawn point has not been taken yet; after the first SpawnMelnica it
    /// is kept for later restarts.
    /// </summary>
    private Vector2 melnicaSpawnPos = Vector2.zero;

    GameObject[] bombs;

    /// <summary>
    /// This class only sets these tap results to true.
    /// </summary>
    public bool singleTap = false;
    public bool doubleTapLeft = false;
    public bool doubleTapRight = false;

    /// <summary>
    /// Set by RestartLevel and cleared when PreGamePlay reaches cruising height; meanwhile
    /// DeathBomb skips the death fall and IncreasingSpeed stops.
    /// </summary>
    public bool restarting = false;
    /// <summary>
    /// Set by GamePlayStarted and RestartLevel; while it is true and gamePlay is false, FixedUpdate
    /// keeps calling PreGamePlay.
    /// </summary>
    public bool click = false;

    private bool tappingLeft = false;
    private bool tappingRight = false;

    /// <summary>
    /// One countdown serves both the left and right tap windows; a first tap on either side
    /// restarts it.
    /// </summary>
    private float tapTime = 0;

    public bool rightturn = false;
    public bool leftturn = false;

    /// <summary>
    /// Swipe boosts left in a run; each BoostTop or BoostBottom uses one, and SwipeControll ignores
    /// input at 0.
    /// </summary>
    public int swipesCounter = 200;

    /// <summary>
    /// Up-swipes left before the up latch stays set; BoostEnum and UnBoostEnumSpeed use it to allow
    /// two quick up boosts, then wait for the speed to settle.
    /// </summary>
    public int currentSwipeCounter = 2;

    /// <summary>
    /// Cleared when ScoreChecked spawns an obstacle and set again by WaitForCanSpawn one meter
    /// later.
    /// </summary>
    public bool canSpawnObstacle = true;

    bool everGod = true;

    private float currentFuelPercantage = 0;

    public Slider fuelHasSlider;
    public Button leftTurn;
    public Button rightTurn;

    /// <summary>
    /// When true and fuel remains, yControllPosition keeps easing the balloon toward yStartPos.
    /// </summary>
    public bool isYControll = true;

    public bool sideControll = true;

    private void Awake()
    {
        // Unity's == null is also true for a destroyed object, so after a scene reload the new
        // controller takes this slot.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Collected once here; RestartLevel later moves these objects and stops their coroutines.
        bgs = GameObject.FindGameObjectsWithTag("Bground");
    }

    // Use this for initialization
    void Start()
    {
        isAlive = true;
        // -1 asks Unity for the platform default frame rate.
        Application.targetFrameRate = -1;

        // Marks every tutorial unshown so each one can appear again in this scene.
        foreach (GameObject tutor in StagesController.instance.tutorials)
        {
            tutor.GetComponent<TutorialsControll>().showed = false;
        }

        SpawnMelnica();
        highScoreTextMenu.text = sData.highScore + "m";

        // GamePlayPause sets the time scale to 0; the scene always starts at normal speed.
        Time.timeScale = 1f;
        Fading();
    }

    void FixedUpdate()
    {
        // The launch runs in the physics step, so Time.deltaTime inside PreGamePlay reads the
        // fixed timestep.
        if (click == true && gamePlay == false)
        {
            PreGamePlay();
        }

        if (isAlive == false)
        {
            if (pastDeathWaiting == false)
            {
                // The flag stops the revive wait from restarting on every step of the same death.
                pastDeathWaiting = true;
                deathDropTimer = 0;
                StartCoroutine(WaitForDeath());
            }

            // Runs every physics step while dead: first the fall, then the results once fullDeath
            // is set.
            DeathBomb();
        }

        if(fullDeath == true)
        {

        }

        MelnicaRotation();
    }


    void Update()
    {
        BackBtnControll();

        // Gameplay logic stops while paused or dead; pausing also sets the time scale to 0.
        if (isAlive == true && gamePlay == true && isPause == false)
        {
            QuestInfoRefresh();
            GamePlay();
        }

        // Menu gusts run only before a first launch; a restart sets restartedGame and skips them.
        if (isAlive == true && gamePlay == false && restartedGame == false)
        {
            MenuPlay();
        }
    }

    public void BackBtnControll()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // These two checks are outside the chain below, so one Escape press can close a panel
            // here and also act in the chain.
            if (isShop == true && isCoinDonation == true && isGadgetShop == false && isSinglesShop == false && isPainting == false)
            {
                AnimationController.instance.CloseCoinDonate();
            }

            if (gamePlay == false && isStat == false && isShop == false && isInfoPage == true)
            {
                AnimationController.instance.CloseInfoPage();
            }

            // Only the first matching branch runs. An open tutorial blocks both pause and resume.
            if (gamePlay == true && isPause == false && StagesController.instance.IntTutorial.activeSelf == false)
            {
                Debug.Log("GAMEPLAY PAUSE");
                GamePlayPause();
            }
            else if (isPause == true && StagesController.instance.IntTutorial.activeSelf == false)
            {
                Debug.Log("GAMEPLAY resume");
                UnpauseFunc();
            }
            else if (isStat == true)
            {
                Debug.Log("Stat close");
                StatManager.instance.StatControll();
            }
            else if (gamePlay == false && isSkippingQuest == true)
            {
                instance.IntStats.SetActive(true);
                isSkippingQuest = false;
                QuestManager.instance.skipWindow.SetActive(false);
            }
            else if (isShop == true && isGadgetShop == false && isCoinDonation == false)
            {
                ShopManager.instance.CloseShop();
            }
            else if (isShop == true && isGadgetShop == true)
            {
                ShopManager.instance.CloseGadgetShop();
            }
        }
    }
    public void MenuPlay()
    {
        startWindTime += Time.deltaTime;

        // Every 5 s a gust goes left or right; Range(0, 2) on ints returns 0 or 1.
        if (startWindTime > 5)
        {
            int coef = UnityEngine.Random.Range(0, 2);

            if (coef == 0)
            {
                StartCoroutine(MenuSimulatorWind(1));
            }

            if (coef == 1)
            {
                StartCoroutine(MenuSimulatorWind(-1));
            }

            startWindTime = 0;


        }
    }

    IEnumerator MenuSimulatorWind(int coef)
    {
        float timer = 0.15f;
        // Stops early if the menu balloon is gone, as after GamePlayStarted destroys it.
        while (timer > 0 && GameObject.FindGameObjectWithTag("StartBalloon") != null)
        {
            timer -= Time.deltaTime;
            Vector2 velo = GameObject.FindGameObjectWithTag("StartBalloon").GetComponent<Rigidbody2D>().velocity;
            // Adds 0.8 per frame for 0.15 s; at 60 fps that is about 9 frames, or about 7 units/s
            // of sideways drift.
            velo.x += 0.8f * coef;
            GameObject.FindGameObjectWithTag("StartBalloon").GetComponent<Rigidbody2D>().velocity = velo;

            yield return null;
        }
    }

    public void GamePlay()
    {
        // Arms DeathBomb to send quest and coin results once, after this run ends.
        questInfoSend = false;
        CheckFlyingSpeed();
        DoubleClickLeft();
        DoubleClickRight();

        // Steering, swipes and tilt work only while the stage is scrolling.
        if (StagesController.instance.isMoving == true)
        {
            RatiosControll.instance.Controll();
            SwipeControll();
            BalloonsRotating();
        }

        // Fuel comes first so yControllPosition and SpeedControll see this frame's isFuel.
        FuelControll();
        yControllPosition();
        SpeedControll();
        ScoreChecked();
        UIChanging();
        // Checked last, after SpeedControll may have lowered the balloon.
        FuelDeath();
    }
    public void PreGamePlay()
    {

        IntStats.SetActive(false);
        IntShop.SetActive(false);
        isAlive = true;

        // Gravity is off during the launch so the balloon rises only by the velocity set below.
        balloon.gravityScale = 0;
        balloon.transform.rotation = Quaternion.Euler(Vector2.zero);
        fullDeath = false;
        isRestarting = false;
        preGamePlay = true;

        // Single-use items are applied only once per run, until RestartLevel clears
        // singleItemUsed.
        if (ItemsFunctionality.instance.singleItemUsed == false)
        {
            ItemsActivateOnce();
        }

        // Stage speeds are indexed from 0, so stage 1 uses stagesSpeeds[0]; speed grows by 8 per
        // second up to that value.
        if (flyingSpeed < StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1])
        {
            flyingSpeed += 8 * Time.deltaTime;
        }

        // Ascent phase: upward velocity grows by 6 per second, and score counts during the climb
        // at the same rate as in UIChanging.
        if (balloon.position.y < yStartPos && gamePlay == false)
        {
            Vector2 velocity = balloon.velocity;

            if (restarting == true)
            {
                velocity.y += 6 * Time.deltaTime;
            }
            else
            {
                velocity.y += 6 * Time.deltaTime;
            }
            balloon.velocity = velocity;
            scoreText.text = score.ToString("0");
            score += (flyingSpeed / 16) * Time.deltaTime * 10;
        }
        else
        {
            // Reached on the first step at or above yStartPos. It switches the UI to gameplay,
            // pins the speed to the stage value, and hands control to GamePlay.
            StagesController.instance.plane1TimeSpawn = UnityEngine.Random.Range(12f, 20f);
            StagesController.instance.coinSpawnTime = UnityEngine.Random.Range(5f, 15f);

            controllers.SetActive(true);
            IntDeath.SetActive(false);
            IntStart.SetActive(false);
            IntShop.SetActive(false);
            IntGamePlay.SetActive(true);
            IntGame.SetActive(true);
            AnimationController.instance.ShopDoor.gameObject.SetActive(false);
            flyingSpeed = StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1];
            // currentSpeed is the level boosts decay back to and the 50 m steps build on.
            currentSpeed = flyingSpeed;
            Debug.Log("Speed " + StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1]);
            balloon.velocity = Vector2.zero;
            gamePlay = true;
            isAlive = true;
            canSpawnObstacle = true;
            StagesController.instance.isMoving = true;
            pastDeathWaiting = false;
            preGamePlay = false;
            // ScoreChecked raises this gravity on stage 3, so each run starts it again from 1.5.
            StagesController.instance.stageObstacles[2].GetComponent<Rigidbody2D>().gravityScale = 1.5f;
            RandomSpawner.instance.isSpawn = true;
            restartedGame = false;
            // Clearing click and setting gamePlay makes this the last PreGamePlay call of the
            // launch.
            click = false;
            restarting = false;
        }
    }

    IEnumerator CheckBombSpawn()
    {
        float timer = 3;

        while (timer > 0)
        {
            timer -= Time.deltaTime;

            yield return null;
        }

        RandomSpawner.instance.isSpawn = true;
    }

    public void UIChanging()
    {
        // The text is set before this frame's distance is added, so it lags one frame.
        scoreText.text = score.ToString("0") + "m";
        // Meters grow by flyingSpeed × 10 / 16 per second; at speed 8 that is 5 m/s.
        score += (flyingSpeed / 16) * Time.deltaTime * 10;

        // The PQ counter is emptied into quests each frame by QuestInfoRefresh, while the PR
        // counter adds up the whole run for PRinfo.
        sData.distancePassedPQ += (flyingSpeed / 16) * Time.deltaTime * 10;
        sData.distancePassedPR += (flyingSpeed / 16) * Time.deltaTime * 10;
    }

    void MelnicaRotation()
    {
        if (GameObject.FindGameObjectWithTag("Melnica") != null)
        {
            Vector3 rotation1 = GameObject.FindGameObjectWithTag("Melnica").transform.rotation.eulerAngles;
            // Turns -2 degrees per physics step, which is 100 degrees per second at Unity's
            // default 0.02 s step.
            rotation1.z += -2;
            GameObject.FindGameObjectWithTag("Melnica").transform.rotation = Quaternion.Euler(rotation1);
        }
    }

    public void SpawnMelnica()
    {
        // The placeholder is disabled below, so its x is read only once and reused on later
        // spawns.
        if (melnicaSpawnPos == Vector2.zero)
        {
            melnicaSpawnPos = new Vector2(melnicaInt.transform.position.x, -9.03f);
        }

        Instantiate(melnica, melnicaSpawnPos, Quaternion.identity);
        melnicaInt.SetActive(false);
    }

    IEnumerator WaitForDeath()
    {
        // The level of the current quest is removed as soon as the balloon dies, before any
        // revive.
        if (QuestManager.instance.currentQuestLevel != null)
        {
            Destroy(QuestManager.instance.currentQuestLevel);
        }

        // A revive is offered while any remain; the counter drops when the offer opens, whether or
        // not it is taken.
        if (reviveCounter > 0)
        {
            IntRevive.SetActive(true);

            // The coin revive needs more than 250 coins: 250 disables the button and 251 enables
            // it.
            if (sData.coinsGD <= 250)
            {
                ReviveCoinButton.interactable = false;
            }
            else
            {
                ReviveCoinButton.interactable = true;
            }
            deathTimer = 2;
            reviveCounter--;
        }
        else
        {
            // With no revives left the wait loop is skipped and the death becomes final at once.
            deathTimer = 0;
        }

        while (deathTimer > 0)
        {
            if(reviveAd == false)
            {
                deathTimer -= Time.deltaTime;
            }
            reviveSlider.value = deathTimer;

            yield return null;
        }

        // A revive in progress, or isAlive already true again, means the run continues and
        // fullDeath stays false.
        if (ItemsFunctionality.instance.reviving == false && isAlive == false)
        {
            sData.flightsPQ++;

            // Setting fullDeath lets DeathBomb's results step begin.
            fullDeath = true;

            StagesController.instance.spawnObjOnGradient = false;
        }
    }

    private void DeathControll()
    {
        if (deathClickTimer < 0)
        {
            if (Input.GetMouseButton(0))
            {
                clickTime += Time.deltaTime;

                if (clickTime > 0.25f && restartedGame == false)
                {
                    AnimationController.instance.ControllSize(true);
                }

                if (clickTime > 1.2f && restartedGame == false)
                {
                    clickTime = 0;
                    RestartLevel();
                }
            }

            if (Input.GetMouseButton(0) == false)
            {
                AnimationController.instance.ControllSize(false);
            }

            if (Input.GetMouseButtonUp(0) == true && clickTime < 0.25f)
            {
                ExitMenu();
            }

            if (Input.GetMouseButtonUp(0) == true)
            {
                clickTime = 0;
            }
        }
        else
        {
            deathClickTimer -= Time.deltaTime;
        }
    }

    public void DeathBomb()
    {
        if (restarting == false)
        {
            // The balloon falls at 40 units/s until y -19; below that, the time spent at the
            // bottom is counted.
            if (balloon.transform.position.y > -19)
            {
                balloon.velocity = new Vector2(0, -40);
            }
            else
            {
                deathDropTimer += Time.deltaTime;

                // After 0.3 s at the bottom, play stops and the balloon is pinned at (0, -19) on
                // every step after.
                if (deathDropTimer >= 0.3f)
                {
                    gamePlay = false;
                    dieReady = true;
                    balloon.transform.position = new Vector2(0, -19);
                    balloon.velocity = Vector2.zero;

                }
            }
        }

        // Results are built only after the fall has ended and the revive window has closed with no
        // revive.
        if (dieReady == true && fullDeath == true)
        {
            ItemsFunctionality.instance.singleUse = true;

            if (questInfoSend == false)
            {
                flyingSpeed = 0;

                AnimationController.instance.smallBalloon.transform.position = new Vector2(0, -2);

                // Coin sums: with 40 run coins, bonus 1.5 and coinsCoef 2, coinsPQ becomes 60 and
                // coinsPR 120, with fractions dropped.
                float money = sData.coinsPR;

                sData.coinsPQ = (int)(sData.coinsPR * AnimationController.instance.gradientBonus);

                money *= AnimationController.instance.gradientBonus;
                money *= ShopManager.instance.moneyCoef;

                sData.coinsPR = (int)money;
                coinsText.text = sData.coinsPR.ToString();

                controllers.SetActive(false);
                IntDeath.SetActive(true);
                balloon.transform.position = new Vector2(0, -19);

                if (sData.starPR > 0)
                {
                    QuestManager.instance.smallBalloon.SetActive(false);
                }
                else
                {
                    QuestManager.instance.smallBalloon.SetActive(true);
                }

                // QuestInfoRefresh can add quest stars to starPR, so it has to run before PRinfo
                // moves starPR into the totals and clears it.
                QuestInfoRefresh();
                QuestManager.instance.ResetSinglesQuests();
                QuestManager.instance.CompleteQuestShow();
                QuestManager.instance.StarLvlChanger();
                PRinfo();
                // Closes this block until GamePlay clears the flag in the next run.
                questInfoSend = true;
                QuestManager.instance.questInfoUpdated = false;
                QuestManager.instance.questStarUpdated = false;
                IntGame.SetActive(false);
                IntRevive.SetActive(false);
            }

            // The rest of this step runs on every physics step while on the results screen.
            balloon.velocity = Vector2.zero;

            balloon.transform.rotation = Quaternion.identity;

            // The stored high score is an int: 260.7 stores 260, and later steps still find 260.7
            // above 260, so the label stays visible.
            if (score > sData.highScore)
            {
                sData.highScore = (int)score;
                highScoreText.gameObject.SetActive(true);
            }
            else
            {
                highScoreText.gameObject.SetActive(false);
            }

            deathScoreText.text = score.ToString("0") + "m";
        }
    }

    private void FuelDeath()
    {
        // Out of fuel, the balloon sinks 2 units/s from cruising height -5, so it dies about 7.5 s
        // later.
        if (balloon.transform.position.y < -20)
        {
            isAlive = false;
        }
    }

    public void QuestInfoRefresh()
    {
        // Rebuilds the three active quests from questIndexes, so this always reads quest slots 0
        // to 2.
        for (int i = 0; i < 3; i++)
        {
            QuestManager.instance.activeQuests[i] = QuestManager.instance.quests[QuestManager.instance.questIndexes[i]];
        }

        for (int i = 0; i < 3; i++)
        {
            // Called every frame of play, so each PQ counter holds only the progress since the
            // last call, and adding it builds the total.
            QuestObject quest = QuestManager.instance.activeQuests[i];

            if (quest.isCompleted == false)
            {
                switch (quest.id)
                {
                    case 1:
                        quest.currentAmount += sData.flightsPQ;
                        break;
                    case 2:
                        quest.currentAmountFloat += sData.distancePassedPQ;
                        break;
                    case 3:
                        quest.currentAmount += sData.swipesPQ;
                        break;
                    case 4:
                        quest.currentAmount += sData.coinsPQ;
                        break;
                    case 5:
                        quest.currentAmount += sData.reach2LocationPQ;
                        break;
                    case 6:
                        // Counts only at a final death that happens between 250 m and 300 m.
                        if (score > 250f && score < 300f && fullDeath == true)
                        {
                            quest.currentAmount += 1;
                        }
                        break;
                    case 7:
                        quest.currentAmount += sData.succGR1PQ;
                        break;
                    case 8:
                        // Set rather than added: this counter on Balloon is already a running
                        // total.
                        quest.currentAmount = Balloon.instance.nearBombs;
                        break;
                    case 9:
                        quest.currentAmount += sData.flightsPQ;
                        break;
                    case 10:
                        quest.currentAmountFloat += sData.distancePassedPQ;
                        break;
                    case 11:
                        quest.currentAmount += sData.nearBombPQ;
                        break;
                    case 1101:
                        quest.currentAmount += sData.succGR2PQ;
                        break;
                    case 12:
                        quest.currentAmount += sData.nearBombPQ;
                        break;
                    case 13:
                        quest.currentAmountFloat += sData.distancePassedPQ;
                        break;
                    case 14:
                        quest.currentAmountFloat += sData.distancePassedPQ;
                        break;
                    case 15:
                        quest.currentAmount += sData.nearBombPQ;
                        break;
                    case 16:
                        quest.currentAmount += sData.reach2LocationPQ + sData.reach3LocationPQ + sData.reach4LocationPQ;
                        break;
                    case 17:
                        quest.currentAmount += sData.succGRPQ;
                        break;
                    case 18:
                        quest.currentAmount += sData.coinsPQ;
                        break;
                    case 19:
                        if (score > 450f && score < 500f && fullDeath == true)
                        {
                            quest.currentAmount += 1;
                        }
                        break;
                    case 20:
                        quest.currentAmount = Balloon.instance.nearBombs;
                        break;
                }
            }

            // Either counter can complete a quest; int quests use currentAmount and distance
            // quests use currentAmountFloat.
            if (quest.currentAmount >= quest.requiredAmount || quest.currentAmountFloat >= quest.requiredAmount)
            {
                if (quest.isCompleted == false)
                {

                    if (quest.id == 8 || quest.id == 12 || quest.id == 15 || quest.id == 20)
                    {
                        Debug.Log("SETEDFALSE");
                        QuestManager.instance.isShowBombMiss = false;
                    }

                    quest.isActive = false;
                    quest.isCompleted = true;

                    AnimationController.instance.InGameCompleteQuest(quest);
                    // The pause-menu slot is found by slotId to show the completion mark there
                    // too.
                    GameObject targetSlot = Array.Find(QuestManager.instance.inPauseQuestSlots, slot => slot.GetComponent<QuestSlot>().slotId == quest.slotId);
                    targetSlot.GetComponent<QuestSlot>().completeImage.SetActive(true);
                    // Stars go into starPR; PRinfo moves them into starsGS after a final death.
                    sData.starPR += quest.starReward;
                }
            }
        }

        // Zeroing the per-frame counters here is what keeps the next call from adding the same
        // progress twice.
        sData.succGRPQ = 0;
        sData.succGR1PQ = 0;
        sData.succGR2PQ = 0;
        sData.succGR3PQ = 0;
        sData.succGR4PQ = 0;
        sData.coinsPQ = 0;
        sData.swipesPQ = 0;
        sData.reach2LocationPQ = 0;
        sData.reach3LocationPQ = 0;
        sData.reach4LocationPQ = 0;
        sData.reach5LocationPQ = 0;
        sData.bombExplodedPQ = 0;
        sData.nearBombPQ = 0;
        sData.distancePassedPQ = 0;
        sData.flightsPQ = 0;
        sData.nearPlanesPQ = 0;
    }

    public void PRinfo()
    {
        // The best in-a-row record is kept even when the run is not added to the totals.
        if (sData.maxNearBombInRowPR > sData.maxNearBombInRowGS)
        {
            sData.maxNearBombInRowGS = sData.maxNearBombInRowPR;
        }

        // Run totals go into the global stats and the coin wallet only after a final death;
        // otherwise they are just dropped.
        if (fullDeath == true)
        {
            sData.coinsEarnGS += sData.coinsPR;
            sData.nearBombGS += sData.nearBombPR;
            sData.successfulGradientPassedGS += sData.successfulGradientPassedPR;
            sData.distancePassedGS += sData.distancePassedPR;
            sData.nearPlanesGS += sData.nearPlanesPR;
            sData.flightsGS += 1;
            sData.starsGS += sData.starPR;
            sData.coinsGD += sData.coinsPR;

        }
        // Every per-run, per-quest and per-gradient counter is cleared, so the next run starts
        // from zero either way.
        sData.starPR = 0;
        sData.maxNearBombInRowPR = 0;
        sData.bombExplodedPR = 0;
        sData.distancePassedPR = 0;
        sData.successfulGradientPassedPR = 0;
        sData.nearBombPR = 0;
        sData.nearPlanesPR = 0;
        sData.coinsPR = 0;

        sData.succGRPQ = 0;
        sData.succGR1PQ = 0;
        sData.coinsPQ = 0;
        sData.swipesPQ = 0;
        sData.reach2LocationPQ = 0;
        sData.bombExplodedPQ = 0;
        sData.nearBombPQ = 0;
        sData.distancePassedPQ = 0;
        sData.flightsPQ = 0;
        sData.nearPlanesPQ = 0;

        sData.starPR = 0;
        sData.bombExplodedPQ = 0;

        sData.coinPickedUpPR_GR1 = 0;
        sData.doubleClicksPR_GR1 = 0;
        sData.successfulSecsPR_GR1 = 0;
        sData.timeForCompletePR_GR1 = 0;
        sData.windsBeforeCompletePR_GR1 = 0;

        sData.doubleClicksPR_GR2 = 0;
        sData.coinPickedUpPR_GR2 = 0;

        sData.coinPickedUpPR_GR3 = 0;
        sData.successfulSwipesPR_GR3 = 0;
        sData.possiblySwipesPR_GR3 = 0;
        sData.missedSwipesPR_GR3 = 0;
        sData.upSwipesPR_GR3 = 0;
        sData.rightSwipesPR_GR3 = 0;
        sData.downSwipesPR_GR3 = 0;
        sData.leftSwipesPR_GR3 = 0;
        sData.maxSuccessfulSwipesInRowPR_GR3 = 0;
        sData.withoutMissPR_GR3 = false;

        sData.successfulSwipesPR_GR4 = 0;
        sData.clicksPR_GR4 = 0;
        sData.unSeccessfulSwipesPR_GR4 = 0;
        sData.possiblySwipesPR_GR4 = 0;
        sData.coinPickedUpPR_GR4 = 0;
        sData.speedOfClickingPR_GR4 = 0;
    }

    public void BalloonsRotating()
    {
        // Tilt grows with sideways speed. Lerp clamps its t to 0..1, so velocity.x -25 gives 4.5
        // degrees, and full tilt of ±45 comes at 250.
        float tiltAngle = 0;

        if (balloon.velocity.x < 0)
        {
            tiltAngle = Mathf.Lerp(0, 45,(-balloon.velocity.x) / 250);
        }

        if (balloon.velocity.x > 0)
        {
            tiltAngle = Mathf.Lerp(0, -45, balloon.velocity.x / 250);
        }

        // When velocity.x is 0 the tilt stays 0, and the inner checks leave the rotation as it
        // was.
        if (tiltAngle != 0)
        {
            balloon.transform.rotation = Quaternion.Euler(0, 0, tiltAngle);
        }
        else
        {
            if (balloon.velocity.x < 0)
            {
                tiltAngle = Mathf.Lerp(tiltAngle, 0, balloon.velocity.x / 5);
                balloon.transform.rotation = Quaternion.Euler(0, 0, tiltAngle);


            }

            if (balloon.velocity.x > 0)
            {
                tiltAngle = Mathf.Lerp(tiltAngle, 0, -balloon.velocity.x / 5);
                balloon.transform.rotation = Quaternion.Euler(0, 0, tiltAngle);
            }
        }
    }


    private void FuelControll()
    {
        if (god == false && fuelMechanic == true)
        {
            // Fuel drains at flyingSpeed units per second: at speed 8 the slider loses 8 per
            // second.
            fuelHasSlider.value -= flyingSpeed * Time.deltaTime;
        }

        // Anything under 1 counts as empty and snaps to 0.
        if (fuelHasSlider.value < 1)
        {
            isFuel = false;
            fuelHasSlider.value = 0;
        }
        else
        {
            isFuel = true;
        }
    }

    private void yControllPosition()
    {
        if (isYControll == true && isFuel == true)
        {
            Vector2 pos = balloon.position;

            // Moves 0.4% of the remaining gap each frame, so 5 units off closes by 0.02 on the
            // first frame; how fast it settles depends on frame rate.
            pos.y = Mathf.Lerp(pos.y, yStartPos, 0.004f);

            balloon.position = pos;
        }
    }

    private void SwipeControll()
    {
        if (isSwipeBoost == true)
        {
            if (swipesCounter > 0)
            {
                // Only vertical swipes act; a move that is mostly sideways does nothing.
                if (Input.GetMouseButtonDown(0))
                {
                    fingerStart = Input.mousePosition;
                    fingerEnd = Input.mousePosition;
                }
                if (Input.GetMouseButton(0))
                {

                    fingerEnd = Input.mousePosition;

                    if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y))
                    {

                    }
                    else
                    {
                        //Top
                        if (((fingerEnd.y - fingerStart.y) > 35) && (swipedTop == false))
                        {
                            // The latch holds off more up boosts until BoostEnum or
                            // UnBoostEnumSpeed clears it.
                            swipedTop = true;
                            currentSwipeCounter--;
                            sData.swipesPQ++;
                            BoostTop();
                        }
                        //Bot
                        if (((fingerEnd.y - fingerStart.y) < -35) && (swipedBottom == false))
                        {
                            // The down latch is cleared only when UnBoostEnumBottom has brought
                            // the balloon back up to cruising height.
                            swipedBottom = true;
                            sData.swipesPQ++;
                            BoostBottom();
                        }

                    }

                    fingerStart = fingerEnd;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    fingerStart = Vector2.zero;
                    fingerEnd = Vector2.zero;
                }
            }
        }
    }

    private void SpeedControll()
    {
        if (isFuel == false)
        {
            // With downAcceleration at 2 the speed falls by 1 per second, while the balloon sinks
            // 2 units per second.
            flyingSpeed += -(downAcceleration - 1) * Time.deltaTime;

            Vector2 pos = balloon.transform.position;
            pos.y -= 2 * Time.deltaTime;
            balloon.transform.position = pos;
        }
    }

    public IEnumerator ST4Death()
    {
        // Stores the speed before it winds down, then slows by 0.05 per second; from 8 that takes
        // 160 s before death.
        normalSpeed = flyingSpeed;

        while (flyingSpeed > 0f)
        {
            flyingSpeed -= 0.05f * Time.deltaTime;
            yield return null;
        }

        isAlive = false;
    }

    void Fading()
    {
        Color color = animFading.GetComponent<Image>().color;
        // A start above 0 keeps FadingEnum from ending before the fade animation has begun.
        color.a = 0.01f;
        animFading.GetComponent<Image>().color = color;

        animFading.SetTrigger("NewFade");
        StartCoroutine(FadingEnum());
    }

    IEnumerator FadingEnum()
    {
        while (animFading.GetComponent<Image>().color.a > 0)
        {
            yield return null;
        }
        // The fade panel is turned off once its alpha reaches 0.
        animFading.gameObject.SetActive(false);
    }

    public void GamePlayPause()
    {
        IntPause.SetActive(true);
        QuestManager.instance.InGameQuestInfo();
        isPause = true;
        // isRestarting is true while paused and cleared by UnpauseFunc.
        isRestarting = true;
        // A scale of 0 stops physics and makes Time.deltaTime 0, so timers and coroutines here
        // stop moving.
        Time.timeScale = 0;

    }

    public void UnpauseFunc()
    {
        IntGamePlay.SetActive(true);
        IntPause.SetActive(false);
        // This method does not set Time.timeScale back from the 0 that GamePlayPause used.
        isPause = false;
        isRestarting = false;
        StartCoroutine(StagesController.instance.UnpauseTimer());
    }

    IEnumerator BoostEnum()
    {
        float timer = 0.1f;
        Vector2 velocity1 = balloon.velocity;
        // Up boost: the vertical speed starts at 10 and rises by 23 per second for 0.1 s, while
        // forward speed gains about 1.5.
        velocity1.y = 10;
        balloon.velocity = velocity1;

        // A gradient starting cuts the boost short.
        while (timer > 0 && StagesController.instance.isGradient == false)
        {
            flyingSpeed += 15f * Time.deltaTime;

            timer -= Time.deltaTime;

            Vector2 velocity = balloon.velocity;
            velocity.y += 23 * Time.deltaTime;
            balloon.velocity = velocity;
            yield return null;
        }



        // The latch is freed right away for the first up-swipe; after the second, it waits for
        // UnBoostEnumSpeed to end.
        if (currentSwipeCounter > 0)
        {
            swipedTop = false;
        }

        balloon.transform.rotation = Quaternion.Euler(0, 0, 0);
        Vector2 velocity2 = balloon.velocity;
        velocity2.y = 11;
        balloon.velocity = velocity2;
        // These two coroutines run in parallel: one for height, one for forward speed.
        StartCoroutine(UnBoostEnum());
        StartCoroutine(UnBoostEnumSpeed());
    }

    IEnumerator UnBoostEnumSpeed()
    {

        // Excess speed fades by 1 per second, so a 1.5 boost fades in about 1.5 s.
        while (flyingSpeed > currentSpeed)
        {
            flyingSpeed -= 1 * Time.deltaTime;
            yield return null;
        }

        // Once both up-swipes are used, they come back only after the speed has settled.
        if (currentSwipeCounter == 0)
        {
            currentSwipeCounter = 2;
            swipedTop = false;
        }
    }

    IEnumerator UnBoostEnum()
    {
        // Upward speed falls by 18 per second, so 11 reaches 0 in about 0.6 s; a gradient stops
        // this early.
        while (balloon.velocity.y > 0 && StagesController.instance.isGradient == false)
        {
            Vector2 velocity = balloon.velocity;
            velocity.y -= 18 * Time.deltaTime;
            balloon.velocity = velocity;
            yield return null;
        }

        Vector2 velocity1 = balloon.velocity;
        velocity1.y = 0;

        balloon.velocity = velocity1;

        // Then the balloon moves down 4 units/s to cruising height, alongside yControllPosition.
        while (balloon.transform.position.y > yStartPos)
        {
            Vector2 pos = balloon.transform.position;

            pos.y -= 4 * Time.deltaTime;

            balloon.transform.position = pos;

            yield return null;
        }
    }

    public void Gradien3Tap()
    {
    }

    public void BoostTop()
    {
        // Each boost, up or down, uses one of the run's swipes.
        swipesCounter--;
        StartCoroutine(BoostEnum());
    }

    public void BoostBottom()
    {
        swipesCounter--;
        StartCoroutine(BoostEnumBottom());
    }

    IEnumerator BoostEnumBottom()
    {
        float timer = 0.06f;
        Vector2 velocity1 = balloon.velocity;
        // Down boost: the vertical speed starts at -13 and falls by 23 per second for 0.06 s,
        // while forward speed drops about 0.9.
        velocity1.y = -13;
        balloon.velocity = velocity1;

        while (timer > 0 && StagesController.instance.isGradient == false)
        {
            flyingSpeed += -15f * Time.deltaTime;

            timer -= Time.deltaTime;

            Vector2 velocity = balloon.velocity;
            velocity.y += -23 * Time.deltaTime;
            balloon.velocity = velocity;
            yield return null;
        }

        balloon.transform.rotation = Quaternion.Euler(0, 0, 0);
        Vector2 velocity2 = balloon.velocity;
        velocity2.y = -11;
        balloon.velocity = velocity2;
        StartCoroutine(UnBoostEnumBottom());
        StartCoroutine(UnBoostEnumBottomSpeed());


    }

    IEnumerator UnBoostEnumBottomSpeed()
    {
        // Lost speed comes back at 1 per second until currentSpeed.
        while (flyingSpeed < currentSpeed)
        {
            flyingSpeed += 1 * Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator UnBoostEnumBottom()
    {
        // Downward speed eases by 14 per second, so -11 reaches 0 in about 0.8 s.
        while (balloon.velocity.y < 0 && StagesController.instance.isGradient == false)
        {
            Vector2 velocity = balloon.velocity;
            velocity.y += 14 * Time.deltaTime;
            balloon.velocity = velocity;
            yield return null;
        }

        Vector2 velocity1 = balloon.velocity;
        velocity1.y = 0;

        balloon.velocity = velocity1;

        // The balloon then rises 4 units/s back to cruising height before another down-swipe is
        // accepted.
        while (balloon.transform.position.y < yStartPos)
        {
            Vector2 pos = balloon.transform.position;

            pos.y += 4 * Time.deltaTime;

            balloon.transform.position = pos;

            yield return null;
        }

        swipedBottom = false;
    }

    private void CheckFlyingSpeed()
    {
        if (flyingSpeed > maxSpeed)
        {
            // The item start boost lets speed go past maxSpeed.
            if (ItemsFunctionality.instance.startBoost == false)
            {
                flyingSpeed = maxSpeed;
            }
        }
    }

    public void GodModeCheck()
    {
        // Mirrors the UI toggle; god mode stops fuel drain in FuelControll.
        if (toggleGod.isOn == true)
        {
            god = true;
        }
        else
        {
            god = false;
        }
    }

    public void ScoreChecked()
    {
        // Spawns when the score is within 0.1 m past a multiple of the spacing: with 7, score
        // 14.05 gives 0.05. A spacing of 0 makes the float remainder NaN, so nothing spawns.
        if (score % spawnRateObstacles < 0.1f && RandomSpawner.instance.isSpawn == true && canSpawnObstacle == true)
        {
            canSpawnObstacle = false;
            RandomSpawner.instance.SpawnRandomObstacle();
            // Blocks more spawns until the score is one meter past this one.
            StartCoroutine(WaitForCanSpawn(score));
        }

        // Fires once at each whole multiple of 50 m, such as score 100.3, and not during a
        // gradient.
        if ((int)score % 50 == 0 && canIncreaseSpeed == true && StagesController.instance.isGradient == false)
        {
            Debug.Log("SPEEDUP " + score);
            currentSpeed += speedIncreaseCoef;
            Debug.Log("Current spped = " + currentSpeed);

            canIncreaseSpeed = false;

            switch (StagesController.instance.currentStage)
            {
                case 1:

                    // Stage 1 from 8 with coefficient 0.5: at 50 m the target is 8.5 and the
                    // coefficient 1.0; at 100 m 9.5 and 1.5; at 150 m 11, so the coefficient drops
                    // to 0.2.
                    if (currentSpeed < 10)
                    {
                        speedIncreaseCoef += 0.5f;
                    }
                    else
                    {
                        speedIncreaseCoef = 0.2f;
                        spawnRateIncreaseCoef -= 0.1f;
                    }
                    break;
                case 2:

                    if (currentSpeed < 10.5)
                    {
                        speedIncreaseCoef += 0.35f;
                    }
                    else
                    {
                        speedIncreaseCoef = 0.25f;
                        spawnRateIncreaseCoef -= 0.15f;
                    }
                    break;
                case 3:


                    // Stage 3 grows harder until the spawn coefficient reaches about -1; the
                    // falling obstacle also gets heavier.
                    if (spawnRateIncreaseCoef > -1)
                    {
                        spawnRateIncreaseCoef -= 0.2f;
                        speedIncreaseCoef += 0.3f;
                        StagesController.instance.stageObstacles[2].GetComponent<Rigidbody2D>().gravityScale += 0.075f;
                    }
                    else
                    {
                        speedIncreaseCoef = 0.1f;
                    }


                    break;
                case 4:


                    if (spawnRateIncreaseCoef > -1)
                    {
                        spawnRateIncreaseCoef -= -0.15f;

                    }

                    if (currentSpeed < 10.5)
                    {
                        speedIncreaseCoef = 0.3f;

                    }

                    break;
                case 5:
                    if (currentSpeed < 12.5)
                    {
                        speedIncreaseCoef += 0.45f;
                        spawnRateIncreaseCoef -= 0.1f;
                    }

                    // Stage 5 slows the speed steps to 0.035 at 12.5 and above, while the spawn
                    // coefficient is still at least -1.6.
                    if (currentSpeed >= 12.5 && spawnRateIncreaseCoef >= -1.6f)
                    {
                        speedIncreaseCoef = 0.035f;
                        spawnRateIncreaseCoef -= 0.2f;
                    }

                    break;
            }

            // Ramps flyingSpeed to the new target over the next 25 m.
            StartCoroutine(IncreasingSpeed(currentSpeed));
        }

        // Starts a gradient at each multiple of pointForGradient while none is spawned; a value of
        // 0 would make the int remainder throw.
        if ((int)score % BgControllerGp.instance.pointForGradient == 0 && BgControllerGp.instance.spawned == false)
        {
            Debug.Log("PONIT");
            BgControllerGp.instance.gradientStart = true;
        }
    }

    IEnumerator WaitForCanSpawn(float startScore)
    {
        // Waits for one meter of score, not a span of time.
        while (score - startScore < 1)
        {
            yield return null;
        }

        canSpawnObstacle = true;
    }

    IEnumerator IncreasingSpeed(float increasedSpeed)
    {
        // Speed rises evenly over the next 25 m of score, not over time. For example, going from 8
        // to 9 adds 0.04 per meter. If a gradient starts, the ramp stops early and leaves the
        // speed where it is; a restart stops it too.
        float difference = (increasedSpeed - flyingSpeed) / 25;

        float startSpeed = flyingSpeed;

        float startScore = score;

        while (score - startScore < 25 && StagesController.instance.isGradient == false && restarting == false)
        {
            flyingSpeed = startSpeed + difference * (score - startScore);

            yield return null;
        }
        Debug.Log("SPEEDEND " + score);
        // The 25 m ramp has carried the score past the 50 m mark, so re-arming here cannot fire on
        // the same multiple.
        canIncreaseSpeed = true;
    }

    private void DoubleClickLeft()
    {
        // onPressedLeft raises this flag; it is taken here once per frame.
        if (leftTurnUp == true)
        {
            leftTurnUp = false;

            if (tappingLeft)
            {
                //Action on double-tap
                doubleTapLeft = true;
                tappingLeft = false;
            }
            else
            {
                tappingLeft = true;
                tapTime = duration;
            }
        }

        // Example: taps at 0 s and 0.3 s give a double tap; one tap alone gives a single tap 0.5 s
        // later.
        if (tappingLeft)
        {
            tapTime -= Time.deltaTime;

            if (tapTime <= 0)
            {
                tappingLeft = false;
                singleTap = true;
            }
        }
    }

    private void DoubleClickRight()
    {
        // Same as the left side, fed by onPressedRight.
        if (rightTurnUp)
        {
            rightTurnUp = false;

            if (tappingRight)
            {
                //Action on double-tap
                doubleTapRight = true;
                tappingRight = false;
            }
            else
            {
                tappingRight = true;
                tapTime = duration;
            }
        }

        if (tappingRight)
        {
            tapTime -= Time.deltaTime;

            if (tapTime <= 0f)
            {
                tappingRight = false;
                singleTap = true;
            }
        }
    }

    public void GamePlayStarted()
    {
        GameObject[] parts = GameObject.FindGameObjectsWithTag("PartOfRope");
        foreach (GameObject part in parts)
        {
            // Rope pieces and the windmill are removed after a delay of 3 s and 2 s.
            Destroy(part, 3);
        }

        Destroy(GameObject.FindGameObjectWithTag("Melnica"), 2);

        // The menu balloon is swapped for the gameplay balloon, placed 2.1 units higher with the
        // same rotation.
        Vector2 startPos = GameObject.FindGameObjectWithTag("StartBalloon").transform.position;

        Quaternion rotation = GameObject.FindGameObjectWithTag("StartBalloon").transform.rotation;
        Destroy(GameObject.FindGameObjectWithTag("StartBalloon"));

        balloon.transform.position = startPos + new Vector2(0f, 2.1f);

        balloon.transform.rotation = rotation;

        balloon.gameObject.SetActive(true);

        TapToFlyText.gameObject.SetActive(false);

        highScoreTextMenu.gameObject.SetActive(false);

        // Puts the tap-to-fly text back to full size and full alpha for its next showing.
        TapToFlyText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Color colorAlpha = TapToFlyText.color;
        colorAlpha.a = 1;
        TapToFlyText.color = colorAlpha;

        bool gadget = false;

        // Every matching gadget is assigned in turn, so the last match in shopItems becomes the
        // active one.
        foreach (ShopItemObject item in ShopManager.instance.shopItems)
        {
            if (ShopManager.instance.itemsStatus[item.id] == 2 && item.gadget == true && item.gameUsable == true)
            {
                gadget = true;
                Debug.Log(item.name);
                ItemsFunctionality.instance.activeGadget = item;
                ItemsFunctionality.instance.ItemUseBtnInGame.SetActive(true);
                ItemsFunctionality.instance.ItemUseBtnInGame.GetComponent<Image>().sprite = item.inGamaBtnImage;
            }
        }

        if (gadget == false)
        {
            ItemsFunctionality.instance.ItemUseBtnInGame.SetActive(false);
        }

        // Raising click makes the next physics step start PreGamePlay.
        click = true;
    }

    public void ItemsPrepareLook()
    {
        ItemsFunctionality.instance.ItemFunction(2);
    }

    public void ItemsInGame()
    {
    }

    public void ItemsActivateOnce()
    {
        // Runs once per run from PreGamePlay while singleItemUsed is false, then updates
        // single-item counts.
        ItemsFunctionality.instance.ItemFunction(22);
        ItemsFunctionality.instance.ItemFunction(23);
        ItemsFunctionality.instance.ItemFunction(24);
        ItemsFunctionality.instance.ItemFunction(25);
        ItemsFunctionality.instance.ItemFunction(1);
        ItemsFunctionality.instance.ItemFunction(20);
        ItemsFunctionality.instance.ItemFunction(21);
        ShopManager.instance.CheckSingleItemsAmount();
    }


    public void IsBreakSpeed()
    {
        readyToBreakSpeed = true;
    }

    public void NotBreakSpeed()
    {
        readyToBreakSpeed = false;
    }
    public void onPressedLeft()
    { 
      // Marks a finished left tap for DoubleClickLeft to handle this frame.
      leftTurnUp = true;
    }
    public void onPressedRight()
    {
      rightTurnUp = true;
    }


    public void onPressLeft()
    {
        if (StagesController.instance.isMoving == true)
        {
            // The int cast truncates, so any velocity.x between -1 and 1 counts as 0. At 0.8 the
            // velocity is set to -2; at 5 it drops to about 2.78, still moving right.
            if ((int)balloon.velocity.x <= 0)
            {
                Vector2 velo = balloon.velocity;
                velo.x = -2;
                balloon.velocity = velo;
            }
            else
            {
                Vector2 velo = balloon.velocity;
                velo.x = balloon.velocity.x / 1.8f;
                balloon.velocity = velo;
            }

            // The flag stays true until onReleaseLeft clears it.
            leftturn = true;
        }
    }

    public void onReleaseLeft()
    {
        leftturn = false;
    }

    public void onPressRight()
    {
        if (StagesController.instance.isMoving == true)
        {
            // Mirror of onPressLeft: stopped or rightward motion becomes +2, and leftward motion
            // is cut by 1.8.
            if ((int)balloon.velocity.x >= 0)
            {
                Vector2 velo = balloon.velocity;
                velo.x = 2;
                balloon.velocity = velo;
            }
            else
            {
                Vector2 velo = balloon.velocity;
                velo.x = balloon.velocity.x / 1.8f;
                balloon.velocity = velo;
            }

            rightturn = true;
        }
    }

    public void onReleaseRight()
    {
        rightturn = false;
    }

    public void RestartLevel()
    {
        isPause = false;
        controllers.SetActive(false);
        // Teardown starts here: gameplay UI, level objects and stage state are cleared without
        // reloading the scene.
        AnimationController.instance.gradientMultiplier.SetBool("Hide", true);

        StagesController.instance.spawnObjOnGradient = false;
        QuestManager.instance.CompleteQuestsAfterGame();

        {
            // Each block removes every object with its tag; the single-object tags further down
            // remove only the first one found.
            GameObject[] targets = GameObject.FindGameObjectsWithTag("QuestComplete");
            for (var i = 0; i < targets.Length; i++)
            {
                targets[i].SetActive(false);
            }
        }

        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("NearBomb");
            for (var i = 0; i < targets.Length; i++)
            {
                Destroy(targets[i]);
            }
        }

        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Coins");
            for (var i = 0; i < targets.Length; i++)
            {
                Destroy(targets[i]);
            }
        }

        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("OtherStuff");
            for (var i = 0; i < targets.Length; i++)
            {
                Destroy(targets[i]);
            }
        }

        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Gradient2");
            for (var i = 0; i < targets.Length; i++)
            {
                Destroy(targets[i]);
            }
        }

        StagesController.instance.timerText.gameObject.SetActive(false);
        StagesController.instance.GR4_FunText.gameObject.SetActive(false);
        StagesController.instance.GR4_FunText.text = string.Empty;
        StagesController.instance.GR4_CounterText.gameObject.SetActive(false);
        Destroy(GameObject.FindGameObjectWithTag("GR4_Object"));
        Destroy(GameObject.FindGameObjectWithTag("GR3_Object"));

        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Arrow");
            for (var i = 0; i < targets.Length; i++)
            {
                Destroy(targets[i]);
            }
        }

        Destroy(GameObject.FindGameObjectWithTag("Wind"));
        Destroy(GameObject.FindGameObjectWithTag("BalanceObj"));
 


        Destroy(GameObject.FindGameObjectWithTag("NearPlane1"));
        Destroy(GameObject.FindGameObjectWithTag("Stage1PlaneIndicator"));
        Destroy(GameObject.FindGameObjectWithTag("MeteoritRainST3"));
        Destroy(GameObject.FindGameObjectWithTag("StageObstacle4"));

        Destroy(GameObject.FindGameObjectWithTag("GR3_Object"));
        Destroy(GameObject.FindGameObjectWithTag("StageObstacle5"));

        Destroy(GameObject.FindGameObjectWithTag("StarsST5"));


        foreach (GameObject complete in QuestManager.instance.completeQuestSlots)
        {
            complete.SetActive(false);
        }

        foreach (GameObject slot in QuestManager.instance.inPauseQuestSlots)
        {
            slot.GetComponent<QuestSlot>().completeImage.SetActive(false);
        }

        AnimationController.instance.smallBalloon.SetActive(false);
        AnimationController.instance.smallBalloon.transform.localScale = new Vector3(1f, 1f, 1f);
        AnimationController.instance.smallBalloon.GetComponent<Image>().color = Color.white;

        StagesController.instance.BoxesGR3.SetActive(false);
        // An active object with this tag must exist, or this line throws.
        GameObject.FindGameObjectWithTag("GR3_MovePart").transform.position = new Vector2(-5.5f, 11);

        // While set, DeathBomb skips the fall and any speed ramp still running stops.
        restarting = true;
        Time.timeScale = 1;
        BgControllerGp.instance.gradientStart = false;
        BgControllerGp.instance.spawned = false;
        Debug.Log("Restart");
        // The score is cleared before PRinfo. After a full death the death screen has already added
        // the run to the global stats, so it is saved here, as ExitMenu does, and PRinfo only clears.
        score = 0;
        if (fullDeath == true)
        {
            DataControll.instance.Save();
        }
        fullDeath = false;
        PRinfo();
        QuestManager.instance.UncompleteQuestsWhenExitGame();

        //stages reset
        // The last run's stage and challenge coroutines end here, with the approach that the
        // backgrounds started, and the flags that they would have cleared are cleared.
        StagesController.instance.StopAllCoroutines();
        foreach (GameObject bg in bgs)
        {
            bg.GetComponent<RepeatingBg>().StopAllCoroutines();
        }
        StagesController.instance.gradient1BalanceObjSpawned = false;
        StagesController.instance.gradient2BombsSpawned = false;
        // Flags and counters go back to their starting values for the next attempt.
        StagesController.instance.gradient4NeedMove = true;
        StagesController.instance.gradientChallangeCompleted = false;
        StagesController.instance.arrowAllowed = true;
        StagesController.instance.isWindy = false;
        StagesController.instance.windChoosen = false;
        StagesController.instance.meteoritRainSpawned = false;
        StagesController.instance.siavoSpawnedST4 = false;
        StagesController.instance.isGradient = false;
        StagesController.instance.onGradient = false;
        StagesController.instance.GR3_Coef = 1;
        StagesController.instance.spawnObjOnGradient = false;
        StagesController.instance.planeAllowed = true;

        //Stage 4 reset
        StagesController.instance.GR4_currentX = 0;
        StagesController.instance.GR4_currentFun = 0;
        StagesController.instance.GR4_swipes = 0;
        StagesController.instance.gradient4ObjSpawned = false;
        StagesController.instance.swipes4Gradient = 15;

        StagesController.instance.needTimerForBalance1 = 8;

        StagesController.instance.maxSuccSwipesGR3 = 0;
        StagesController.instance.gradient3ArrowSpawned = false;
        BoxesController boxes = StagesController.instance.BoxesGR3.GetComponent<BoxesController>();
        // Only the first box level stays shown, and all box fills are set to 0.
        boxes.currentBox = 0;
        boxes.currentLvl = 0;
        foreach (Slider box in boxes.boxes)
        {
            box.value = 0;
        }
        for (int i = 0; i < boxes.boxLevels.Length; i++)
        {
            boxes.boxLevels[i].SetActive(i == 0);
        }

        StagesController.instance.reach2Location = false;
        StagesController.instance.reach500m = false;


        StagesController.instance.dieBecausePlaneOnce = false;
        StagesController.instance.dieBecausePlane = false;
        StagesController.instance.plane1Timer = 0;
        StagesController.instance.timerCoinSpawn = 0;
        // Every restart starts again from stage 1 and gradient 0.
        StagesController.instance.currentStage = 1;
        StagesController.instance.currentGradient = 0;
        RandomSpawner.instance.obstacleCounter = 0;
        BgControllerGp.instance.counter = 0;

        //badges
        QuestManager.instance.currentComplete = 0;

        StagesController.instance.coinSpawnTime = 10;


        ShopManager.instance.moneyCoef = 1;
        ItemsFunctionality.instance.singleItemUsed = false;
        // Per-run values go back to the same numbers as the field defaults.
        swipesCounter = 200;
        speedIncreaseCoef = 0.5f;
        spawnRateIncreaseCoef = 0f;
        AnimationController.instance.gradientBonus = 1;
        AnimationController.instance.currentGradientBonus = 0;
        AnimationController.instance.gradientBonusSlider.value = 1;

        foreach (var gradientBonus in AnimationController.instance.gradientBonuses)
        {
            gradientBonus.SetBool("Hide", true);
        }

        foreach (GameObject tutor in StagesController.instance.tutorials)
        {
            tutor.GetComponent<TutorialsControll>().showed = false;
        }

        QuestManager.instance.questCoinsDeath.transform.localPosition = new Vector2(-494, 90);
        // This lasts only until the next physics step: click is set below, and PreGamePlay turns
        // it back to true.
        isAlive = false;
        leftturn = false;
        rightturn = false;
        preGamePlay = false;
        isRestarting = false;
        gamePlay = false;
        dieReady = false;
        StagesController.instance.isMoving = false;
        // One revive is available again.
        reviveCounter = 1;
        sData.starPR = 0;

        balloon.velocity = Vector2.zero;

        bgs[0].transform.position = new Vector2(0, 16);
        bgs[0].GetComponent<SpriteRenderer>().sprite = BgControllerGp.instance.sprites[10];
        bgs[1].transform.position = new Vector2(0, 80);
        bgs[1].GetComponent<SpriteRenderer>().sprite = BgControllerGp.instance.sprites[0];
        // A fresh menu background is placed under BgCanvas.
        Instantiate(menuBg, BgCanvas.transform);

        // Placed below cruising height so PreGamePlay can do the launch climb again.
        balloon.transform.position = new Vector2(0, -8);
        SpawnMelnica();

        IntDeath.SetActive(false);
        IntPause.SetActive(false);
        IntGame.SetActive(true);


        foreach (var star in AnimationController.instance.gradientBonuses)
        {
            star.gameObject.SetActive(true);
            star.SetBool("Hide", true);
        }

        click = true;
        // restartedGame skips menu gusts; with click set, the launch starts at once without
        // GamePlayStarted.
        restartedGame = true;
    }

    public void ExitMenu()
    {
        Debug.Log("Exit");
        QuestManager.instance.ResetSinglesQuests();
        // Single-run data is saved whichever path is taken.
        DataControll.instance.SaveSingle();

        QuestManager.instance.tutorCounter = 0;

        // After a final death the run is already in the totals, so it is saved. Otherwise quest
        // progress is undone and the run data is dropped by PRinfo, which adds nothing while
        // fullDeath is false.
        if (fullDeath == true)
        {
            QuestManager.instance.CompleteQuestsAfterGame();
            DataControll.instance.Save();
        }
        else
        {
            QuestManager.instance.UncompleteQuestsWhenExitGame();
            PRinfo();
        }

        // Reloads scene 0, so Awake and Start run again on a fresh controller.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

}
