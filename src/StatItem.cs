using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds the UI references for one statistics row.
/// </summary>
public class StatItem : MonoBehaviour
{
    public Image image;
    public Text description;
    public Text amount;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
