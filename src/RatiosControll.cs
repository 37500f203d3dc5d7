/*
 * Steers a balloon horizontally from shared game state, and also holds two helpers: one puts the
 * shop UI back to its closed layout and one drops a random coin pattern for the current stage.
 * Controll reads flags and tuning values from GameController.instance and
 * StagesController.instance, then writes the balloon's velocity in a fixed order: wall push,
 * out-of-bounds death, player turning, drift damping and a final snap to zero. Its step sizes are
 * per-second rates multiplied by Time.deltaTime. bothSideX must be read in Start before Controll
 * relies on it.
 */
using UnityEngine;

public class RatiosControll : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently woken instance; other scripts reach these methods through it, so
    /// a second copy in a scene replaces the first.
    /// </summary>
    public static RatiosControll instance;
   
    /// <summary>
    /// Screen width in pixels, taken once in Awake and not refreshed if the window later changes
    /// size.
    /// </summary>
    public int screenWidth;
    /// <summary>
    /// X position of the object tagged RightSide; the left wall is taken to be its mirror at
    /// -bothSideX.
    /// </summary>
    public float bothSideX;

    private void Awake()
    {
        instance = this;
        screenWidth = Screen.width;
    }
    private void Start()
    {
        // Runs in Start, after every Awake in the loaded scene; FindGameObjectWithTag returns null
        // if no object carries the tag, and reading its transform then throws. Until this runs
        // bothSideX is 0, so both wall checks in Controll would cover -3 < x < 3, with the
        // right-push block winning because it runs second.
        bothSideX = GameObject.FindGameObjectWithTag("RightSide").transform.position.x;
    }
    private void Update()
    {
       
    }
    /// <summary>
    /// Changes only the x component of the balloon's velocity; each block re-reads the velocity, so
    /// later blocks see what earlier ones wrote.
    /// </summary>
    public void Controll()
    {
        // Within 3 units of the right wall, with sideControll on, horizontal speed is replaced by
        // a fixed drift of -0.9 toward the center. Example: bothSideX = 8 gives a threshold of 5,
        // so a balloon at x = 5.5 moving right at 4 leaves this block at -0.9.
        if (GameController.instance.balloon.position.x > bothSideX - 3 && GameController.instance.sideControll)
        {
            Vector2 v = GameController.instance.balloon.velocity;
            v.x = -0.9f;
            GameController.instance.balloon.velocity = v;
        }
        // Mirror of the right-wall check: left of -(bothSideX - 3) the speed becomes +0.9.
        if (GameController.instance.balloon.position.x < -(bothSideX - 3) && GameController.instance.sideControll)
        {
            Vector2 v = GameController.instance.balloon.velocity;
            v.x = 0.9f;
            GameController.instance.balloon.velocity = v;
        }
        // This bound is fixed at 11 and does not depend on bothSideX. Every call made while the
        // balloon is outside it starts a new run of ST4Death.
        if(GameController.instance.balloon.position.x>11 || GameController.instance.balloon.position.x<-11)
        {
            StartCoroutine(GameController.instance.ST4Death());
        }
        if(GameController.instance.leftturn)
        {
            Vector2 v = GameController.instance.balloon.velocity;
            if (!StagesController.instance.isGradient)
            {
                // On normal stages the step grows with flyingSpeed: turnSpeed 7, flyingSpeed 2 and
                // deltaTime 0.02 give 7 * 2 / 14 * 0.02 = 0.02 per call.
                v.x += -GameController.instance.turnSpeed * GameController.instance.flyingSpeed / 14 * Time.deltaTime;
                
            }
               
            else
            {
                // On gradient stages flyingSpeed is ignored: turnSpeed 7 and deltaTime 0.02 give 7
                // / 1.5 * 0.02 ≈ 0.093 per call.
                v.x += -GameController.instance.turnSpeed / 1.5f * Time.deltaTime;
               
            }
            GameController.instance.balloon.velocity = v;
        }
        // Same steps as the left turn with the sign flipped, so holding both directions on the
        // same stage type makes the two changes cancel.
        if(GameController.instance.rightturn)
        {
            Vector2 v = GameController.instance.balloon.velocity;
            if (!StagesController.instance.isGradient)
            {
                v.x += GameController.instance.turnSpeed * GameController.instance.flyingSpeed / 14 * Time.deltaTime;
                
            }
            else
            {
                v.x += GameController.instance.turnSpeed / 1.5f * Time.deltaTime;
               
            }
            GameController.instance.balloon.velocity = v;
        }
        // The next four blocks pull vx back toward zero only while no turn is held. Between -10
        // and 10 the pull is turnSpeed / 2 per second; beyond ±10 it is the stronger turnSpeed /
        // 1.3. At exactly -10 or 10 none of them match, so that call applies no damping.
        if (GameController.instance.balloon.velocity.x<0)
        {
            if (GameController.instance.balloon.velocity.x > -10 && !GameController.instance.leftturn && !GameController.instance.rightturn)
            {
                Vector2 v = GameController.instance.balloon.velocity;
                v.x += GameController.instance.turnSpeed / 2 * Time.deltaTime;
                GameController.instance.balloon.velocity = v;
            }
           
        }
        // Below -10 the pull is turnSpeed / 1.3 per second, about 1.5 times the near-zero rate of
        // turnSpeed / 2.
        if (GameController.instance.balloon.velocity.x < -10 && !GameController.instance.leftturn && !GameController.instance.rightturn)
            {
                Vector2 v = GameController.instance.balloon.velocity;
            v.x += GameController.instance.turnSpeed / 1.3f * Time.deltaTime;
            GameController.instance.balloon.velocity = v;
            }
        // Mirror of the block above for speeds over 10.
        if (GameController.instance.balloon.velocity.x>10 && !GameController.instance.leftturn && !GameController.instance.rightturn)
        {
            Vector2 v = GameController.instance.balloon.velocity;
            v.x += -GameController.instance.turnSpeed / 1.3f * Time.deltaTime;
            GameController.instance.balloon.velocity = v;
        }
        // Reads vx after the negative-side damping, so a small negative value pushed just past
        // zero is pulled back again in the same call. Example: vx = -0.05, turnSpeed 7, deltaTime
        // 0.02: the step is 0.07, giving 0.02, and this block returns it to -0.05.
        if (GameController.instance.balloon.velocity.x > 0)
        {
            if (GameController.instance.balloon.velocity.x < 10 && !GameController.instance.leftturn && !GameController.instance.rightturn)
            {
                Vector2 v = GameController.instance.balloon.velocity;
                v.x += -GameController.instance.turnSpeed / 2 * Time.deltaTime;
                GameController.instance.balloon.velocity = v;
            }

        }
        // Ends that back-and-forth: once |vx| is under 0.3 with no turn held, speed is set to 0
        // and the balloon's rotation reset. Gradient stages skip this, leaving small speeds and
        // the rotation as they are.
        if (Mathf.Abs(GameController.instance.balloon.velocity.x) < 0.3f && !GameController.instance.rightturn && !GameController.instance.leftturn && !StagesController.instance.isGradient)
        {
            GameController.instance.balloon.transform.eulerAngles = Vector3.zero;
            Vector2 v = GameController.instance.balloon.velocity;
            v.x = 0;
            GameController.instance.balloon.velocity = v;
        }
           
    }
    /// <summary>
    /// Puts the shop UI back in its closed state: fixed anchored positions for the gadget shop,
    /// coin animation, coin donate window and paints, palka rotated to 45 degrees, all four shop
    /// flags on GameController cleared, DestroyBalons called and generalShop hidden. Nothing here
    /// checks the current state, so a call while the shop is already closed reapplies the same
    /// values.
    /// </summary>
    public void CloseShopDoor()
    {
        AnimationController.instance.gadgetShop.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-45, 645);
        AnimationController.instance.coinAnim.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, -60);
        AnimationController.instance.coinDonateWindow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(8.3f, -80.7f);
        AnimationController.instance.paints.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0,-135);
        AnimationController.instance.palka.gameObject.transform.eulerAngles = new Vector3(0, 0, 45);
        // The Vector2 converts to a Vector3 with z = 0. The scale is set before the window is
        // deactivated, and an inactive object keeps its scale, so the window is at 0.1 when next
        // shown unless something else sets it.
        AnimationController.instance.coinDonateWindow.transform.localScale = new Vector2(0.1f, 0.1f);
        AnimationController.instance.coinDonateWindow.gameObject.SetActive(false);
        GameController.instance.isCoinDonation = false;
        GameController.instance.isGadgetShop = false;
        GameController.instance.isSinglesShop = false;
        GameController.instance.isPainting = false;
        AnimationController.instance.DestroyBalons();
        ShopManager.instance.generalShop.SetActive(false);
    }
    /// <summary>
    /// Spawns one coin prefab chosen by the current stage and a random pattern index, at a fixed
    /// height with a pattern-specific horizontal spread. Stages other than 1 to 5 spawn nothing,
    /// and the created object is not kept.
    /// </summary>
    public void SpawnCoins()
    {
        // Integer Random.Range excludes the upper bound, so r is 0 to 9 and each stage's
        // coinStyles array needs at least ten entries or the index throws.
        int r = Random.Range(0,10);
        switch (StagesController.instance.currentStage)
        {
            case 1:
               switch (r)
                {
                    case 0:
                        // Float Random.Range includes both ends, so this places the pattern
                        // anywhere from x = -4 to 4 at y = 20; the other cases differ only in
                        // array, spread and height.
                        Instantiate(StagesController.instance.coinStyles1[r],new Vector2(Random.Range(-4f,4f),20),Quaternion.identity);
                       
                        break;
                    case 1:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-3f, 3f), 20), Quaternion.identity);
                       
                        break;
                    case 2:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-5f, 5f), 20), Quaternion.identity);
                        
                        break;
                    case 3:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-3f, 3f), 20), Quaternion.identity);
                       
                        break;
                    case 4:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-3.5f, 3.5f), 20), Quaternion.identity);
                       
                        break;
                    case 5:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-5f, 5f), 20), Quaternion.identity);
                       
                        break;
                    case 6:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-5f, 5f), 21), Quaternion.identity);
                     
                        break;
                    case 7:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-4f, 4f), 20), Quaternion.identity);
                       
                        break;
                    case 8:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-4f, 4f), 20), Quaternion.identity);
                       
                        break;
                    case 9:
                        Instantiate(StagesController.instance.coinStyles1[r], new Vector2(Random.Range(-4f, 4f), 21), Quaternion.identity);
                       
                        break;
                }
                break;
            // Example: stage 2 with r = 5 spawns coinStyles2[5] at x between -0.5 and 0.5 and y =
            // 19.
            case 2:
                switch(r)
                {
                    case 0:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-5f, 5f), 20), Quaternion.identity);
                       
                        break;
                    case 1:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-4.0f, 4f), 20), Quaternion.identity);
                       
                        break;
                    case 2:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-4f, 4f), 21), Quaternion.identity);
                      
                        break;
                    case 3:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-2.5f, 2.5f), 20), Quaternion.identity);
                       
                        break;
                    case 4:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-4f, 4f), 17), Quaternion.identity);
                     
                        break;
                    case 5:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-0.5f, 0.5f), 19), Quaternion.identity);
                    
                        break;
                    case 6:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-1f, 1f), 20), Quaternion.identity);
                      
                        break;
                    case 7:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-3f, 3f), 21), Quaternion.identity);
                      
                        break;
                    case 8:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-4f, 4f), 17), Quaternion.identity);
                      
                        break;
                    case 9:
                        Instantiate(StagesController.instance.coinStyles2[r], new Vector2(Random.Range(-4f, 4f), 17), Quaternion.identity);
                    
                        break;
                }
                break;
            case 3:
                switch (r)
                {
                    case 0:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-2f, 2f), 19), Quaternion.identity);
                        
                        break;
                    case 1:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-3.0f, 3f),21), Quaternion.identity);
                       
                        break;
                    case 2:
                        // Unlike the others this range is one-sided, so the pattern appears only
                        // at or left of x = 0.
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-2f, 0f), 17), Quaternion.identity);
                     
                        break;
                    case 3:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-5f, 5f), 19), Quaternion.identity);
                       
                        break;
                    case 4:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-2f, 2f), 20), Quaternion.identity);
                      
                        break;
                    case 5:
                        // No random offset: this pattern always appears at x = 0.
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(0, 19), Quaternion.identity);
                       
                        break;
                    case 6:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-3f, 3f), 22), Quaternion.identity);
                       
                        break;
                    case 7:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-3f, 3f), 22), Quaternion.identity);
                      
                        break;
                    case 8:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-5f, 5f), 17), Quaternion.identity);
                       
                        break;
                    case 9:
                        Instantiate(StagesController.instance.coinStyles3[r], new Vector2(Random.Range(-3f, 3f), 19), Quaternion.identity);
                      
                        break;
                }
                break;
            case 4:
                switch (r)
                {
                    case 0:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-4f, 4f), 21), Quaternion.identity);
                     
                        break;
                    case 1:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-1f, 1f), 17), Quaternion.identity);
                       
                        break;
                    case 2:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-1f, 1f), 23), Quaternion.identity);
                      
                        break;
                    case 3:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-1f, 1f), 18), Quaternion.identity);
                      
                        break;
                    case 4:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-1f, 1f), 21), Quaternion.identity);
                        
                        break;
                    case 5:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-1f, 1f), 17), Quaternion.identity);
                      
                        break;
                    case 6:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-2f, 2f), 22), Quaternion.identity);
                     
                        break;
                    case 7:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-2f, 2f), 18), Quaternion.identity);
                       
                        break;
                    case 8:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-2f, 2f), 19), Quaternion.identity);
                      
                        break;
                    case 9:
                        Instantiate(StagesController.instance.coinStyles4[r], new Vector2(Random.Range(-2f, 2f), 19), Quaternion.identity);
                      
                        break;
                }
                break;
            // Most stage 5 patterns use a fixed x of 0; only r = 0, 7 and 9 get a random offset.
            case 5:
                switch (r)
                {
                    case 0:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(Random.Range(-4f, 4f), 26), Quaternion.identity);
                    
                        break;
                    case 1:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 18), Quaternion.identity);
                       
                        break;
                    case 2:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 21), Quaternion.identity);
                       
                        break;
                    case 3:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 21), Quaternion.identity);
                       
                        break;
                    case 4:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 17), Quaternion.identity);
                      
                        break;
                    case 5:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 20), Quaternion.identity);
                      
                        break;
                    case 6:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 18), Quaternion.identity);
                      
                        break;
                    case 7:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(Random.Range(-1f, 1f), 19), Quaternion.identity);
                      
                        break;
                    case 8:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(0, 21), Quaternion.identity);
                     
                        break;
                    case 9:
                        Instantiate(StagesController.instance.coinStyles5[r], new Vector2(Random.Range(-1f, 1f), 20), Quaternion.identity);
                     
                        break;
                }
                break;
        }
    }
}
