using UnityEngine;

/// <summary>
/// The flying balloon: picks up coins, ends the flight on a bomb and counts near misses.
/// </summary>
public class Balloon : MonoBehaviour
{
    public static Balloon instance;
    public StatisticsData sData;
    public GameObject magnet;
    public int nearBombs; // bombs passed close by in a row

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The magnet item pulls the coins within 4 units toward the balloon.
        if (magnet.activeSelf)
        {
            foreach (GameObject coin in GameObject.FindGameObjectsWithTag("Coin"))
            {
                if (Vector2.Distance(coin.transform.position, transform.position) < 4f)
                    coin.transform.position = Vector2.MoveTowards(coin.transform.position, transform.position, 10f * Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Coin"))
        {
            sData.coinsPR += CashController.instance.coinPerCoin;
            Destroy(other.gameObject);
        }
        else if (other.GetComponent<BombScript>() != null)
        {
            nearBombs = 0;
            if (!GameController.instance.god) GameController.instance.isAlive = false;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Leaving a bomb's wide zone without having exploded it is a near miss.
        if (other.CompareTag("NearBomb") && !other.GetComponentInChildren<BombScript>().exploded && GameController.instance.isAlive)
        {
            nearBombs++;
            sData.nearBombPQ++;
            sData.nearBombPR++;
            if (nearBombs > sData.maxNearBombInRowPR) sData.maxNearBombInRowPR = (short)nearBombs;
        }
    }
}
