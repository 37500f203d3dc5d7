/*
 * Makes the object jump at a fixed period: one second before each jump it turns around once on the
 * y axis, then it fires the Jump trigger.
 */
using UnityEngine;

public class OvcaLife : MonoBehaviour
{


    public Animator jumpAnim;

    public float jumpRate = 5f;

    public float counter;
    public bool rotate;
    // Use this for initialization
    void Start()
    {
        // Any Animator assigned in the inspector is replaced by the one on this object.
        jumpAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // With jumpRate 5, the turn happens once the counter passes 4 s and the jump once it
        // passes 5 s. The counter then restarts from 0, and rotate is cleared so the next cycle
        // can turn again.
        counter += Time.deltaTime;
        if (counter > jumpRate - 1f && !rotate)
        {
            if (this.gameObject.transform.eulerAngles.y == 0f)
            {

                this.gameObject.transform.eulerAngles = new Vector3(0f, 180);
            }
            else
            {
                this.gameObject.transform.eulerAngles = new Vector3(0f, 0);
            }
            rotate = true;
        }
        if (counter > jumpRate)
        {
            counter = 0f;
            jumpAnim.SetTrigger("Jump");
            rotate = false;
        }


    }
}
