/*
 * Runs a five-stage flight and the four timed gradient challenges between stages, through one
 * scene-wide instance. Each frame, StageChanger starts a gradient's three score-driven coroutines
 * once isGradient is set and the background counter is even. StageContoller then applies the
 * current stage's spawn rate, hazards and coin timing, or, once onGradient is true, runs the
 * routine of the current gradient. GradientStartPos slows the balloon into its parking spot and
 * sets onGradient and spawnObjOnGradient. The OnGradient coroutines end spawning, judge the result
 * and move to the next stage as the score climbs 24 and 25 units past the start. Tutorials freeze
 * time through WaitForCloseTutor and resume through CloseTutorial and UnpauseTimer, while run
 * statistics are counted into sData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Many bool fields below act as once-only latches: a routine sets one when it spawns something,
/// and a coroutine or OnGradientExit clears it, so the same spawn does not repeat every frame.
/// </summary>
public class StagesController : MonoBehaviour
{
    /// <summary>
    /// Statistics sink: location reach counts, gradient successes, swipe hits and misses, gradient
    /// 1 timing and best swipe streaks are all added to it here.
    /// </summary>
    public StatisticsData sData;

    /// <summary>
    /// Set in Awake; a second controller destroys its own GameObject, so other scripts reach the
    /// surviving one through this static.
    /// </summary>
    public static StagesController instance;

    //Stage 1
    public GameObject[] stageObstacles;
    public GameObject[] coinStyles1;
    public GameObject[] coinStyles2;
    public GameObject[] coinStyles3;
    public GameObject[] coinStyles4;
    public GameObject[] coinStyles5;
    /// <summary>
    /// Player body; the gradient code zeroes its velocity and rotation, and GradientStartPos moves
    /// its transform directly instead of using forces.
    /// </summary>
    public Rigidbody2D balloon;
    /// <summary>
    /// Indexed by tutorCounter: 0 and 1 are the stage 1 tutorials, 2 to 5 belong to gradients 1 to
    /// 4 and 6 to the plane warning. The showed and dontShowAgain flags are written on these array
    /// elements, not on the spawned copies.
    /// </summary>
    public GameObject[] tutorials;
    /// <summary>
    /// Parent for the spawned tutorial and active only while one is open; CloseTutorial switches it
    /// off again.
    /// </summary>
    public GameObject IntTutorial;
    public GameObject blurTutorials;
    public GameObject Stage1Plane;
    public GameObject balanceObj;
    /// <summary>
    /// Both are looked up by tag on every frame of Gradient1, so the fields always hold the objects
    /// of the current balance object.
    /// </summary>
    [HideInInspector]
    public GameObject balanceIndicator;
    [HideInInspector]
    public GameObject balanceZone;
    public GameObject planeIndicator;
    public GameObject wind;
    public GameObject LeftArrowWind1;
    public GameObject RightArrowWind1;

    /// <summary>
    /// Shows gradient 1's remaining balance time, then "Completed", or the leftover time with
    /// "Losed" when the gradient ends unfinished.
    /// </summary>
    public Text timerText;

    //Special Values
    public Toggle tutorToggle;
    /// <summary>
    /// Counts down in UnpauseTimer before time resumes after a tutorial.
    /// </summary>
    public GameObject timerUnpauseText;

    //Gradient 2
    public GameObject GR2_Triple;
    public GameObject GR2_Double;

    //Stage 3
    public GameObject meteoritRainST3;

    //Gradient 3
    public GameObject[] GR3Arrows;
    public GameObject GR3Object;

    /// <summary>
    /// Four prefabs indexed by direction: 0 up, 1 right, 2 down, 3 left, the same codes that
    /// Gradient3Swipe writes to gradient3SwipeDirection.
    /// </summary>
    public GameObject[] gradient3Arrows;
    /// <summary>
    /// The arrow that Gradient3SwipeAnim slides and fades.
    /// </summary>
    public GameObject gradient3CurrentArrow;

    //Gradient 4
    public Sprite[] GR4_sizes;
    /// <summary>
    /// The bar that ZoneMoving shifts sideways and Gradient4Swipe tests against x 0; it is found by
    /// tag right after GR4_Object is spawned.
    /// </summary>
    public GameObject GR4_moving;
    public GameObject GR4_Object;
    public GameObject GR4_GameObject;

    /// <summary>
    /// Box row used during gradient 3; OnGradientLogic hides it when the gradient ends.
    /// </summary>
    public GameObject BoxesGR3;

    //Stage 4
    public bool rainEnabled;
    public GameObject[] siavoTypes;
    public bool siavoEnabled;
    /// <summary>
    /// Latch kept true while a WaitBeforeSiavoSpawn attempt is pending, so stage 4 runs one attempt
    /// at a time.
    /// </summary>
    public bool siavoSpawnedST4;
    public GameObject starsST5;
    public bool starsEnabled;

    [HideInInspector]
    private float gradientSpeed = 0.7f;

    //Gradient 3
    [HideInInspector]
    public float GR3_Coef = 1;
    public int GR3_Money = 2;

    public Text GR4_FunText;
    public Text GR4_CounterText;

    /// <summary>
    /// Lets each gradient 3 release be judged once: holding the button sets it, and judging a swipe
    /// clears it.
    /// </summary>
    public bool showResult = true;
    public bool indicatorShowed = true;

    public bool isArrowGradient3 = true;
    public bool missedCounterGradient3 = true;
    /// <summary>
    /// Gate for plane spawns in PlaneLife; every stage case in StageContoller clears it each frame,
    /// and Stage1PlaneFlying sets it again after a pass.
    /// </summary>
    public bool planeAllowed = true;

    public string arrowName;

    /// <summary>
    /// Praise labels indexed by GR4_currentFun, from 0 to 4.
    /// </summary>
    string[] GR4_funLevels = { "Nice!", "Cool!", "Perfect!", "Super!", "GOD" };

    /// <summary>
    /// One-based stage number; NormalizeSpeedBeforeStage indexes stagesSpeeds with currentStage -
    /// 1, so stages 1 to 5 have a speed.
    /// </summary>
    public int currentStage = 1;

    public Text gradient4CounterText;
    /// <summary>
    /// isGradient asks for a gradient and stays set through its approach; onGradient is only true
    /// while the balloon is parked and the challenge runs.
    /// </summary>
    public bool isGradient;
    public bool onGradient;
    public bool isMoving;

    /// <summary>
    /// Seconds of balance still needed in gradient 1; once it falls to zero or below, Gradient1
    /// marks the challenge done.
    /// </summary>
    public float needTimerForBalance1 = 8;

    /// <summary>
    /// Where the balloon is parked during a gradient; GradientStartPos eases it here and then snaps
    /// it exactly.
    /// </summary>
    Vector3 gradientStartPosition = new Vector3(0, -7.5f, 0);
    float yStageStartPosition = -3.5f;

    float gradientTimer = 6;

    /// <summary>
    /// Index of the open tutorial, -1 before any has opened; ForeverSkipTotorial uses it to index
    /// both tutorials and QuestManager.tutorialsStatus.
    /// </summary>
    public int tutorCounter = -1;
    /// <summary>
    /// Handshake between the close button and WaitForCloseTutor: SkipTutorial sets it and the
    /// coroutine clears it on use.
    /// </summary>
    public bool closeTutor;

    /// <summary>
    /// 1 means the plane enters from the right and flies left, 2 the mirror case. For randIntWind1,
    /// 1 gives the right arrow and unrotated wind, 2 the left arrow and wind turned 180°.
    /// </summary>
    int randIntPlane1 = 1;
    int randIntWind1 = 1;
    int randIntIndicator1 = 1;

    public bool gradientStarted;

    /// <summary>
    /// Gates gradient 1's wind cycle: it is cleared when an arrow spawns and set again in
    /// WaitBeforeDestroyWind. One cycle lasts about 0.2 + 1 + 2 = 3.2 s of scaled time.
    /// </summary>
    public bool arrowAllowed = true;
    /// <summary>
    /// Cleared while ZoneMoving runs, so only one movement of the gradient 4 bar is under way at a
    /// time.
    /// </summary>
    public bool gradient4NeedMove = true;
    /// <summary>
    /// Hits still needed in gradient 4; a hit lowers it by one and a miss adds 2 per current fun
    /// level.
    /// </summary>
    public int swipes4Gradient = 15;

    public bool sideChoosen;
    public bool coinSpawned;

    public bool gradientChallangeCompleted;
    /// <summary>
    /// True while the gradient 4 bar's centre lies within half its collider width of x 0;
    /// Gradient4Swipe recomputes it each frame.
    /// </summary>
    [HideInInspector]
    public bool gradient4InHitWindow;
    public bool gradient3ArrowSpawned;
    public bool gradient3NeedMove;
    /// <summary>
    /// False while the gradient 3 part slides in or out, so swipes are ignored during the slide.
    /// </summary>
    public bool gradient3CanSwipe;
    /// <summary>
    /// True from when the balloon is parked until the score is 24 units past the gradient start;
    /// the gradient routines only spawn objects or take swipes while it is set.
    /// </summary>
    public bool spawnObjOnGradient;

    /// <summary>
    /// GR4_currentFun is the difficulty level from 0 to 4 and GR4_currentX the hit streak within
    /// it; five hits in a row raise the level.
    /// </summary>
    public int GR4_currentFun;
    public int GR4_currentX;
    public int GR4_swipes;
    public float timerGR3;
    public int gradient4Counter;

    //Stage 2
    public bool GR2BombTouched = false;

    //All
    public int currentGradient;
    public int clickCounterGR4;

    //Stage Change
    public float startScore;

    //Stages Speeds
    public float[] stagesSpeeds = new float[5] { 8.5f, 9.5f, 8f, 11.5f, 10.5f };
    /// <summary>
    /// Seconds of active spawning before the next coin wave; it starts at 0, so the first wave
    /// follows soon after stage 1 starts.
    /// </summary>
    public float coinSpawnTime;

    /// <summary>
    /// Current run of correct gradient 3 swipes; a wrong swipe saves it to sData if it beats the
    /// record, then resets it.
    /// </summary>
    public short maxSuccSwipesGR3 = 0;

    //Secret Values
    private Vector2 fingerEnd;
    private Vector2 fingerStart;
    /// <summary>
    /// Signed speed of the gradient 4 bar in units per second; a negative value moves it left.
    /// </summary>
    public float moveForce;
    [HideInInspector]
    public float timerCoinSpawn = 0;
    /// <summary>
    /// Counts the one-second pause between the spawner stopping and the coins appearing.
    /// </summary>
    float timerCoinGap;
    float gradient4time = 0;
    float gradient4Distance = 0;

    int gradient4RandSide;
    public float plane1Timer;
    public float plane1TimeSpawn = 0;
    float stage1PlaneIndicatorPosX = 0;
    float stage1PlanePosX = 0;
    float stage1PlaneSpeed = 0;
    int gradient3SwipeDirection;
    private int gradient3RandArrow;

    /// <summary>
    /// Makes CoinSpawnControll stop the random spawner only once per coin cycle.
    /// </summary>
    bool coinGap;

    public bool gradient1BalanceObjSpawned;
    public bool gradient2BombsSpawned;

    public bool isWindy;
    public bool windChoosen;

    bool gradient3EndObstacleSpawned;
    bool gradientStartPosReached;
    public bool gradient4ObjSpawned;

    /// <summary>
    /// One swipe per touch: the first qualifying move sets the latch, and release clears it.
    /// </summary>
    bool gradient4Swipped;
    bool gradient3Swipped;

    public bool meteoritRainSpawned;

    public bool secondTutor = false;

    public bool rightSwipeGR3;

    public bool reach2Location;
    public bool reach3Location;
    public bool reach4Location;
    public bool reach5Location;
    public bool reach500m;
    public bool dieBecausePlane;
    public bool dieBecausePlaneOnce;

    //Awake()
    void Awake()
    {
        // The first instance becomes the singleton; a duplicate removes its whole GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
            Destroy(gameObject);
        Debug.Log(Application.persistentDataPath);
    }

    /// <summary>
    /// StageChanger runs first, so a gradient that starts this frame has already stopped the random
    /// spawner when StageContoller runs.
    /// </summary>
    void Update()
    {
        StageChanger();
        StageContoller();

    }

    /// <summary>
    /// The stage branch runs only during play with no gradient; the gradient branch only while
    /// onGradient. While isGradient is set but the balloon is not yet parked, neither branch runs.
    /// </summary>
    void StageContoller()
    {
        if (GameController.instance.gamePlay && !isGradient)
        {
            // Held false between gradients, so only GradientStartPos can turn spawning on for the
            // next one.
            spawnObjOnGradient = false;
            switch (currentStage)
            {
                case 1:
                    {
                        // The intro tutorial opens once: its showed flag is set on the prefab, and
                        // WaitForCloseTutor freezes time until it is closed.
                        if (!tutorials[0].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[0].GetComponent<TutorialsControll>().showed)
                        {
                            IntTutorial.SetActive(true);
                            Instantiate(tutorials[0], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                            tutorials[0].GetComponent<TutorialsControll>().showed = true;
                            tutorCounter = 0;
                            StartCoroutine(WaitForCloseTutor());
                        }
                        // If the intro tutorial is off for good and none has opened yet, stage 1
                        // goes straight to the second tutorial.
                        if (tutorials[0].GetComponent<TutorialsControll>().dontShowAgain && tutorCounter == -1)
                        {
                            secondTutor = true;
                        }
                        // One-shot request, cleared at once; CloseTutorial also sets it after the
                        // intro tutorial is closed.
                        if (secondTutor)
                        {
                            secondTutor = false;
                            if (!tutorials[1].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[1].GetComponent<TutorialsControll>().showed)
                            {
                                IntTutorial.SetActive(true);
                                tutorCounter = 1;
                                Instantiate(tutorials[1], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                                tutorCounter = 1;
                                tutorials[1].GetComponent<TutorialsControll>().showed = true;
                                StartCoroutine(WaitForCloseTutor());
                            }
                        }
                        GameController.instance.isSwipeBoost = true;
                        GameController.instance.fuelMechanic = false;
                        planeAllowed = false;
                        // Base interval plus the shared increase coefficient; with a coefficient
                        // of 0.5 stage 1 uses 3.7.
                        GameController.instance.spawnRateObstacles = 3.2f + GameController.instance.spawnRateIncreaseCoef;
                        CoinSpawnControll();
                        break;
                    }
                case 2:
                    {
                        // Each reach counter goes up once for this controller's lifetime, guarded
                        // by its reachNLocation flag.
                        if (!reach2Location)
                        {
                            reach2Location = true;
                            sData.reach2LocationPQ++;
                        }
                        GameController.instance.isSwipeBoost = true;
                        GameController.instance.spawnRateObstacles = 3f + GameController.instance.spawnRateIncreaseCoef;
                        planeAllowed = false;
                        CoinSpawnControll();
                        break;
                    }
                case 3:
                    {
                        if (!reach3Location)
                        {
                            reach3Location = true;
                            sData.reach3LocationPQ++;
                        }
                        // Starts a rain cycle whenever none is pending or alive.
                        MeteoritControll();
                        planeAllowed = false;
                        GameController.instance.spawnRateObstacles = 3.5f + GameController.instance.spawnRateIncreaseCoef;
                        GameController.instance.isSwipeBoost = true;
                        CoinSpawnControll();
                        break;
                    }
                case 4:
                    {
                        if (!reach4Location)
                        {
                            reach4Location = true;
                            sData.reach4LocationPQ++;
                        }
                        planeAllowed = false;
                        GameController.instance.spawnRateObstacles = 4.5f + GameController.instance.spawnRateIncreaseCoef;
                        // Starts a new Siavo attempt whenever none is pending.
                        SiavoControll();
                        CoinSpawnControll();
                        break;
                    }
                case 5:
                    {
                        if (!reach5Location)
                        {
                            reach5Location = true;
                            sData.reach5LocationPQ++;
                        }
                        planeAllowed = false;
                        CoinSpawnControll();
                        GameController.instance.spawnRateObstacles = 3.8f + GameController.instance.spawnRateIncreaseCoef;
                        GameController.instance.isSwipeBoost = true;
                        break;
                    }
            }
        }
        if (onGradient)
        {
            // If the gradient was skipped by an item, the challenge code does not run and speed is
            // pulled toward 25 instead.
            if (!ItemsFunctionality.instance.gradientSkiped)
            {
                // Vertical control is switched off for the whole gradient.
                GameController.instance.isYControll = false;
                switch (currentGradient)
                {
                    case 1:
                        {
                            if (!tutorials[2].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[2].GetComponent<TutorialsControll>().showed)
                            {
                                IntTutorial.SetActive(true);
                                Instantiate(tutorials[2], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                                tutorials[2].GetComponent<TutorialsControll>().showed = true;
                                tutorCounter = 2;
                                StartCoroutine(WaitForCloseTutor());
                            }
                            planeAllowed = false;
                            // Gradient 1 blocks random spawns and swipe boosts every frame while
                            // it runs.
                            RandomSpawner.instance.isSpawn = false;
                            GameController.instance.isSwipeBoost = false;
                            Gradient1();
                            break;
                        }
                    case 2:
                        {
                            if (!tutorials[3].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[3].GetComponent<TutorialsControll>().showed)
                            {
                                IntTutorial.SetActive(true);
                                Instantiate(tutorials[3], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                                tutorials[3].GetComponent<TutorialsControll>().showed = true;
                                tutorCounter = 3;
                                StartCoroutine(WaitForCloseTutor());
                            }
                            Gradient2();
                            RandomSpawner.instance.isSpawn = false;
                            GameController.instance.isSwipeBoost = false;
                            break;
                        }
                    case 3:
                        {
                            if (!tutorials[4].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[4].GetComponent<TutorialsControll>().showed)
                            {
                                IntTutorial.SetActive(true);
                                Instantiate(tutorials[4], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                                tutorials[4].GetComponent<TutorialsControll>().showed = true;
                                tutorCounter = 4;
                                StartCoroutine(WaitForCloseTutor());
                            }
                            Gradient3();
                            // Any stage 3 meteor rain is removed on every frame of gradient 3.
                            Destroy(GameObject.FindGameObjectWithTag("MeteoritRainST3"));
                            GameController.instance.isSwipeBoost = false;
                            isMoving = false;
                            RandomSpawner.instance.isSpawn = false;
                            // The balloon is kept upright and still on each frame of gradient 3.
                            balloon.transform.rotation = Quaternion.Euler(Vector3.zero);
                            balloon.velocity = Vector2.zero;
                            break;
                        }
                    case 4:
                        {
                            if (!tutorials[5].GetComponent<TutorialsControll>().dontShowAgain && !tutorials[5].GetComponent<TutorialsControll>().showed)
                            {
                                IntTutorial.SetActive(true);
                                Instantiate(tutorials[5], Vector2.zero, Quaternion.identity, IntTutorial.transform);
                                IntTutorial.SetActive(true);
                                tutorials[5].GetComponent<TutorialsControll>().showed = true;
                                tutorCounter = 5;
                                // Only this tutorial branch stops the random spawner in gradient
                                // 4.
                                RandomSpawner.instance.isSpawn = false;
                                StartCoroutine(WaitForCloseTutor());
                            }
                            isMoving = false;
                            balloon.transform.rotation = Quaternion.Euler(Vector3.zero);
                            GameController.instance.isSwipeBoost = false;
                            Gradient4();
                            break;
                        }
                }
            }
            else
            {
                // Moves 30% of the gap each frame, so the rate depends on frame rate: from 0.7 one
                // frame gives 0.7 + 0.3 × 24.3 ≈ 8.0.
                GameController.instance.flyingSpeed = Mathf.Lerp(GameController.instance.flyingSpeed, 25, 0.3f);
            }
        }
    }

    /// <summary>
    /// Runs every frame of gradient 1: it picks a wind side once per cycle, moves the indicator
    /// with the balloon, updates the countdown and starts the arrow-and-wind sequence.
    /// </summary>
    void Gradient1()
    {
        if(!windChoosen)
        {
            windChoosen = true;
            // Integer Random.Range excludes the upper bound, so this gives 1 or 2.
            randIntWind1 = Random.Range(1, 3);
        }
        randIntIndicator1 = Random.Range(1, 3);
        timerText.gameObject.SetActive(true);
        if (!gradient1BalanceObjSpawned && spawnObjOnGradient)
        {
            gradient1BalanceObjSpawned = true;
            // The balance object spawns once per gradient; OnGradientExit clears the latch and
            // removes the object by tag.
            Instantiate(balanceObj, new Vector2(0, 11), Quaternion.identity);
        }

        balanceIndicator = GameObject.FindGameObjectWithTag("BalanceIndicator");
        balanceZone = GameObject.FindGameObjectWithTag("BalanceZone");
        Vector2 indicatorPos = balanceIndicator.transform.position;
        // The indicator moves 3% of the way per frame toward 12/14 of the balloon's x; a balloon
        // at x 7 gives a target of 6.
        indicatorPos.x = Mathf.Lerp(indicatorPos.x, (12f / 14f) * GameController.instance.balloon.transform.position.x, 0.03f);
        balanceIndicator.transform.position = indicatorPos;

        if (needTimerForBalance1 <= 0)
        {
            // The speed goes back to the stage's once, on the frame that completes the challenge.
            if (!gradientChallangeCompleted)
            {
                StartCoroutine(NormalizeSpeedBeforeStage());
            }
            gradientChallangeCompleted = true;
        }
        else
        {
            // Time spent before completion is added up as a statistic.
            sData.timeForCompletePR_GR1 += Time.deltaTime;
        }
        if (gradientChallangeCompleted)
        {
            timerText.text = "Completed";
            // The Blink trigger is set again on every frame after completion.
            timerText.GetComponent<Animator>().SetTrigger("Blink");
        }
        else
        {
            timerText.text = needTimerForBalance1.ToString("0.0");
        }

        // Sequence: show an arrow, remove it after 0.2 s (BlinkArrowWind1), wait 1 s (Wait1Sec),
        // blow wind (Wind1Spawn), and remove the wind after 2 s, which allows the next arrow. Each
        // arrow counts once in sData.
        if(arrowAllowed && !gradientChallangeCompleted && spawnObjOnGradient)
        {
            sData.windsBeforeCompletePR_GR1++;
            arrowAllowed = false;
            switch (randIntWind1)
            {
                case 1:
                    Instantiate(RightArrowWind1, new Vector2(0, 6.4f), Quaternion.identity);
                    break;
                case 2:
                    Instantiate(LeftArrowWind1, new Vector2(0, 6.4f), Quaternion.identity);
                    break;
            }
            StartCoroutine(BlinkArrowWind1());
        }
    }

    /// <summary>
    /// While spawning is on, drops one bomb group from y 25 and then waits 1.6 s before the next.
    /// </summary>
    void Gradient2()
    {
        if (!gradient2BombsSpawned && spawnObjOnGradient)
        {
            gradient2BombsSpawned = true;
            // Values 0 to 4, so the triple group comes one time in five and the double group four
            // times in five.
            int groupRoll = Random.Range(0, 5);
            if (groupRoll == 0)
            {
                Instantiate(GR2_Triple, new Vector2(0, 25), Quaternion.identity);
            }
            else
            {
                float randX = Random.Range(-5f, 5f);
                Instantiate(GR2_Double, new Vector2(randX, 25), Quaternion.identity);
            }
            StartCoroutine(Gradient2Waiting());
        }
    }

    /// <summary>
    /// Swipes are read only while spawning is on and no slide is running; the first arrow and the
    /// part spawn once per gradient.
    /// </summary>
    void Gradient3()
    {
        if (spawnObjOnGradient && gradient3CanSwipe)
            Gradient3Swipe();
        if (!gradient3ArrowSpawned && spawnObjOnGradient)
        {
            gradient3ArrowSpawned = true;
            // Values 0 to 3, one per direction code, so the arrow shown is the direction the
            // player must swipe.
            gradient3RandArrow = Random.Range(0, 4);
            Debug.Log(gradient3RandArrow);
            Instantiate(gradient3Arrows[gradient3RandArrow], new Vector2(0, 11), Quaternion.identity);
            Instantiate(GR3Object, new Vector2(0, 11), Quaternion.identity);
            BoxesGR3.SetActive(true);
        }
    }

    /// <summary>
    /// Slides the part and the object tagged Arrow left at 10 × GR3_Coef units per second until x
    /// reaches -5.5. It then removes that arrow and, if the gradient still runs, slides a new one
    /// in with MovePartOut. OnGradientLogic also calls it to clear the last arrow.
    /// </summary>
    public IEnumerator MovePartIn()
    {
        foreach(GameObject temp in GameObject.FindGameObjectsWithTag("GR3_Paper"))
        {
            temp.GetComponent<Controller>().canHide = true;
        }
        foreach (GameObject temp in GameObject.FindGameObjectsWithTag("GR3_Arrow"))
        {
            temp.GetComponent<Controller>().canShow = true;
        }

        // Swipes stay blocked until MovePartOut finishes.
        gradient3CanSwipe = false;
        GameObject movePart = GameObject.FindGameObjectWithTag("GR3_MovePart");
        GameObject moveArrow = GameObject.FindGameObjectWithTag("Arrow");
        while (movePart.transform.position.x > -5.5f)
        {
            Vector2 pos = movePart.transform.position;
            Vector2 posArrow = moveArrow.transform.position;
            pos.x -= 10f * GR3_Coef * Time.deltaTime;
            posArrow.x -= 10f * GR3_Coef * Time.deltaTime;
            movePart.transform.position = pos;
            moveArrow.transform.position = posArrow;
            yield return null;
        }
        Destroy(moveArrow);
        if (onGradient)
        {
            StartCoroutine(MovePartOut());
        }
    }

    /// <summary>
    /// Picks a new target direction, spawns its arrow at x -5.5 and slides it in with the part
    /// until x reaches 0. It then re-enables swipes and removes one box if any are left.
    /// </summary>
    IEnumerator MovePartOut()
    {
        foreach (GameObject temp in GameObject.FindGameObjectsWithTag("GR3_Paper"))
        {
            temp.GetComponent<Controller>().canShow = true;
        }
        foreach (GameObject temp in GameObject.FindGameObjectsWithTag("GR3_Arrow"))
        {
            temp.GetComponent<Controller>().canShow = true;
        }
        // Updated before the new arrow spawns; Gradient3Swipe compares releases against this
        // value.
        gradient3RandArrow = Random.Range(0, 4);
        Debug.Log(gradient3RandArrow);
        GameObject moveArrow = Instantiate(gradient3Arrows[gradient3RandArrow], new Vector2(-5.5f, 11), Quaternion.identity);
        GameObject movePart = GameObject.FindGameObjectWithTag("GR3_MovePart");

        // Every GR3_Arrow-tagged object is set fully transparent before the slide.
        foreach(GameObject arrow in GameObject.FindGameObjectsWithTag("GR3_Arrow"))
        {
            Color col = arrow.GetComponent<SpriteRenderer>().color;
                col.a = 0;
            arrow.GetComponent<SpriteRenderer>().color = col;
        }

        while (movePart.transform.position.x < 0f)
        {
            Vector2 pos = movePart.transform.position;
            Vector2 posArrow = moveArrow.transform.position;
            pos.x += 10f * GR3_Coef * Time.deltaTime;
            posArrow.x += 10f * GR3_Coef * Time.deltaTime;
            movePart.transform.position = pos;
            moveArrow.transform.position = posArrow;
            yield return null;
        }
        // The last frame's step can pass x 0, so the part and arrow are snapped back exactly to
        // (0, 11).
        movePart.transform.position = new Vector2(0, 11);
        moveArrow.transform.position = new Vector2(0, 11);
        gradient3CanSwipe = true;
        rightSwipeGR3 = false;
        if(BoxesController.instance.currentBox > 0)
        {
            StartCoroutine(BoxesController.instance.ReduceOneBox());
        }
    }

    /// <summary>
    /// Spawns the bar once per gradient, then each frame reads swipes and keeps the bar moving
    /// while spawning is on.
    /// </summary>
    void Gradient4()
    {
        if (!gradient4ObjSpawned && spawnObjOnGradient)
        {
            isMoving = false;
            gradient4ObjSpawned = true;
            Instantiate(GR4_Object, new Vector2(0, 10), Quaternion.identity);
            // The bar is found right after spawning, so Gradient4Swipe can read it on this same
            // frame.
            GR4_moving = GameObject.FindGameObjectWithTag("GR4_Moving");
            GR4_FunText.gameObject.SetActive(true);
            GR4_CounterText.gameObject.SetActive(true);
            GR4_CounterText.text = swipes4Gradient.ToString();
        }
        gradient4time += Time.deltaTime;
        Gradient4Swipe();

        // ZoneMoving sets gradient4NeedMove again when it ends, so a new random move starts on the
        // next frame.
        if (gradient4NeedMove && spawnObjOnGradient)
        {
            gradient4NeedMove = false;
            StartCoroutine(ZoneMoving());
        }
    }

    /// <summary>
    /// Blows one wind per cycle in the direction rolled in Gradient1; WaitBeforeDestroyWind removes
    /// it after 2 s and opens the next cycle.
    /// </summary>
    void Wind1Spawn()
    {
        if (!isWindy)
        {
            Debug.Log("Wind spawned");
            isWindy = true;
            if (randIntWind1 == 1)
                Instantiate(wind, new Vector2(0, -2), Quaternion.Euler(0, 0, 0));
            if (randIntWind1 == 2)
                Instantiate(wind, new Vector2(0, -2), Quaternion.Euler(0, 0, 180));
            StartCoroutine(WaitBeforeDestroyWind());
        }
    }

    /// <summary>
    /// fingerStart is moved to fingerEnd every held frame, so each test compares one frame's
    /// movement. A swipe counts only if the finger moves over 30 pixels between two frames, along
    /// the axis with the larger movement.
    /// </summary>
    void Gradient3Swipe()
    {
        if (Input.GetMouseButtonDown(0))
        {
            fingerStart = Input.mousePosition;
            fingerEnd = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            showResult = true;
            fingerEnd = Input.mousePosition;

            if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y))
            {
                // A 40-pixel move to the right in one frame gives code 1; a slow drag of 10 pixels
                // per frame never reaches the threshold.
                if (fingerEnd.x - fingerStart.x > 30f && !gradient3Swipped)                              //right
                {
                    gradient3SwipeDirection = 1;
                    gradient3Swipped = true;
                }

                if (fingerEnd.x - fingerStart.x < -30f && !gradient3Swipped)
                {
                    gradient3SwipeDirection = 3;
                    gradient3Swipped = true;
                }
            }
            else
            {
                if (fingerEnd.y - fingerStart.y > 30f && !gradient3Swipped)                              //up
                {
                    gradient3SwipeDirection = 0;
                    gradient3Swipped = true;
                }

                if (fingerEnd.y - fingerStart.y < -30f && !gradient3Swipped)
                {
                    gradient3SwipeDirection = 2;
                    gradient3Swipped = true;
                }
            }
            fingerStart = fingerEnd;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A match starts the slide-out, counts a success, extends the streak and paints the
            // next box.
            if (gradient3SwipeDirection == gradient3RandArrow && showResult && gradient3Swipped)
            {
                rightSwipeGR3 = true;
                StartCoroutine(MovePartIn());
                showResult = false;
                sData.successfulSwipesPR_GR3++;
                maxSuccSwipesGR3++;
                BoxesController.instance.PaintNext();
                Debug.Log("RightArrow");
            }
            // A miss saves the streak if it is a new best, resets it, counts the miss and unpaints
            // a box.
            if (gradient3SwipeDirection != gradient3RandArrow && showResult && gradient3Swipped)
            {
                if (maxSuccSwipesGR3 > sData.maxSuccessfulSwipesInRowPR_GR3)
                {
                    sData.maxSuccessfulSwipesInRowPR_GR3 = maxSuccSwipesGR3;
                }
                maxSuccSwipesGR3 = 0;


                showResult = false;
                sData.missedSwipesPR_GR3++;
                BoxesController.instance.UnPaintOneVoid();
                Debug.Log("WrongArrow");
            }
            // Clearing the latch lets the next touch register a new direction.
            gradient3Swipped = false;
            fingerStart = Vector2.zero;
            fingerEnd = Vector2.zero;
        }
    }

    /// <summary>
    /// Moves gradient3CurrentArrow 25 units per second in the given direction for 0.3 s, about 7.5
    /// units, while fading it. Vertical moves lose 5 alpha per second and are transparent by 0.2 s;
    /// horizontal moves lose about 0.77 alpha in total.
    /// </summary>
    IEnumerator Gradient3SwipeAnim(int type)
    {
        float timer = 0.3f;
        switch (type)
        {
            case 0:     //UP
                {
                    while (timer > 0)
                    {
                        // Velocity is zeroed each frame so the physics body does not fight the
                        // direct position change.
                        gradient3CurrentArrow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        Vector2 pos = gradient3CurrentArrow.transform.position;
                        pos.y += 25f * Time.deltaTime;
                        gradient3CurrentArrow.transform.position = pos;
                        Color col = gradient3CurrentArrow.GetComponent<SpriteRenderer>().color;
                        col.a -= 5f * Time.deltaTime;
                        gradient3CurrentArrow.GetComponent<SpriteRenderer>().color = col;
                        timer -= Time.deltaTime;
                        yield return null;
                    }
                    break;
                }
            case 1:     //RIGHT
                {
                    while (timer > 0)
                    {
                        gradient3CurrentArrow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        Vector2 pos = gradient3CurrentArrow.transform.position;
                        pos.x += 25f * Time.deltaTime;
                        gradient3CurrentArrow.transform.position = pos;
                        Color col = gradient3CurrentArrow.GetComponent<SpriteRenderer>().color;
                        col.a -= 2.55f * Time.deltaTime;
                        gradient3CurrentArrow.GetComponent<SpriteRenderer>().color = col;
                        timer -= Time.deltaTime;
                        yield return null;
                    }
                    break;
                }
            case 2:     //DOWN
                {
                    while (timer > 0)
                    {
                        gradient3CurrentArrow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        Vector2 pos = gradient3CurrentArrow.transform.position;
                        pos.y += -25f * Time.deltaTime;
                        gradient3CurrentArrow.transform.position = pos;
                        Color col = gradient3CurrentArrow.GetComponent<SpriteRenderer>().color;
                        col.a -= 5f * Time.deltaTime;
                        gradient3CurrentArrow.GetComponent<SpriteRenderer>().color = col;
                        timer -= Time.deltaTime;
                        yield return null;
                    }
                    break;
                }
            case 3:     //LEFT
                {
                    while (timer > 0)
                    {
                        gradient3CurrentArrow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        Vector2 pos = gradient3CurrentArrow.transform.position;
                        pos.x += -25f * Time.deltaTime;
                        gradient3CurrentArrow.transform.position = pos;
                        Color col = gradient3CurrentArrow.GetComponent<SpriteRenderer>().color;
                        col.a -= 2.55f * Time.deltaTime;
                        gradient3CurrentArrow.GetComponent<SpriteRenderer>().color = col;
                        timer -= Time.deltaTime;
                        yield return null;
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// On release, an upward swipe while the bar is centred counts as a hit, and one outside the
    /// window counts as a miss. Hits build the streak and level, while misses add swipes and can
    /// drop a level.
    /// </summary>
    void Gradient4Swipe()
    {
        // The window is half the current collider width either side of x 0: ±2.975 at level 0 and
        // ±0.55 at level 3.
        if (GR4_moving.transform.position.x <= GR4_moving.GetComponent<BoxCollider2D>().size.x / 2f
            && GR4_moving.transform.position.x >= -GR4_moving.GetComponent<BoxCollider2D>().size.x / 2f)
        {
            gradient4InHitWindow = true;
        }
        else
        {
            gradient4InHitWindow = false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            fingerStart = Input.mousePosition;
            fingerEnd = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            fingerEnd = Input.mousePosition;

            // Horizontal movement is ignored; only an upward move of over 40 pixels in one frame
            // counts.
            if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y))
            {
            }
            else
            {
                if (fingerEnd.y - fingerStart.y > 40f && !gradient4Swipped)                              //up
                {
                    gradient4Swipped = true;
                }
            }
            fingerStart = fingerEnd;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (gradient4InHitWindow && gradient4Swipped)
            {
                Debug.Log("RIGHT");
                // Completion happens when the count reaches exactly 0; it also restores the stage
                // speed at once.
                if (swipes4Gradient > 0)
                    swipes4Gradient--;
                if (swipes4Gradient == 0)
                {
                    gradientChallangeCompleted = true;
                    StartCoroutine(NormalizeSpeedBeforeStage());
                }
                else
                {
                    GR4_currentX++;
                    GR4_CounterText.text = swipes4Gradient.ToString();
                    if (GR4_currentFun < 4)
                    {
                        // Level 0 hits show "Nice!", "Nice!X2" up to "Nice!X5", and the fifth hit
                        // moves to level 1 with a smaller bar and the streak reset to 0.
                        if (GR4_currentX > 1)
                            GR4_FunText.text = GR4_funLevels[GR4_currentFun] + "X" + GR4_currentX.ToString();
                        if (GR4_currentX == 1)
                            GR4_FunText.text = GR4_funLevels[GR4_currentFun];
                        if (GR4_currentX == 5)
                        {
                            GR4_currentFun++;
                            // ResetCollider has no case for level 4, so at that level the bar
                            // keeps the level 3 collider size.
                            GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<SpriteRenderer>().sprite = GR4_sizes[GR4_currentFun];
                            ResetCollider(GR4_currentFun);
                            GR4_currentX = 0;
                        }
                    }
                    else
                        GR4_FunText.text = GR4_funLevels[GR4_currentFun];
                    StartCoroutine(GR4TextWait());
                }
            }
            if (!gradient4InHitWindow && gradient4Swipped)
            {
                // The penalty grows with level: nothing at level 0, 4 extra swipes at level 2.
                swipes4Gradient += GR4_currentFun * 2;
                GR4_CounterText.text = swipes4Gradient.ToString();
                Debug.Log("MISS");
                if (GR4_currentFun > 0)
                {
                    // After a level drop the streak is 3, so the next test also runs and leaves it
                    // at 1 with the plain label.
                    if (GR4_currentX == 1 || GR4_currentX == 0)
                    {
                        GR4_currentFun--;
                        GR4_currentX = 3;
                        GR4_FunText.text = GR4_funLevels[GR4_currentFun] + "X" + GR4_currentX.ToString();
                        StartCoroutine(GR4toCenter());
                    }
                    if (GR4_currentX > 1)
                    {
                        GR4_currentX = 1;
                        GR4_FunText.text = GR4_funLevels[GR4_currentFun];
                    }
                }
                else if (GR4_currentFun == 0)
                {
                    GR4_currentX = 1;
                    GR4_FunText.text = GR4_funLevels[GR4_currentFun];
                }
                else
                    GR4_FunText.text = GR4_funLevels[GR4_currentFun];
                // Every hit or miss starts its own wait, so an earlier wait can clear text written
                // by a later swipe.
                StartCoroutine(GR4TextWait());
            }
            gradient4Swipped = false;
            fingerStart = Vector2.zero;
            fingerEnd = Vector2.zero;
        }
    }

    /// <summary>
    /// For 0.2 s the bar moves 4% of its remaining offset toward 0 each frame (about 0.96^12 ≈ 0.61
    /// of the offset remains at 60 fps). It then takes the sprite and collider of the lowered
    /// level.
    /// </summary>
    IEnumerator GR4toCenter()
    {
        GameObject move = GameObject.FindGameObjectWithTag("GR4_Moving");
        float timer = 0.2f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            Vector2 pos = move.transform.position;
            pos.x = Mathf.Lerp(pos.x, 0, 0.04f);
            move.transform.position = pos;
            yield return null;
        }
        GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<SpriteRenderer>().sprite = GR4_sizes[GR4_currentFun];
        ResetCollider(GR4_currentFun);
    }

    /// <summary>
    /// Sets the bar's collider width for levels 0 to 3, narrowing from 5.95 to 1.1; any other level
    /// leaves it unchanged.
    /// </summary>
    void ResetCollider(int level)
    {
        switch (level)
        {
            case 0:
                GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<BoxCollider2D>().size = new Vector2(5.95f, 0.8f);
                break;
            case 1:
                GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<BoxCollider2D>().size = new Vector2(4.325f, 0.8f);
                break;
            case 2:
                GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<BoxCollider2D>().size = new Vector2(2.3f, 0.8f);
                break;
            case 3:
                GameObject.FindGameObjectWithTag("GR4_Moving").GetComponent<BoxCollider2D>().size = new Vector2(1.1f, 0.8f);
                break;
        }
    }

    /// <summary>
    /// Clears the praise text after 0.2 s of scaled time.
    /// </summary>
    IEnumerator GR4TextWait()
    {
        float timer = 0.2f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        GR4_FunText.text = string.Empty;
    }

    /// <summary>
    /// Allows a new gradient 3 arrow after one second, but only if the gradient is still running.
    /// </summary>
    IEnumerator Gradient3ArrowWait()
    {
        float timer = 1.0f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        if (onGradient)
            gradient3ArrowSpawned = false;
    }

    /// <summary>
    /// Moves the bar at 6.5 to 9 units per second for 1 to 1.5 s in a random direction, 6.5 to 13.5
    /// units in all, then asks for another move.
    /// </summary>
    IEnumerator ZoneMoving()
    {
        moveForce = Random.Range(6.5f, 9f);
        float timer = Random.Range(1f, 1.5f);
        gradient4RandSide = Random.Range(1, 3);
        // Side 2 moves left and side 1 right; Mathf.Abs makes the sign depend only on the roll.
        if (gradient4RandSide == 2)
            moveForce = -Mathf.Abs(moveForce);
        else
            moveForce = Mathf.Abs(moveForce);

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            Vector2 pos = GR4_moving.transform.position;
            pos.x += moveForce * Time.deltaTime;
            GR4_moving.transform.position = pos;
            yield return null;
        }
        gradient4NeedMove = true;
    }

    /// <summary>
    /// Waits until the score is 11 units past the given start. It then lowers speed in a straight
    /// line over the next 2 score units while easing the balloon to its parking spot. Finally it
    /// snaps the balloon into place and opens the gradient.
    /// </summary>
    public IEnumerator GradientStartPos(float startScore)
    {
        while (GameController.instance.score - startScore < 11f)
        {
            yield return null;
        }
        startScore = GameController.instance.score;
        float distance = 2;
        float startSpeed = GameController.instance.flyingSpeed;
        // Example: a start speed of 9.5 gives (9.5 - 0.7) / 2 = 4.4 per score unit, so speed is
        // 5.1 after one unit and 0.7 after two.
        float difference = (startSpeed - gradientSpeed) / distance;
        while (GameController.instance.flyingSpeed > gradientSpeed)
        {
            GameController.instance.flyingSpeed = startSpeed - difference * (GameController.instance.score - startScore);
            // Each axis eases at its own rate per frame; the exact position is set after the loop.
            var posX = Mathf.Lerp(balloon.transform.position.x, gradientStartPosition.x, 0.05f);
            var posY =  Mathf.Lerp(balloon.transform.position.y, gradientStartPosition.y, 0.04f);
            var posZ = Mathf.Lerp(balloon.transform.position.z, gradientStartPosition.z, 0.03f);
            balloon.transform.position =  new Vector3(posX, posY, posZ);
            yield return null;
        }
        onGradient = true;
        balloon.velocity = Vector2.zero;
        balloon.transform.position = gradientStartPosition;
        balloon.transform.rotation = Quaternion.Euler(Vector3.zero);
        GameController.instance.flyingSpeed = gradientSpeed;
        // From here the gradient routines may spawn objects, until OnGradientSpawnObj clears this.
        spawnObjOnGradient = true;
        gradient3CanSwipe = true;
    }

    /// <summary>
    /// Starts one rain cycle: a 5 to 10 s wait, then a rain that lasts 10 to 15 s.
    /// </summary>
    void MeteoritControll()
    {
        if (!meteoritRainSpawned)
        {
            meteoritRainSpawned = true;
            float randWaitTime = Random.Range(5f, 10f);
            StartCoroutine(WaitBeforeRainSpawn(randWaitTime));
        }
    }

    IEnumerator WaitBeforeRainSpawn(float timer)
    {
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        int randType = Random.Range(0, 2);
        if (randType == 0)
        {
            Instantiate(meteoritRainST3, new Vector2(10.9f, 1.63f), Quaternion.identity);
        }
        if (randType == 1)
        {
            // The left-side rain is turned 180° about y to mirror the right-side one.
            Instantiate(meteoritRainST3, new Vector2(-11.5f, 2.0f), Quaternion.Euler(new Vector2(0, 180)));
        }
        float randAliveTime = Random.Range(10f, 15f);
        StartCoroutine(RainAlive(randAliveTime));
    }

    IEnumerator RainAlive(float timer)
    {
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        Destroy(GameObject.FindGameObjectWithTag("MeteoritRainST3"));
        // Clearing the latch lets MeteoritControll start the next cycle on the next stage 3 frame.
        meteoritRainSpawned = false;
    }

    void SiavoControll()
    {
        if (!siavoSpawnedST4)
        {
            siavoSpawnedST4 = true;
            float randWaitTime = Random.Range(1f, 3f);
            StartCoroutine(WaitBeforeSiavoSpawn(randWaitTime));
        }
    }

    /// <summary>
    /// After 1 to 3 s there is an even chance of spawning one of the first five siavoTypes at y 40,
    /// never while on a gradient. The latch is cleared either way, so stage 4 retries at once.
    /// </summary>
    IEnumerator WaitBeforeSiavoSpawn(float timer)
    {
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        int spawnRoll = Random.Range(0, 2);
        if (spawnRoll == 1 && !onGradient)
        {
            int randType = Random.Range(0, 5);
            Instantiate(siavoTypes[randType], new Vector2(0, 40), Quaternion.identity);
            siavoSpawnedST4 = false;
        }
        else
            siavoSpawnedST4 = false;
    }

    /// <summary>
    /// Coin cycle: the timer runs only while the spawner is on. Past coinSpawnTime the spawner is
    /// stopped once, and a second later coins spawn unless a gradient is pending. Both timers then
    /// reset and a new interval is rolled for the stage. In stage 4, for example, waves come every
    /// 3 to 8 s of spawning plus the 1 s gap.
    /// </summary>
    public void CoinSpawnControll()
    {
        if (RandomSpawner.instance.isSpawn)
            timerCoinSpawn += Time.deltaTime;
        if (timerCoinSpawn > coinSpawnTime)
        {
            if (!coinGap)
            {
                coinGap = true;
                RandomSpawner.instance.isSpawn = false;
            }
            // With the spawner stopped, timerCoinSpawn stays above the limit, so this stays set
            // until the gap ends.
            coinSpawned = true;
        }
        if (coinSpawned)
            timerCoinGap += Time.deltaTime;
        if (timerCoinGap > 1f)
        {
            coinSpawned = false;
            if (!isGradient)
                RatiosControll.instance.SpawnCoins();
            timerCoinGap = 0;
            timerCoinSpawn = 0;
            switch (currentStage)
            {
                case 1:
                    {
                        coinSpawnTime = Random.Range(10f, 16f);
                        break;
                    }
                case 2:
                    {
                        coinSpawnTime = Random.Range(10f, 18f);
                        break;
                    }
                case 3:
                    {
                        coinSpawnTime = Random.Range(15f, 20f);
                        break;
                    }
                case 4:
                    {
                        coinSpawnTime = Random.Range(3f, 8f);
                        break;
                    }
                case 5:
                    {
                        coinSpawnTime = Random.Range(10f, 18f);
                        break;
                    }
            }
            coinGap = false;
        }
    }

    /// <summary>
    /// Clears coinSpawned after 10 s of scaled time.
    /// </summary>
    IEnumerator WaitCoin()
    {
        float timer = 10f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        coinSpawned = false;
    }

    /// <summary>
    /// Plane time builds only while no warning or plane exists and the spawner is on. The plane
    /// tutorial opens from 3 s before a plane is due. When due and allowed, a side is rolled and a
    /// warning is placed 14 units above the balloon.
    /// </summary>
    void PlaneLife()
    {
        if (GameObject.FindGameObjectWithTag("Stage1PlaneIndicator") == null && GameObject.FindGameObjectWithTag("Stage1Plane") == null && RandomSpawner.instance.isSpawn)
            plane1Timer += Time.deltaTime;
        if(!tutorials[6].GetComponent<TutorialsControll>().dontShowAgain && plane1Timer > plane1TimeSpawn - 3 && !tutorials[6].GetComponent<TutorialsControll>().showed)
        {
            Instantiate(tutorials[6], Vector2.zero, Quaternion.identity);
            IntTutorial.SetActive(true);
            tutorials[6].GetComponent<TutorialsControll>().showed = true;
            tutorCounter = 6;
            StartCoroutine(WaitForCloseTutor());
        }
        if (plane1Timer > plane1TimeSpawn && GameController.instance.gamePlay && planeAllowed)
        {
            randIntPlane1 = Random.Range(1, 3);
            if (randIntPlane1 == 1)
            {
                // Side 1 puts the warning at x 7.5 and starts the plane at x 20 moving at -17;
                // side 2 mirrors both.
                stage1PlaneIndicatorPosX = 7.5f;
                stage1PlanePosX = 20;
                stage1PlaneSpeed = -17;
            }
            if (randIntPlane1 == 2)
            {
                stage1PlaneIndicatorPosX = -7.5f;
                stage1PlanePosX = -20;
                stage1PlaneSpeed = 17;
            }
            Instantiate(planeIndicator, new Vector2(stage1PlaneIndicatorPosX, GameController.instance.balloon.transform.position.y + 14f), Quaternion.identity);
            indicatorShowed = false;
            plane1Timer = 0;
            StartCoroutine(Wait3Sec());
        }
    }

    /// <summary>
    /// After one second of scaled time the gradient 1 wind blows.
    /// </summary>
    IEnumerator Wait1Sec()
    {
        float timer = 1f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        Wind1Spawn();
    }

    /// <summary>
    /// The arrow shows for 0.2 s before it is removed and the wind wait begins.
    /// </summary>
    IEnumerator BlinkArrowWind1()
    {
        float timer = 0.2f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        Destroy(GameObject.FindGameObjectWithTag("ArrowWind1"));
        StartCoroutine(Wait1Sec());
    }

    /// <summary>
    /// After 2 s the wind is removed and all three latches are cleared, so Gradient1 can roll a
    /// side and show the next arrow.
    /// </summary>
    IEnumerator WaitBeforeDestroyWind()
    {
        float timer = 2f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        Destroy(GameObject.FindGameObjectWithTag("Wind"));
        arrowAllowed = true;
        isWindy = false;
        windChoosen = false;
    }

    /// <summary>
    /// For 3.6 s of scaled time it calls item function 6 every frame and keeps the spawner off in
    /// the last 2 s. The plane then spawns at the warning's height, unless a gradient is pending,
    /// and the warning is removed either way.
    /// </summary>
    IEnumerator Wait3Sec()
    {
        float timer = 3.6f;
        while (timer > 0)
        {
            ItemsFunctionality.instance.ItemFunction(6);
            if (timer < 2)
                RandomSpawner.instance.isSpawn = false;
            timer -= Time.deltaTime;
            yield return null;
        }
        if (!isGradient)
        {
            Instantiate(Stage1Plane, new Vector2(stage1PlanePosX, GameObject.FindGameObjectWithTag("Stage1PlaneIndicator").transform.position.y), Quaternion.identity);
            StartCoroutine(Stage1PlaneFlying());
        }
        Destroy(GameObject.FindGameObjectWithTag("Stage1PlaneIndicator"));
    }

    /// <summary>
    /// Raises speed by 2 units per second up to the current stage's target, so going from 0.7 to
    /// 9.5 takes 4.4 s. If speed is already higher, the loop is skipped and the speed is set to the
    /// target at once.
    /// </summary>
    public IEnumerator NormalizeSpeedBeforeStage()
    {
        while(GameController.instance.flyingSpeed < stagesSpeeds[currentStage - 1])
        {
            GameController.instance.flyingSpeed += (2f * Time.deltaTime);
            yield return null;
        }
        GameController.instance.flyingSpeed = stagesSpeeds[currentStage - 1];
        GameController.instance.currentSpeed = GameController.instance.flyingSpeed;
        balloon.velocity = Vector2.zero;
        balloon.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Flies the NearPlane1-tagged plane across at x speed ±17, sinking at flyingSpeed / 7 (about
    /// 1.36 at 9.5), until it passes the opposite edge. It then removes the plane, turns spawning
    /// back on and rolls the next interval of 12 to 20 s.
    /// </summary>
    IEnumerator Stage1PlaneFlying()
    {
        if (randIntPlane1 == 1)
        {
            GameObject.FindGameObjectWithTag("NearPlane1").transform.rotation = Quaternion.identity;
            while (GameObject.FindGameObjectWithTag("NearPlane1").transform.position.x > -stage1PlanePosX)
            {
                Vector2 velo = GameObject.FindGameObjectWithTag("NearPlane1").GetComponent<Rigidbody2D>().velocity;
                velo.x = stage1PlaneSpeed;
                velo.y = -GameController.instance.flyingSpeed / 7;
                GameObject.FindGameObjectWithTag("NearPlane1").GetComponent<Rigidbody2D>().velocity = velo;
                yield return null;
            }
        }
        if (randIntPlane1 == 2)
        {
            GameObject.FindGameObjectWithTag("NearPlane1").transform.rotation = Quaternion.Euler(0, 180, 0);
            while (GameObject.FindGameObjectWithTag("NearPlane1").transform.position.x < -stage1PlanePosX)
            {
                Vector2 velo = GameObject.FindGameObjectWithTag("NearPlane1").GetComponent<Rigidbody2D>().velocity;
                velo.x = stage1PlaneSpeed;
                velo.y = -GameController.instance.flyingSpeed / 7;
                GameObject.FindGameObjectWithTag("NearPlane1").GetComponent<Rigidbody2D>().velocity = velo;
                yield return null;
            }
        }
        Destroy(GameObject.FindGameObjectWithTag("NearPlane1"));
        RandomSpawner.instance.isSpawn = true;
        planeAllowed = true;
        plane1TimeSpawn = Random.Range(12f, 20f);
    }

    /// <summary>
    /// Allows the next gradient 2 bomb group 1.6 s after the last.
    /// </summary>
    IEnumerator Gradient2Waiting()
    {
        float timer = 0;
        while (timer < 1.6f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        gradient2BombsSpawned = false;
    }

    /// <summary>
    /// Freezes game time until the close handshake. The coroutine still resumes every frame because
    /// yield null does not depend on timeScale.
    /// </summary>
    IEnumerator WaitForCloseTutor()
    {
        Time.timeScale = 0;
        while(!closeTutor)
        {
            yield return null;
        }
        closeTutor = false;
        CloseTutorial();
    }

    /// <summary>
    /// Closes the tutorial, and turns it off for good when the toggle is on.
    /// </summary>
    public void SkipTutorial()
    {
        if (tutorToggle.isOn)
        {
            ForeverSkipTotorial();
        }
        else
            closeTutor = true;
    }

    /// <summary>
    /// Marks the open tutorial as off for good and writes 0 to its quest status; tutorCounter must
    /// be a valid index from 0 to 6.
    /// </summary>
    public void ForeverSkipTotorial()
    {
        tutorials[tutorCounter].GetComponent<TutorialsControll>().dontShowAgain = true;
        QuestManager.instance.tutorialsStatus[tutorCounter] = 0;
        closeTutor = true;
    }

    /// <summary>
    /// Removes every Tutorials-tagged object. When the intro leads to the second tutorial, time
    /// stays frozen and no countdown starts, because that tutorial opens next frame and starts its
    /// own wait.
    /// </summary>
    public void CloseTutorial()
    {
        tutorToggle.isOn = false;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Tutorials"))
        {
            Debug.Log(go.name);
            Destroy(go);
        }
        // Closing the intro tutorial (index 0) triggers the second one in stage 1, unless that one
        // is off for good. Otherwise the unpause countdown starts here.
        if(tutorCounter == 0 && !tutorials[1].GetComponent<TutorialsControll>().showed && !tutorials[1].GetComponent<TutorialsControll>().dontShowAgain)
        {
            secondTutor = true;
        }
        else
        {
            StartCoroutine(UnpauseTimer());
        }
        IntTutorial.SetActive(false);
    }

    /// <summary>
    /// Counts down with a fixed 0.05 per frame, since deltaTime is zero while time is frozen: 60
    /// frames, showing 4 for one frame and then 3, 2, 1. Scale is the fractional part, so each
    /// digit shrinks as it counts. A pause ends the count early and keeps time frozen.
    /// </summary>
    public IEnumerator UnpauseTimer()
    {
        timerUnpauseText.SetActive(true);
        float timer = 4;
        while (timer > 1 && !GameController.instance.isPause)
        {
            timerUnpauseText.transform.localScale = new Vector2(timer - (int)timer, timer - (int)timer);
            timerUnpauseText.GetComponent<Text>().text = ((int)timer).ToString("0");
            timer -= 0.05f;
            yield return null;
        }
        timerUnpauseText.SetActive(false);

        if (!GameController.instance.isPause)
        {
            Time.timeScale = 1;
            timerUnpauseText.SetActive(false);
        }
        else
        {
            timerUnpauseText.SetActive(false);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Starts a gradient when the background counter is even and isGradient is set. gradientStarted
    /// keeps this to once per gradient, and nothing shown here resets it. When stageUpSingle is
    /// true, no gradient coroutines start, so isGradient stays set until other code clears it.
    /// </summary>
    void StageChanger()
    {
        if (BgControllerGp.instance.counter % 2 == 0 && isGradient && !gradientStarted)
        {
            gradientStarted = true;
            // The base for the 24 and 25 score thresholds in the three gradient coroutines.
            startScore = GameController.instance.score;
            RandomSpawner.instance.isSpawn = false;
            if (!GameController.instance.stageUpSingle)
            {
                // Gradients advance 1, 2, 3, 4 in order; each stage change raises this by one.
                currentGradient++;
                StartCoroutine(OnGradientSpawnObj());
                StartCoroutine(OnGradientLogic());
                StartCoroutine(OnGradientExit());
            }
        }
    }

    /// <summary>
    /// Ends object spawning when the whole-number score difference reaches 24. With startScore
    /// 100.6 the cast gives 100, so spawning stops at a score of 124.0, after only 23.4 units.
    /// </summary>
    IEnumerator OnGradientSpawnObj()
    {
        if(currentGradient == 2)
           yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        if (currentGradient == 1)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        if (currentGradient == 3)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        if (currentGradient == 4)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        Debug.Log("NOSPAWN!!!!!");
        spawnObjOnGradient = false;
    }

    /// <summary>
    /// Judges the gradient at 24 units (gradients 1 and 4) or 25 units (gradients 2 and 3). On
    /// success it adds statistics and 0.5 to the bonus multiplier; either way it shows the
    /// multiplier and clears the challenge objects.
    /// </summary>
    IEnumerator OnGradientLogic()
    {
        if (currentGradient == 2)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        if (currentGradient == 1)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        if (currentGradient == 3)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        if (currentGradient == 4)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 24));
        switch (currentGradient)
        {
            case 2:
                {
                    // Gradient 2 has no other goal here: it counts as passed if the balloon is
                    // still alive at the threshold.
                    if (GameController.instance.isAlive)
                    {
                        gradientChallangeCompleted = true;
                    }
                    break;
                }
        }
        if (gradientChallangeCompleted)
        {
            switch (currentGradient)
            {
                case 1:
                    {
                        sData.succGR1PQ++;
                        break;
                    }
                case 2:
                    {
                        sData.succGR2PQ++;
                        break;
                    }
                case 3:
                    {
                        sData.succGR3PQ++;
                        break;
                    }
                case 4:
                    {
                        GameController.instance.spawnRateIncreaseCoef = 1f;
                        sData.succGR4PQ++;
                        break;
                    }
            }
            sData.succGRPQ++;
            sData.successfulGradientPassedPR++;
            AnimationController.instance.gradientBonus += 0.5f;
            AnimationController.instance.gradientMultiplier.SetBool("Hide", false);
            AnimationController.instance.gradientMultiplier.SetTrigger("Show");
            StartCoroutine(AnimationController.instance.GradientBonusIncrease());
        }
        else
        {
            AnimationController.instance.gradientMultiplier.SetBool("Hide", false);
            AnimationController.instance.gradientMultiplier.SetTrigger("Show");
            StartCoroutine(AnimationController.instance.GradientBonusShower());
        }
        Debug.Log("NOLOGIC!!!");
        Destroy(GameObject.FindGameObjectWithTag("Wind"));
        onGradient = false;
        // The balance timer is checked whatever the current gradient is, so its leftover time is
        // shown whenever it is still above zero.
        if (needTimerForBalance1 > 0)
        {
            timerText.text = needTimerForBalance1.ToString("0.0") + "\nLosed";
            timerText.GetComponent<Animator>().SetTrigger("Blink");
        }

        GR4_FunText.gameObject.SetActive(false);
        BoxesGR3.SetActive(false);

        // This slides out the gradient 3 arrow. With onGradient now false it does not start
        // MovePartOut, so no new arrow follows.
        StartCoroutine(MovePartIn());

        Destroy(GameObject.FindGameObjectWithTag("GR4_Object"));
        GR4_CounterText.GetComponent<Animator>().SetTrigger("Scaling");
    }

    /// <summary>
    /// Shows the multiplier without raising the bonus, the same display as a failed gradient.
    /// </summary>
    public void RUN()
    {
        AnimationController.instance.gradientMultiplier.SetBool("Hide", false);
        AnimationController.instance.gradientMultiplier.SetTrigger("Show");
        StartCoroutine(AnimationController.instance.GradientBonusShower());
    }

    /// <summary>
    /// At 25 score units past the start, restores normal play: spawn coefficients, the next stage
    /// and its speed, the spawner and score display, five extra swipes, and removal of the leftover
    /// gradient objects.
    /// </summary>
    IEnumerator OnGradientExit()
    {
        if (currentGradient == 2)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        if (currentGradient == 1)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        if (currentGradient == 3)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        if (currentGradient == 4)
            yield return new WaitUntil(() => (((int)GameController.instance.score - (int)startScore) == 25));
        GameController.instance.speedIncreaseCoef = 0.5f;
        GameController.instance.spawnRateIncreaseCoef = 0f;
        GameController.instance.canSpawnObstacle = true;
        GameController.instance.sideControll = true;
        spawnObjOnGradient = false;
        gradientStartPosReached = false;
        // Incremented before the speed coroutine starts, so the speed target is the new stage's
        // entry in stagesSpeeds.
        currentStage++;
        StartCoroutine(NormalizeSpeedBeforeStage());
        isGradient = false;
        RandomSpawner.instance.obstacleCounter++;
        RandomSpawner.instance.isSpawn = true;
        gradientTimer = 6;
        GameController.instance.scoreText.gameObject.SetActive(true);
        timerText.gameObject.SetActive(false);

        gradient1BalanceObjSpawned = false;

        GameController.instance.swipesCounter += 5;

        gradientChallangeCompleted = false;

        isMoving = true;
        
        GR4_CounterText.gameObject.SetActive(false);
        Destroy(GameObject.FindGameObjectWithTag("BalanceObj"));
        Destroy(GameObject.FindGameObjectWithTag("Gradient3EndObstacle"));
        // The gradient 3 part and arrow are removed after short delays (0.8 s and 0.5 s) instead
        // of at once.
        Destroy(GameObject.FindGameObjectWithTag("GR3_Object"),0.8f);
        Destroy(GameObject.FindGameObjectWithTag("Arrow"), 0.5f);
    }
}
