using UnityEngine;

/// <summary>
/// Single scene spawner. Which obstacle it spawns follows obstacleCounter; fuel timing follows the
/// game score.
/// </summary>
public class RandomSpawner : MonoBehaviour {
    public static RandomSpawner instance;

    public GameObject ST_3LeftBomb, ST_3RightBomb;              //Bomb object for ST3 to spawn two bombs (Left and Right)

    public bool isSpawn, isFuelSpawn, fuelSpawned;

    [HideInInspector]
    public float spawnRateObstacle;
    private float time, timeFuel, spawnRateFuel = 50;

    public int obstacleCounter, randSide, gradientPoint;        //obstacleCounter - to get the spawned obstacle foe every stage (ST), randSide - to get the left or right side pf the ST3 bombs (0 - left, 1 - right)

    public float score;

    public float randY1, randX;                                 //the variables for the spawn position
    private float Y = 21;

    void Start () {
        // The first spawner to start keeps the static slot. Any later one destroys its own
        // GameObject, so only one spawner runs.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
	
	void FixedUpdate () {
        // SpawnControll reads the score straight from GameController, so it does not depend on the
        // score field copied below.
        SpawnControll();                                                                    //Run spawn
        gradientPoint = BgControllerGp.instance.pointForGradient;                           //the variable for the gradient point for the ST4
        score = GameController.instance.score;

    }

    void SpawnControll()                                                                    //Spawn controller for the fuel
    {
        // The score is cast to int and then taken modulo 50, so 0, 50, 100 and so on qualify,
        // score 0 included. fuelSpawned latches after the first match and is never cleared in this
        // class.
        if ((int)GameController.instance.score % spawnRateFuel == 0 && !fuelSpawned)        //To make spawn every 50 score points
        {
            if (isFuelSpawn)
            {
                SpawnFuel();                                                                //Spawning the fuels
            }
            // This is set even when isFuelSpawn is false, so a skipped fuel spawn still uses up
            // its slot.
            fuelSpawned = true;                                                             //spawned
        }
    }

    public void SpawnRandomObstacle()                                                       //The spawner for the every obstacles
    {

        switch (obstacleCounter)                                                            //obstacleCounter (0-4 for the every stage)
        {

            case 0:                                                                         //ST1
                // Float Random.Range includes both ends, so X falls in [-(bothSideX-2),
                // bothSideX-2] and keeps a margin of 2 units from each side. For example,
                // bothSideX 6 gives -4 to 4.
                randX = Random.Range(-(RatiosControll.instance.bothSideX - 2), RatiosControll.instance.bothSideX - 2); //Making the random spawn X position, where the object will spawn on x axis (doesn't affect for all stages)
                Instantiate(StagesController.instance.stageObstacles[obstacleCounter], new Vector2(randX, Y), Quaternion.identity);     //Instantiate the ST1 with the random X and set Y (where to spawn on stage - 0, 1, 2, 3, 4)
                break;

            case 1:                                                                         //ST2
                randX = Random.Range(-(RatiosControll.instance.bothSideX - 2), RatiosControll.instance.bothSideX - 2);
                Instantiate(StagesController.instance.stageObstacles[obstacleCounter], new Vector2(randX, Y), Quaternion.identity);
                break;

            case 2:                                                                         //ST3
                randX = Random.Range(-(RatiosControll.instance.bothSideX - 2), RatiosControll.instance.bothSideX - 2);
                // This stage spawns at Y 19 instead of the shared Y of 21.
                Instantiate(StagesController.instance.stageObstacles[obstacleCounter], new Vector2(randX, 19), Quaternion.identity);
                break;

            case 3:                                                                         //ST4
                // Integer Random.Range excludes the upper bound, so this yields 0 or 1 and exactly
                // one bomb spawns.
                var randSpawnBomb = Random.Range(0, 2);                                     //To get the random spawn, on left or right site of the ST4 (Different Y axis spawn position)
                randX = Random.Range(-(RatiosControll.instance.bothSideX - 2), RatiosControll.instance.bothSideX - 2);      //Making the random spawn X position, where the object will spawn on x axis (doesn't affect for all stages)
                if (randSpawnBomb == 0)                                             //If randSpawnBomb is equal to 0, spawn the Left bomb
                {
                    Instantiate(ST_3LeftBomb, new Vector2(randX, Y), Quaternion.identity);         //Spawning the obstacle (LEFT BOMB)
                }

                if (randSpawnBomb == 1)                                             //If randSpawnBomb is equal to 1, spawn the Right bomb
                {
                    Instantiate(ST_3RightBomb, new Vector2(randX, Y), Quaternion.identity);        //Spawning the obstacle (RIGHT BOMB)
                }
                break;

            case 4:                                                                         //ST5 doesn't have the random spawn, because doesn't need it
                Instantiate(StagesController.instance.stageObstacles[4], new Vector2(0, (18)), Quaternion.identity);            //0 (X axis), None random spawn, only on one position - the middle of the screen before rope and players appear
                break;

        }

        // This runs after every call, including when obstacleCounter is outside 0-4 and nothing
        // was spawned.
        ItemsFunctionality.instance.ItemFunction(0);                                        //0 - Buy the item method
    }

    void SpawnFuel()                                                                        //Spawner of the fuels
    {
            // The range is fixed at -8 to 8 and is not tied to bothSideX.
            randX = Random.Range(-8f, 8f);      //Making the random spawn X position, where the object will spawn on x axis

    }
}
