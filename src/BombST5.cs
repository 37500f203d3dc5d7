/*
 * Places a bomb at a random x between -5 and 5 at height 29, then spins it every frame while
 * pushing it sideways. Its spin speed is drawn from a range chosen by
 * GameController.spawnRateIncreaseCoef.
 */
using UnityEngine;

public class BombST5 : MonoBehaviour
{

    private float rotationScale;

    void Start()
    {
        // A coefficient from 0 down to just above -1 spins slowly, -1 to -2 faster, any other fastest.
        if (GameController.instance.spawnRateIncreaseCoef > -1 && GameController.instance.spawnRateIncreaseCoef <= 0f)
        {
            rotationScale = Random.Range(1.5f, 2.5f);
        }
        else if (GameController.instance.spawnRateIncreaseCoef >= -2f && GameController.instance.spawnRateIncreaseCoef <= -1f)
        {

            rotationScale = Random.Range(2f, 3.5f);
        }
        else
        {
            rotationScale = Random.Range(2.5f, 3.5f);
        }
        // Random.Range(1, 3) with ints gives direction 1 or 2.
        transform.position = new Vector2(Random.Range(-5F, 5f), 29F);
        randRotationSide = Random.Range(1, 3);

    }
    private int randRotationSide;
    void Update()
    {
        // Each frame, direction 1 turns the bomb counter-clockwise and lowers the x velocity by
        // half of rotationScale; direction 2 does the opposite. For example, rotationScale 2
        // shifts the x velocity by 1 each frame.
        if (randRotationSide == 1)
        {
            float zAngle = bomb.transform.rotation.eulerAngles.z;
            zAngle += rotationScale;
            bomb.transform.eulerAngles = new Vector3(bomb.transform.rotation.eulerAngles.x, bomb.transform.rotation.eulerAngles.y, zAngle);
            Vector2 velo = GetComponent<Rigidbody2D>().velocity;
            velo.x -= rotationScale / 2f;
            GetComponent<Rigidbody2D>().velocity = velo;
        }
        if (randRotationSide == 2)
        {
            float zAngle = bomb.transform.rotation.eulerAngles.z;
            zAngle -= rotationScale;
            bomb.transform.eulerAngles = new Vector3(bomb.transform.rotation.eulerAngles.x, bomb.transform.rotation.eulerAngles.y, zAngle);
            Vector2 velo = GetComponent<Rigidbody2D>().velocity;
            velo.x += rotationScale / 2f;
            GetComponent<Rigidbody2D>().velocity = velo;
        }
    }

    public GameObject bomb;
}
