/*
 * Hides its own object after it has been active for just over two seconds, then resets the timer
 * so the next activation counts from zero.
 */
using UnityEngine;

public class Deactivator : MonoBehaviour
{
    private Rigidbody2D rb;
    private float time;
    void Start(){
        rb = GetComponent<Rigidbody2D>();
    }   


    void Update()
    {
        if(rb.gameObject.active == true){
            time += Time.deltaTime;
            if(time > 2){
                rb.gameObject.SetActive(false);
                time = 0;
            }
           
        }
    }
}
