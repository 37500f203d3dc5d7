/*
 * Keeps gradient4InHitWindow true while a GR4_Moving-tagged collider stays in this trigger, and
 * false for any other staying collider.
 */
using UnityEngine;

public class CenterTrigger : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D collider2d)
    {
        if (collider2d.tag == "GR4_Moving")
        {
            StagesController.instance.gradient4InHitWindow = true;
        }
        else
            StagesController.instance.gradient4InHitWindow = false;
    }
}
