/*
 * Makes the sprite of any GR3_Paper-tagged collider that enters fully transparent; Shower sets it
 * back to opaque.
 */
using UnityEngine;

public class Hider : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if(collider2d.CompareTag("GR3_Paper"))
        {
            Color color = collider2d.GetComponent<SpriteRenderer>().color;
            color.a = 0f;
            collider2d.GetComponent<SpriteRenderer>().color = color;
        }
    }
}
