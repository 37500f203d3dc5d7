/*
 * Gives an obstacle's area effector a random push in one of two opposite directions. When the
 * balloon enters, the force is switched off 0.4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ST4Obstacle : MonoBehaviour
{
    private AreaEffector2D areaEffector2D;

    public int type;
    void Start()
    {

        areaEffector2D = GetComponent<AreaEffector2D>();
        // Random.Range(1, 3) with ints gives 1 or 2, so the force angle is 0 or 180 degrees.
        type = Random.Range(1, 3);

        switch (type)
        {
            case (1):
                areaEffector2D.forceAngle = 0;
                break;
            case (2):
                areaEffector2D.forceAngle = 180;
                break;
        }

    }

    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("balloon"))
        {
            StartCoroutine(InPower());
        }
    }
    IEnumerator InPower()
    {
        float timer = 0.4f;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        // The magnitude stays at 0 afterward, so the push acts only once per obstacle.
        areaEffector2D.forceMagnitude = 0f;
    }
}
