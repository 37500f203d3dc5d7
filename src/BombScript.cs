/*
 * Caches the Animator in Start; when a balloon-tagged collider enters, it marks the bomb exploded
 * and fires the "ex" trigger.
 */
using UnityEngine;

public class BombScript : MonoBehaviour
{
   private Animator animator;
    public bool exploded;
   void Start()
    {
        animator = gameObject.GetComponent<Animator>();
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "balloon")
        {
            exploded = true;
            animator.SetTrigger("ex");
        }
    }
}
