/*
 * Recycles a background tile. Once it scrolls below y = -80, it takes the sprite at
 * BgControllerGp's counter and moves up 128 units. If a gradient was marked as spawned, it also
 * flags the gradient in StagesController, advances the counter, clears spawned and starts the
 * gradient coroutine with the current score.
 */
using UnityEngine;

public class RepeatingBg : MonoBehaviour
{
    private Rigidbody2D rb2d;
    private BoxCollider2D collider;
    private float skySize;
    public int flipX;

    public bool flag = true;


    void Start()
    {   
        collider = GetComponent<BoxCollider2D>();
        skySize = collider.size.y;
        rb2d = GetComponent<Rigidbody2D>();
    
    }

    void Update()
    {
        if ((this.transform.position.y < -80)){
            
            RepeatingBackg();
        }
    }

    private void RepeatingBackg(){
        // The sprite is read before the counter++ below, so this tile still uses the old index.
        rb2d.GetComponent<SpriteRenderer>().sprite = BgControllerGp.instance.sprites[BgControllerGp.instance.counter];
        if(BgControllerGp.instance.spawned == true){

            StagesController.instance.isGradient = true;

            StagesController.instance.gradientStarted = false;

            BgControllerGp.instance.counter++;
            Debug.Log("ISGRADIENT couter = " + BgControllerGp.instance.counter);
            BgControllerGp.instance.spawned = false;

            
            StartCoroutine (StagesController.instance.GradientStartPos(GameController.instance.score));
            
        }
        
            // For example, a tile at y = -81 moves to y = 47.
            transform.position = (Vector2)transform.position + new Vector2(0,128);
        
    }

}
