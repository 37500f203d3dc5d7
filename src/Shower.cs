/*
 * Makes the sprite of any GR3_Paper-tagged collider that enters fully opaque; Hider sets it back
 * to transparent.
 */
using UnityEngine;

public class Shower : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("GR3_Paper"))
        {
            Color color = collider2d.GetComponent<SpriteRenderer>().color;
            color.a = 1f;
            collider2d.GetComponent<SpriteRenderer>().color = color;
        }
    }
}
