/*
 * Every frame sets the attached Rigidbody2D moving downward at 0.3 units per second.
 */
using UnityEngine;

public class ScrollingMenu : MonoBehaviour
{
    private Rigidbody2D rb2d;

    private float scrollingSpeed = -0.3f;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        rb2d.velocity = new Vector2(0, scrollingSpeed);
    }
}   
