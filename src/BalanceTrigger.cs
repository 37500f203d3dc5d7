/*
 * Reverses the sign of StagesController's shared moveForce whenever a BalanceZone-tagged collider
 * enters.
 */
using UnityEngine;

public class BalanceTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("BalanceZone"))
        {
            StagesController.instance.moveForce *= -1;
        }
    }
}
