/*
 * Keeps the buy and use state of each balloon color in colorStatus, keyed by entry id: 0 means not
 * bought, 1 means bought, 2 means in use. Awake seeds the map from the prefab list. GenerateColors
 * spawns one shop entry per prefab and sets up its buttons from the map. BuyUseColor, reached from
 * each entry's button, spends coins from sData to buy a color or switches the active color on the
 * shop entry and on both GameController balloons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaintingControll : MonoBehaviour
{
    public static PaintingControll instance;
    public StatisticsData sData;
    public Sprite RedBalloon;
    public GameObject paintBalloon;

    public GameObject[] balons;

    public GameObject balon;
    public GameObject spawnContent;


    public Dictionary<int, int> colorStatus = new Dictionary<int, int>();
    void Awake()
    {
        // Each Awake overwrites instance, so the last one to run wins.
        instance = this;
        // Only entries whose sprite is RedBalloon start as in use (2); all others start as not
        // bought (0). A duplicate id overwrites the earlier one.
        foreach (GameObject b in balons) colorStatus[b.GetComponent<BalonControll>().id] = b.GetComponent<BalonControll>().balloonImage == RedBalloon ? 2 : 0;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void GenerateColors()
    {
        foreach (GameObject balon in balons)
        {
            // A new entry is spawned on every call, and AdditionalAnim.ClosePainting destroys them
            // by the Balon tag.
            GameObject balonObj = Instantiate(balon, spawnContent.transform);
            BalonControll balonController = balonObj.GetComponent<BalonControll>();
            switch (colorStatus[balonController.id])
            {
                case (2):
                    balonController.buyObj.SetActive(false);
                    balonController.boughtObj.SetActive(true);
                    balonController.bought = true;
                    balonController.isActive = true;
                    break;
                // A bought but unused entry keeps whatever isActive value its prefab has.
                case (1):
                    balonController.buyObj.SetActive(false);
                    balonController.boughtObj.SetActive(true);
                    balonController.bought = true;
                    break;
                case (0):
                    balonController.buyObj.SetActive(true);
                    balonController.boughtObj.SetActive(false);
                    balonController.bought = false;
                    balonController.isActive = false;
                    break;
            }
        }
    }

    public void BuyUseColor(int id)
    {
        GameObject[] balon = GameObject.FindGameObjectsWithTag("Balon");
        // Looks up the spawned entry by id among objects tagged Balon, so the painting list must
        // be open.
        BalonControll activeController = System.Array.Find(balon, n => n.GetComponent<BalonControll>().id == id).GetComponent<BalonControll>();
        if (colorStatus[id] == 0)
        {
            // A purchase needs coinsGD at least equal to cost; on success the cost also counts
            // toward coinsSpentGS.
            if (sData.coinsGD >= activeController.cost)
            {
                colorStatus[id] = 1;
                activeController.bought = true;
                sData.coinsGD -= activeController.cost;
                sData.coinsSpentGS += activeController.cost;
                activeController.buyObj.SetActive(false);
                activeController.boughtObj.SetActive(true);
                Debug.Log("You bought ");
            }
            else
            {
                Debug.Log("You don't have enough money");
            }
        }
        else if (colorStatus[id] == 1)
        {
            // Switching expects one entry with isActive set; it returns to 1 and the chosen entry
            // becomes 2. An entry already at 2 matches neither branch and nothing changes.
            BalonControll previousController = System.Array.Find(balon, n => n.GetComponent<BalonControll>().isActive).GetComponent<BalonControll>();
            previousController.isActive = false;
            colorStatus[previousController.id] = 1;
            colorStatus[id] = 2;
            activeController.isActive = true;
            paintBalloon.GetComponent<Image>().sprite = activeController.balloonImage;

            GameController.instance.startBalloon.GetComponent<SpriteRenderer>().sprite = activeController.balloonImage;
            GameController.instance.gameBalloon.GetComponent<SpriteRenderer>().sprite = activeController.balloonImage;
        }
    }
}
