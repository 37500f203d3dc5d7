using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds only a sprite and a UI image reference and has no behaviour of its own.
/// </summary>
public class BalloonItems : MonoBehaviour
{
    public SpriteRenderer item;
    public Image itemImage;
    
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
