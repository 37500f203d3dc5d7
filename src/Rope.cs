/*
 * Builds and cuts a hanging chain of hinged links. Rope.Start instantiates 45 link prefabs under
 * itself, each hinged to the previous link's body, starting from root. The last link is handed to
 * EndLink, which hinges its own object to it and, a second later, makes the object tagged
 * StartBalloon dynamic. RopeCutter destroys any Link-tagged collider under the held mouse button
 * and flags GameController when the second link is cut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndLink : MonoBehaviour
{
    public void ConnectEnd(Rigidbody2D endRb)
    {
        HingeJoint2D link = gameObject.AddComponent<HingeJoint2D>();
        link.autoConfigureConnectedAnchor = false;
        link.connectedBody = endRb;
        link.anchor = Vector2.zero;
        // The hinge attaches 0.4 units up the end link, in that link's local space.
        link.connectedAnchor = new Vector2(0, 0.4f);
        
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        var timer = 1f;
        // Counts down one second of frame time before the balloon is released.
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        GameObject.FindGameObjectWithTag("StartBalloon").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}

public class Rope : MonoBehaviour
{

    public GameObject root;
    public GameObject linkPrefab;
    public EndLink endLink;

    private int links = 45;

    void Start()
    {
        GenerateRope();
    }


    private void GenerateRope()
    {
        Rigidbody2D prevLink = root.GetComponent<Rigidbody2D>();

        for (int i = 0; i < links; i++)
        {
            GameObject link = Instantiate(linkPrefab, transform);
            HingeJoint2D joint = link.GetComponent<HingeJoint2D>();
            joint.connectedBody = prevLink;

            if(i == links - 1)
            {
                endLink.ConnectEnd(link.GetComponent<Rigidbody2D>());
            }
            else
            {
                prevLink = link.GetComponent<Rigidbody2D>();
            }
        }
    }

}
public class RopeCutter : MonoBehaviour
{
    int cutLinks;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.tag == "Link")
            {
                cutLinks++;
                Destroy(hit.collider.gameObject);
                if (cutLinks == 2)
                {
                    GameController.instance.click = true;
                }
            }
        }

    }
}
