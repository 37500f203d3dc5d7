using UnityEngine;

public class ScrollingBg : MonoBehaviour
{
    public static ScrollingBg instance;
    private Rigidbody2D rb2d;

    public bool revived = false;

    void Start(){
        instance = this;
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Start boost acitve
        if(ItemsFunctionality.instance.startBoost == true){
            rb2d.velocity = new Vector2(0,-GameController.instance.flyingSpeed);
        }

        // Active during  pregameplay
        if(GameController.instance.isAlive == true && GameController.instance.preGamePlay == true){
            rb2d.velocity = new Vector2(0,-GameController.instance.flyingSpeed);
        }
        
        // Gameplay active normal speed
        if(GameController.instance.isAlive == true && GameController.instance.gamePlay == true && ItemsFunctionality.instance.startBoost == false){
            // In normal gameplay, the speed is 1.6 times flyingSpeed. For example, a flyingSpeed
            // of 5 gives a downward velocity of 8.
            rb2d.velocity = new Vector2(0,-GameController.instance.flyingSpeed * 1.6f);
        }

        // When character dies stops the scrolling bg
        if(GameController.instance.isAlive == false && rb2d.gameObject.tag != "NearBomb"){
            rb2d.velocity = Vector2.zero;
        }

        // Forces the bomb to go faster
        if(GameController.instance.isAlive == false && rb2d.gameObject.tag == "NearBomb"){
            rb2d.velocity = new Vector2(0,-20);
        }

        // dieReady stops every object except NearBomb, whatever isAlive is.
        if(GameController.instance.dieReady == true && rb2d.gameObject.tag != "NearBomb"){
            rb2d.velocity = Vector2.zero;
        }

        // Gradient block gameobject speed
        if(this.gameObject.tag == "Gradient2"){
           rb2d.velocity = new Vector2(0, -GameController.instance.flyingSpeed * 16f);
        }

        if(this.gameObject.tag == "StageObstacle4"){
           rb2d.velocity = new Vector2(0, -GameController.instance.normalSpeed);
        }

        // Arrow speed when coming true this.transform
        if(this.gameObject.tag == "Arrow"){
           rb2d.velocity = new Vector2(0, -GameController.instance.flyingSpeed * 20f);
        }

    }



}
