/*
 * Wires the buttons of one shop entry to ShopManager, passing this entry's itemId so buy, use and
 * unequip actions reach the right item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Button buy;
    public Text itemName;
    public Text description;
    public Text itemAmount;
    public GameObject BgActive;
    public GameObject ItemActive;
    public GameObject amountBg;
    public Button unEquipSingle;
    public Button unEquip;
    public GameObject GrayBtn;
    public Button useBtn;
    public Button singleUseBtn;
    public Image itemImage;
    public Text cost;
    public int amount;
    public int itemId;

    void Start()
    {
        // Both use buttons call TryUse and both unequip buttons call UnequipItem; each lambda
        // reads itemId when clicked, so a value assigned after Start still applies.
        buy.onClick.AddListener(() => 
            {
                ShopManager.instance.Buy(itemId);
            });
        useBtn.onClick.AddListener(()=>
            {
                ShopManager.instance.TryUse(itemId);
            }
        );
        singleUseBtn.onClick.AddListener(() =>
            {
                ShopManager.instance.TryUse(itemId);
            }
        );
        unEquip.onClick.AddListener(() => 
            {
                ShopManager.instance.UnequipItem(itemId);
            }
        );
        unEquipSingle.onClick.AddListener(() =>
            {
                ShopManager.instance.UnequipItem(itemId);
            }
        );
    }

    void Update()
    {
    
    }
}
