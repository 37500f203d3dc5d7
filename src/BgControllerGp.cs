/*
 * Holds shared background state in a single instance: the sprite array, a counter that indexes it,
 * and flags that repeating backgrounds read. Each frame it copies the current stage from
 * StagesController. While gradientStart is set and the counter is not 8, it clears the flag,
 * advances the counter once, and sets spawned so the next recycled background begins a gradient.
 */
using UnityEngine;

public class BgControllerGp : MonoBehaviour
{
    public static BgControllerGp instance;


    [HideInInspector]
    public GameObject[] bgs;
    public Sprite[] sprites;
    public Sprite startLocation;
    public int counter;
    public SpriteRenderer[] startLocations;

    public int currentStage;
    [HideInInspector]
    public float skySize;
    public bool spawned = false;

    // new location for when gradient is active
    public bool gradientStart = false;

    [Range(30, 500)]
    public int pointForGradient;

    // Start is called before the first frame update
    void Start()
    {   
        if(instance == null){
            instance = this;
        }else{
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        currentStage = StagesController.instance.currentStage;

        if(gradientStart == true){
            if(CheckCounter() == true){
                        Debug.Log("GRADIENT START = true");
                        gradientStart = false;
                        Debug.Log("2new counter = " + counter);
                        counter++;
                        spawned = true;
                        Debug.Log("2new counter = " + counter);
            }
        }
    }


    public bool CheckCounter(){
        // Returns false only when the counter equals exactly 8, so any other value, including
        // values above 8, passes.
        if(counter == 8){
            return false;
        }else{
            return true;
        }

        
    }

}
