/*
 * Reverses the sign of the shared moveForce when a GR4_Moving-tagged collider enters.
 */
using UnityEngine;

public class SideTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("GR4_Moving"))
        {
            StagesController.instance.moveForce *= -1;
        }
    }
}
