using UnityEngine;

/// <summary>
/// Sits on a screen edge. When the balloon enters it, the balloon is stopped, placed at a fixed X
/// and turned upright. The tag of the side field decides the direction, not this object's own tag.
/// </summary>
public class SideObstacle : MonoBehaviour
{
    public Rigidbody2D balloon;                                     //Balloon rigidbody2d

    public Rigidbody2D side;                                        //left or right side rigidbody2d

    void OnTriggerEnter2D(Collider2D collider)                      //Moving the balloon on other side of the screen
    {
        if (collider.gameObject.tag == "balloon")                   //If the collided object has a balloon tag run if statement
        {
            if (side.gameObject.tag == "LeftSide")                  //If left side object has a tag LeftSide run if statement
            {
                // Velocity is cleared before the move so the balloon does not keep drifting into
                // the edge after being placed.
                balloon.velocity = Vector2.zero;                    //Removing the old velocity
                Vector2 pos = balloon.position;                     //Geting the object position
                // LeftSide places the balloon at X -1.95 and RightSide at +1.95. Y is kept
                // unchanged.
                pos.x = -1.95f;                                     //Changing the position on X axis
                balloon.position = pos;                             //Changing the balloon position
                balloon.transform.rotation = Quaternion.Euler(0, 0, 0); //Resetting the balloon rotation
            }
            if (side.gameObject.tag == "RightSide")                 //If right side object has a tag RightSide run if statement
            {
                balloon.velocity = Vector2.zero;                    //Removing the old velocity
                Vector2 pos = balloon.position;                     //Geting the object position
                pos.x = 1.95f;                                      //Changing the position on X axis
                balloon.position = pos;                             //Changing the balloon position
                balloon.transform.rotation = Quaternion.Euler(0, 0, 0); //Resetting the balloon rotation
            }
        }
    }
}
