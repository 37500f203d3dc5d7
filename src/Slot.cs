/*
 * Holds one equip slot's icon and item: UseItem shows the item's sprite, UnequipItem clears it,
 * and id is the key ShopManager uses in its slot tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour
{
    public bool isOn;
    public Image useItemImage;
    public ShopItemObject useItem;
    public int id;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UseItem(ShopItemObject item)
    {
        Debug.Log("EQUIPED");
        useItem = item;
        useItemImage.gameObject.SetActive(true);
        useItemImage.sprite = item.itemImage;
    }

    public void UnequipItem()
    {
        useItem = null;
        useItemImage.sprite = null;
        useItemImage.gameObject.SetActive(false);
    }

}
