/*
 * Moves an asteroid across the screen and keeps it spinning. Start picks a random side and height;
 * the asteroid starts on that side at x 11 or -11 and aims at the opposite side. AsteroidMovement
 * speeds it up toward the end point for 2 to 3 seconds. Unmovement then slows it to a stop and
 * hands it to a ScrollingBg component. A separate coroutine destroys the object once its position
 * equals endPos exactly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsteroidLife5 : MonoBehaviour
{

    private Rigidbody2D rb2d;

    private bool startFly;

    private int randSide;

    private int randRotationSide;

    public Vector2 startPos;

    public Vector2 endPos;

    private float flyTime;

    private float currentFlyTime;

    private float randY2;
    private float randY1;

    private float rotationScale;
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("balloon"))
        {
        }
    }

    IEnumerator BalloonPhysics()
    {
        float timer = 0.3f;
        GameController.instance.balloon.GetComponent<PolygonCollider2D>().isTrigger = false;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        GameController.instance.balloon.GetComponent<PolygonCollider2D>().isTrigger = true;
    }
    // Use this for initialization
    void Start()
    {
        // Random.Range(1, 3) with int arguments returns 1 or 2. This picks the starting side and
        // the spin direction, each with even odds.
        rb2d = GetComponent<Rigidbody2D>();
        flyTime = Random.Range(2, 5f);
        rotationScale = Random.Range(2f, 4f);
        randSide = Random.Range(1, 3);
        randRotationSide = Random.Range(1, 3);

        // The end height and start height are drawn independently. Their order decides whether
        // AsteroidMovement pushes the asteroid down, pushes it up, or leaves it level when they
        // are equal.
        randY2 = Random.Range(-8f, 13f);
        randY1 = Random.Range(-5.4f, 15f);

        if (randSide == 1)
        {
            startPos = new Vector2(-11f, randY1);
            rb2d.transform.position = startPos;
            endPos = new Vector2(11f, randY2);
        }
        if (randSide == 2)
        {
            startPos = new Vector2(11f, randY1);
            rb2d.transform.position = startPos;
            endPos = new Vector2(-11f, randY2);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Spins the asteroid by rotationScale degrees every frame, counter-clockwise for direction
        // 1 and clockwise for direction 2.
        if (randRotationSide == 1)
        {
            float zAngle = transform.rotation.eulerAngles.z;
            zAngle += rotationScale;
            transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, zAngle);
        }
        if (randRotationSide == 2)
        {
            float zAngle = transform.rotation.eulerAngles.z;
            zAngle -= rotationScale;
            transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, zAngle);
        }
        // startFly makes sure the acceleration coroutine starts only once.
        if (!startFly)
        {
            startFly = true;
            StartCoroutine(AsteroidMovement());
        }
        StartCoroutine(AsteroidMovementEnum());
    }
    IEnumerator AsteroidMovement()
    {
        // Velocity grows by randSpeed per second on each axis it moves along. For example,
        // randSpeed 2 held for 2.5 s adds about 5 units per second to x.
        float randSpeed = Random.Range(1f, 3f);
        currentFlyTime = Random.Range(2f, 3f);
        while (currentFlyTime > 0)
        {
            currentFlyTime -= Time.deltaTime;
            if (randSide == 1)
            {
                Vector2 velo = rb2d.velocity;
                velo.x += randSpeed * Time.deltaTime;
                rb2d.velocity = velo;
            }
            if (randSide == 2)
            {
                Vector2 velo = rb2d.velocity;
                velo.x += (-randSpeed) * Time.deltaTime;
                rb2d.velocity = velo;
            }
            if (randY1 > randY2)
            {
                Vector2 velo = rb2d.velocity;
                velo.y += (-randSpeed) * Time.deltaTime;
                rb2d.velocity = velo;
            }
            if (randY1 < randY2)
            {
                Vector2 velo = rb2d.velocity;
                velo.y += randSpeed * Time.deltaTime;
                rb2d.velocity = velo;
            }
            yield return null;
        }
        StartCoroutine(Unmovement());
    }
    /// <summary>
    /// Brakes the vertical speed over 1 second, then the horizontal speed over another second. Each
    /// frame lerps toward 0 by timer / 2, which rises to 0.5.
    /// </summary>
    IEnumerator Unmovement()
    {
        float timer = 0;
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            Vector2 velo = rb2d.velocity;
            velo.y = Mathf.Lerp(velo.y, 0, timer / 2);
            rb2d.velocity = velo;
            yield return null;
        }
        float timer2 = 0;
        while (timer2 < 1f)
        {
            timer2 += Time.deltaTime;
            Vector2 velo = rb2d.velocity;
            velo.x = Mathf.Lerp(velo.x, 0, timer2 / 2);
            rb2d.velocity = velo;
            yield return null;
        }

        rb2d.velocity = Vector2.zero;
        // Once stopped, the asteroid gets a ScrollingBg component.
        gameObject.AddComponent(typeof(ScrollingBg));
    }
    IEnumerator AsteroidMovementEnum()
    {
        // The loop exits only on an exact match between the position and endPos.
        while ((Vector2)this.transform.position != endPos)
        {
            yield return null;
        }
        Destroy(this.gameObject);
    }
}
