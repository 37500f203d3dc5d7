/*
 * Knocks a bomb sideways when the balloon touches it. Type 0 pushes it left while tilting it
 * counter-clockwise; type 1 pushes it right while tilting it clockwise. Each frame,
 * RotationControll clamps the tilt at 90 degrees for type 0 or 270 degrees for type 1. Once
 * clamped, canRotate is false and later pushes stop moving it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombST_3 : MonoBehaviour
{
    public GameObject mainBomb;
    public GameObject animBomb;
    private Rigidbody2D rb2d;
    public int type;

    public bool canRotate = true;

    void Start()
    {
        this.rb2d = mainBomb.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        RotationControll();
    }

    void RotationControll()
    {
        float animRotation = animBomb.transform.rotation.eulerAngles.z;

        // Euler z is read in the 0 to 360 range. For type 1, which turns downward from 0 through
        // 359, any angle between 1 and 270 means it has passed 270.
        if (type == 1 && animRotation < 270f && animRotation > 1f)
        {
            // Nothing here sets canRotate back to true.
            canRotate = false;
            animBomb.transform.rotation = Quaternion.Euler(0, 0, 270f);
        }
        if (type == 0 && animRotation > 90f)
        {
            canRotate = false;
            animBomb.transform.rotation = Quaternion.Euler(0, 0, 90f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "balloon")
        {
            if (type == 0)
            {
                StartCoroutine(LeftPush());
            }
            if (type == 1)
            {
                StartCoroutine(RightPush());
            }
        }
    }
    /// <summary>
    /// For 0.15 s, each frame adds 15 units per second of leftward speed and 15.25 degrees of tilt.
    /// A bomb that has exploded or been clamped skips this. The velocity is zeroed at the end
    /// either way.
    /// </summary>
    IEnumerator LeftPush()
    {
        float timer = 0.15f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            if (!animBomb.GetComponent<BombScript>().exploded && canRotate)
            {
                Vector2 velo = rb2d.velocity;
                velo.x -= 15f;
                rb2d.velocity = velo;
                float zRotation = animBomb.transform.rotation.eulerAngles.z;
                zRotation += 15.25f;
                animBomb.transform.rotation = Quaternion.Euler(0, 0, zRotation);
            }
            yield return null;
        }
        rb2d.velocity = Vector2.zero;
    }
    IEnumerator RightPush()
    {
        float timer = 0.15f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            if (!animBomb.GetComponent<BombScript>().exploded && canRotate)
            {
                Vector2 velo = rb2d.velocity;
                velo.x += 15f;
                rb2d.velocity = velo;
                float zRotation = animBomb.transform.rotation.eulerAngles.z;
                zRotation -= 15.25f;
                animBomb.transform.rotation = Quaternion.Euler(0, 0, zRotation);
            }
            yield return null;
        }
        rb2d.velocity = Vector2.zero;
    }

}
