/*
 * Gives a decoration a random size and a random mirrored orientation when it spawns.
 */
using UnityEngine;

public class SiavoElement : MonoBehaviour
{

    public int randRotation;
    void Start()
    {
        // The width is between 2.1 and 5 and the height between 2.5 and 6.
        float siavoX = Random.Range(2.1f, 5);
        float siavoY = Random.Range(2.5f, 6);
        transform.localScale = new Vector2(siavoX, siavoY);
        // The int range gives 0 to 3. A half turn about x flips the object vertically, one about y
        // flips it horizontally, both flip it both ways, and 3 leaves it unrotated.
        randRotation = Random.Range(0, 4);
        switch (randRotation)
        {
            case (0):
                transform.rotation = Quaternion.Euler(new Vector2(180f, 0f));
                break;
            case (1):
                transform.rotation = Quaternion.Euler(new Vector2(0f, 180f));
                break;
            case (2):
                transform.rotation = Quaternion.Euler(new Vector2(180f, 180f));
                break;
            case (3):
                transform.rotation = Quaternion.Euler(Vector2.zero);
                break;
        }
    }

    void Update()
    {

    }
}
