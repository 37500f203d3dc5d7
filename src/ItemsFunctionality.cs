/*
 * Applies shop item effects during a run and drives the revive and stage-skip sequences.
 * ItemFunction is reached directly or through BalloonUse with the active gadget's id, and runs
 * only when DataControll reports data. For most ids it checks for an item status of 2 in
 * ShopManager, then toggles a magnet, resizes the balloon, grants timed invulnerability, flashes a
 * bomb indicator, raises the money coefficient or skips ahead a stage. The longer effects are
 * coroutines that poll score or Time.deltaTime each frame and write shared singleton state in
 * GameController, RandomSpawner, StagesController and BgControllerGp. Several of them pause
 * spawning and turn it back on when they finish. Reviver charges for and starts a revive, which
 * ResetPosition then carries out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemsFunctionality : MonoBehaviour
{
    public static ItemsFunctionality instance;
    public StatisticsData sData;
    private ShopItemObject[] shopItems;
    public GameObject BombIndicator;
    public Balloon balloon;
    /// <summary>
    /// Set to true whenever one of the single-use items (ids 20 to 25) is consumed in ItemFunction.
    /// </summary>
    public bool singleItemUsed;
    public bool startBoost;
    public bool gradientSkiped;
    public bool reviving;
    public bool canRevive;
    public GameObject[] stageUpGradients;
    public GameObject ItemUseBtnInGame;
    public SpriteRenderer itemUseImageBalloon;
    public ShopItemObject activeGadget;
    /// <summary>
    /// Set back to true at the end of ResetPosition.
    /// </summary>
    public bool singleUse = true;
    /// <summary>
    /// Gates Invulnerability: false from activation until the Reloading cooldown has finished.
    /// </summary>
    bool isActiveGod = true;
    /// <summary>
    /// Seconds left in Reloading; counted down to zero and reset to 10 afterwards, so each
    /// activation waits the full period.
    /// </summary>
    float coolDown = 10f;

    private void Awake()
    {
        // Keeps the first instance as the shared one; any later copy destroys its whole
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else { Destroy(gameObject); }
    }

    public void Start()
    {
        // Caches ShopManager's item array, so ShopManager.instance must already be assigned when
        // this Start runs.
        shopItems = ShopManager.instance.shopItems;
    }

    public void ItemFunction(int itemId)
    {
        // Every item effect is skipped while DataControll.instance.isData is false.
        if (DataControll.instance.isData)
        {
            switch (itemId)
            {
                case 0:
                    // Status 2 is the only value that triggers an effect here; for the magnet and
                    // reduction items any other status switches the effect off instead.
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        StartCoroutine(BombScanner());
                    }
                    break;
                case 1:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        Magnet(true);
                    }
                    else
                    {
                        Magnet(false);
                    }
                    break;
                // Invulnerability is not gated by itemsStatus; its own isActiveGod flag limits
                // reuse instead.
                case 3:
                    Invulnerability();
                    break;
                case 2:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        Reduction(true);
                    }
                    else
                    {
                        Reduction(false);
                    }
                    break;
                // Ids 20 and 21 each consume one single-use charge and set the money coefficient
                // to 2 or 3 respectively.
                case 20:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        ShopManager.instance.moneyCoef = 2;
                    }
                    break;
                case 21:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        ShopManager.instance.moneyCoef = 3;
                    }
                    break;
                // Ids 22 to 25 consume one charge and jump to stage id minus 20, e.g. id 24 calls
                // StageUp(4).
                case 22:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        StageUp(2);
                    }
                    break;
                case 23:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        StageUp(3);
                    }
                    break;
                case 24:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        StageUp(4);
                    }
                    break;
                case 25:
                    if (ShopManager.instance.itemsStatus[itemId] == 2)
                    {
                        singleItemUsed = true;
                        ShopManager.instance.singleItemsStatus[itemId] -= 1;
                        StageUp(5);
                    }
                    break;
            }
        }
    }

    public void BalloonUse()
    {
        // activeGadget must be assigned before this is called, since its id selects the effect.
        ItemFunction(activeGadget.id);
    }

    public void StageUp(int location)
    {
        // Stops spawning while the stage state jumps; DistanceForStageUp turns it back on.
        RandomSpawner.instance.isSpawn = false;
        StagesController.instance.currentStage = location;
        StagesController.instance.currentGradient = location - 1;
        RandomSpawner.instance.obstacleCounter = location - 1;
        // Background index for the stage: location 3 gives ((3-2)*2)+2 = 4 and location 2 gives 2,
        // so each stage advances two sprites.
        BgControllerGp.instance.counter = ((location-2) * 2) + 2;
        // The upper start slot shows the new stage's background and the lower slot shows the start
        // image.
        BgControllerGp.instance.startLocations[1].sprite = BgControllerGp.instance.sprites[BgControllerGp.instance.counter];
        BgControllerGp.instance.startLocations[0].sprite = BgControllerGp.instance.startLocation;
        Debug.Log("HERE");
        StartCoroutine(DistanceForStageUp(location));
    }

    IEnumerator DistanceForStageUp(int location)
    {
        float startScore = GameController.instance.score;
        // Places this stage's gradient 37 units below the upper start background;
        // stageUpGradients[0] belongs to location 2, so the array starts at location 2.
        Instantiate(stageUpGradients[location - 2], new Vector2(0, BgControllerGp.instance.startLocations[1].gameObject.transform.position.y - 37f), Quaternion.identity);
        // Waits until the score has risen by 14 since the jump, e.g. from 50 to 64, before
        // spawning resumes.
        while (GameController.instance.score - startScore < 14f)
        {
            yield return null;
        }
        RandomSpawner.instance.isSpawn = true;
    }

    IEnumerator StartPosition()
    {
        // Adds 0.8 per second to upward velocity until the balloon passes y = -3.5, then stops it.
        while (GameController.instance.balloon.transform.position.y < -3.5f)
        {
            Vector2 velocity = GameController.instance.balloon.velocity;
            velocity.y += 0.8f * Time.deltaTime;
            GameController.instance.balloon.velocity = velocity;
            yield return null;
        }
        GameController.instance.balloon.velocity = Vector2.zero;
    }

    IEnumerator StartBoost()
    {
        GameController.instance.TapToFlyText.GetComponent<Animator>().SetTrigger("Pressed");
        // Eases flyingSpeed 8% of the way toward 80 each frame until the whole-number score
        // exceeds 170; the step is per frame, so the ramp length depends on frame rate.
        while ((int)GameController.instance.score <= 170)
        {
            GameController.instance.flyingSpeed = Mathf.Lerp(GameController.instance.flyingSpeed, 80f, 0.08f);
            yield return null;
        }
        StartCoroutine(StartDeBoost());
    }

    IEnumerator StartDeBoost()
    {
        while ((int)GameController.instance.score <= 200)
        {
            // Eases 3% per frame back toward the current stage's speed until the score passes 200;
            // stagesSpeeds is indexed by currentStage minus 1, so stage 1 uses element 0.
            GameController.instance.flyingSpeed = Mathf.Lerp(GameController.instance.flyingSpeed, StagesController.instance.stagesSpeeds[StagesController.instance.currentStage-1], 0.03f);
            yield return null;
        }
        // Snaps to the exact stage speed, since the easing alone never quite reaches it, then ends
        // the boost and restarts spawning.
        GameController.instance.flyingSpeed = StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1];
        startBoost = false;
        RandomSpawner.instance.isSpawn = true;
    }

    public void Reviver(int type)
    {
        // Moves the balloon to (0, -19) on every call, before any payment check.
        balloon.transform.position = new Vector2(0, -19);
        // Type 2 costs 200 coins: with enough it restores time scale, deducts, allows reviving and
        // recurses with type 0, e.g. 250 coins leaves 50; otherwise it only logs.
        if (type == 2)
        {
            if (sData.coinsGD >= 200)
            {
                Time.timeScale = 1;
                sData.coinsGD -= 200;
                canRevive = true;
                Reviver(0);
            }
            else
            {
                Debug.Log("You DontHave enough money");
            }
        }
        // Type 0 proceeds only once canRevive is true, swapping the death and revive screens for
        // the game screen and starting ResetPosition.
        if (type == 0 && canRevive == true)
        {
            reviving = true;
            GameController.instance.dieReady = false;
            ScrollingBg.instance.revived = true;
            GameController.instance.IntRevive.SetActive(false);
            GameController.instance.IntDeath.SetActive(false);
            GameController.instance.IntGame.SetActive(true);
            GameController.instance.fullDeath = false;
            AnimationController.instance.smallBalloon.SetActive(false);
            StartCoroutine(ResetPosition());
        }
    }

    IEnumerator ResetPosition()
    {
        // Keeps the balloon invulnerable with spawning stopped and gameplay off for the whole
        // return.
        GameController.instance.balloon.transform.rotation = Quaternion.Euler(Vector2.zero);
        GameController.instance.god = true;
        RandomSpawner.instance.isSpawn = false;
        GameController.instance.preGamePlay = true;
        GameController.instance.isAlive = true;
        GameController.instance.gamePlay = false;
        GameController.instance.balloon.velocity = Vector2.zero;
        // Raises flyingSpeed by 15 per second until it reaches the stage speed, then sets it
        // exactly so it cannot overshoot.
        while (GameController.instance.flyingSpeed < StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1])
        {
            GameController.instance.flyingSpeed += 15f * Time.deltaTime;
            yield return null;
        }
        GameController.instance.flyingSpeed = StagesController.instance.stagesSpeeds[StagesController.instance.currentStage - 1];
        // Adds 8 per second to upward velocity until the balloon reaches yStartPos or gameplay is
        // switched on; the score keeps growing at flyingSpeed/16*10 per second meanwhile, e.g. 20
        // per second at speed 32.
        while (GameController.instance.balloon.position.y < GameController.instance.yStartPos && GameController.instance.gamePlay == false)
        {
            Vector2 velocity = GameController.instance.balloon.velocity;
            velocity.y += 8f * Time.deltaTime;
            GameController.instance.balloon.velocity = velocity;
            GameController.instance.scoreText.text = GameController.instance.score.ToString("0");
            GameController.instance.score += GameController.instance.flyingSpeed / 16 * Time.deltaTime * 10f;
            yield return null;
        }
        // Restores normal play: spawning on, invulnerability and the god toggle off, death flags
        // cleared and rotation reset.
        RandomSpawner.instance.isSpawn = true;
        singleUse = true;
        GameController.instance.preGamePlay = false;
        GameController.instance.balloon.velocity = Vector2.zero;
        GameController.instance.gamePlay = true;
        GameController.instance.toggleGod.isOn = false;
        GameController.instance.pastDeathWaiting = false;
        reviving = false;
        GameController.instance.IntDeath.SetActive(false);
        GameController.instance.god = false;
        GameController.instance.reviveAd = false;
        GameController.instance.balloon.transform.rotation = Quaternion.Euler(Vector2.zero);
    }

    public IEnumerator BombScanner()
    {
        Debug.Log("ACTIVING ITEM");
        // Shows the indicator at the spawner's randX, 15 units up, for about 0.6 seconds.
        Instantiate(BombIndicator, new Vector2(RandomSpawner.instance.randX, 15f), Quaternion.identity);
        float timer = 0.6f;
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        Destroy(GameObject.FindGameObjectWithTag("BombIndicator"));
    }

    void DoubleTap()
    {
        // A pending double tap zeroes the velocity, pushes the balloon sideways at turnSpeedUp and
        // clears its flag so it acts once.
        if (GameController.instance.doubleTapLeft == true)
        {
            if (StagesController.instance.onGradient == true)
            {
                switch (StagesController.instance.currentGradient)
                {
                    case 1:
                         break;
                    case 2:
                        break;
                }
            }
            GameController.instance.balloon.velocity = Vector2.zero;
            GameController.instance.balloon.velocity += new Vector2(-GameController.instance.turnSpeedUp, 0);
            GameController.instance.doubleTapLeft = false;
        }
        if (GameController.instance.doubleTapRight == true)
        {
            if (StagesController.instance.onGradient == true)
            {
                switch (StagesController.instance.currentGradient)
                {
                    case 1:
                        break;
                    case 2:
                        break;
                }
            }
            GameController.instance.balloon.velocity = Vector2.zero;
            GameController.instance.balloon.velocity += new Vector2(GameController.instance.turnSpeedUp, 0);
            GameController.instance.doubleTapRight = false;
        }
    }

    void HelpPlane(bool isActive)
    {
        // With isActive true nothing moves; otherwise the stage-1 indicator closes 1.2% of its
        // vertical gap to the balloon per call.
        if (isActive)
        {
            return;
        }
        else
        {
            Vector2 position = GameObject.FindGameObjectWithTag("Stage1PlaneIndicator").transform.position;
            position.y = Mathf.Lerp(position.y, GameController.instance.balloon.transform.position.y, 0.012f);
            GameObject.FindGameObjectWithTag("Stage1PlaneIndicator").transform.position = position;
        }
    }

    void Invulnerability ()
    {
        // Only one activation at a time: isActiveGod stays false through 5 seconds of
        // invulnerability and the 10 second reload.
        if (isActiveGod == true)
        {
            isActiveGod = false;
            GameController.instance.god = true;
            StartCoroutine(InGodMod());
        }
    }

    IEnumerator InGodMod()
    {
        // Shows the gadget's in-game balloon sprite and hides the use button while invulnerability
        // lasts.
        itemUseImageBalloon.gameObject.SetActive(true);
        itemUseImageBalloon.sprite = activeGadget.inGameBalloonImage;
        ItemUseBtnInGame.SetActive(false);
        Debug.Log("GOD");
        float timer = 5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        
        GameController.instance.god = false;
        Debug.Log("ENDGOD");
        itemUseImageBalloon.gameObject.SetActive(false);
        StartCoroutine(Reloading());
    }

    IEnumerator Reloading()
    {
        // Counts the cooldown down, then brings back the use button and rearms the item.
        while(coolDown > 0)
        {
            coolDown -= Time.deltaTime;
            yield return null;
        }
        ItemUseBtnInGame.SetActive(true);
        isActiveGod = true;
        coolDown = 10f;
    }

    void Magnet(bool isActive)
    {
        // Magnet visibility follows the item's status each time ItemFunction handles id 1.
        if (isActive)
        {
            balloon.magnet.SetActive(true);
        }
        else
        {
            balloon.magnet.SetActive(false);
        }
    }

    void Reduction(bool isActiveReduction)
    {
        // The active reduction scales both balloons to 0.82; otherwise both return to 0.9.
        if (isActiveReduction)
        {
            Debug.Log("REDUCTION");
            GameController.instance.startBalloon.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
            GameController.instance.gameBalloon.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
        }
        else
        {
            Debug.Log("DISREDUCTION");
            GameController.instance.gameBalloon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            GameController.instance.startBalloon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
    }
}
