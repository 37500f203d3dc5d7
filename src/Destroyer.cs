/*
 * Destroys any object with one of the listed tags when it enters this trigger. A Fuel object is
 * destroyed too, and RandomSpawner's fuelSpawned flag is reset to false.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private Rigidbody2D rb2d;

    private void OnTriggerEnter2D(Collider2D collider2d){
        if(collider2d.gameObject.tag == "NearBomb" || collider2d.gameObject.tag == "Coin" || collider2d.CompareTag("Arrow") || collider2d.gameObject.tag == "StageObstacle4" || collider2d.CompareTag("Gradient2")){
           Destroy(collider2d.gameObject);
        }
        if(collider2d.gameObject.tag == "Fuel"){
            Destroy(collider2d.gameObject);
            RandomSpawner.instance.fuelSpawned = false;
        }
    }
}
