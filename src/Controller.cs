/*
 * Every frame, sets this object's SpriteRenderer alpha to 0 while its x position is left of -2.9
 * and to 1 otherwise, hiding the sprite past that line and showing it again when it comes back.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public bool canHide, canShow;

    // Update is called once per frame
    void Update()
    {
        if (gameObject.transform.position.x < -2.9f)
        {
            Color color = this.gameObject.GetComponent<SpriteRenderer>().color;
            color.a = 0f;
            this.gameObject.GetComponent<SpriteRenderer>().color = color;
        }
        else
        {
            Color color = this.gameObject.GetComponent<SpriteRenderer>().color;
            color.a = 1f;
            this.gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }
}
