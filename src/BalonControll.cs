/*
 * Holds the data and UI parts for one color entry in the painting shop, and sends clicks on its
 * button to PaintingControll.BuyUseColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalonControll : MonoBehaviour
{
    public Image colorImage;
    public Sprite balloonImage;
    public GameObject boughtObj;
    public GameObject buyObj;
    public Text costText;
    public Button buyBtn;

    public bool bought;
    public bool isActive;
    public int id;
    public int cost;
    // Use this for initialization
    void Start()
    {
        // The lambda reads id through this component when the button is clicked, so it uses the id
        // value current at that moment.
        buyBtn.onClick.AddListener(() => { PaintingControll.instance.BuyUseColor(id); });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
