/*
 * Copies the coin counts held in StatisticsData into UI text fields every frame; the first
 * instance becomes the shared singleton and any later one destroys its game object.
 */
using UnityEngine;
using UnityEngine.UI;        
        
public class CashController : MonoBehaviour

{
    public StatisticsData sData;
    public static CashController instance;

    [SerializeField] public Text coinText1;
    [SerializeField] public Text coinText2;
    [SerializeField] public Text coinTextPR;

    public int coinPerCoin = 1; // количество за монету

    void Start()
    {

        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        coinText1.text = sData.coinsGD.ToString();
        coinTextPR.text = sData.coinsPR.ToString();
    }
}
