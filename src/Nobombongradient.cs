/*
 * Destroys this object when it touches a Bground-tagged collider while isGradient is set.
 */
using UnityEngine;

public class Nobombongradient : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (StagesController.instance.isGradient && collider2d.CompareTag("Bground"))
        {
            Destroy(this.gameObject);
        }
    }
}
