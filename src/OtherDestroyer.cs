using UnityEngine;

public class OtherDestroyer : MonoBehaviour {
    //This class is to destroy the objects if they dont collided with the player
    //In this class you can check the objects by their tag (Or by their component)

    private void OnTriggerEnter2D(Collider2D collider2d)
    {
        // Only objects carrying one of these tags are destroyed. Every other tag, the balloon's
        // included, passes through. A newly spawned type needs its tag added here or it is never
        // removed.
        if (collider2d.gameObject.CompareTag("StarsST5") || collider2d.gameObject.CompareTag("SiavoST4") || collider2d.gameObject.CompareTag("MeteoritRainST3") || collider2d.gameObject.CompareTag("MenuBg") || collider2d.CompareTag("StageObstacle5") || collider2d.CompareTag("PartOfRope") || collider2d.CompareTag("OtherStuff") || collider2d.CompareTag("Melnica") || collider2d.gameObject.CompareTag("Gradient2"))
        {
            Destroy(collider2d.gameObject);

        }
    }
	void Update () {
		
	}
}
