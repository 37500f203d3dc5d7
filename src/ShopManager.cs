/*
 * Runs the in-game shop: it opens and closes the shop and its gadget and singles sections by swipe
 * or button, lists item rows, and handles buying, equipping and unequipping. Three dictionaries
 * hold the state: item status, the stock of each single, and which item id sits in each of the two
 * equip slots. Buy, TryUse and UnequipItem change those tables and then call ReloadStatus, which
 * redraws the rows already on screen. The equip actions also call ReloadItemsImage, which copies
 * the equipped gadget's art onto the balloons. GameController's flags decide which swipes count,
 * and sData supplies and receives the coin balance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{

    /// <summary>
    /// Coin balance: purchases are checked against coinsGD, which is charged and shown, and the
    /// amount spent is added to coinsSpentGS.
    /// </summary>
    public StatisticsData sData;

    /// <summary>
    /// Singleton set in Awake; the other scripts call into the shop through it.
    /// </summary>
    public static ShopManager instance;
    public GameObject content;
    public GameObject generalShop;
    public ShopItemObject[] shopItems;
    public ShopItemObject[] tempItems;
    public ShopItemObject[] gadgets;
    public ShopItemObject[] singles;
    public Text GapItem;
    public int replaceId;
    /// <summary>
    /// Status per item id from shopItems: 0 shows a Buy button, 1 shows Equip, and 2 marks the item
    /// as equipped in a slot.
    /// </summary>
    public Dictionary<int, int> itemsStatus = new Dictionary<int, int>();
    /// <summary>
    /// Stock count per single item id. Buy adds one, and a count of zero forces that item's status
    /// back to 0.
    /// </summary>
    public Dictionary<int, int> singleItemsStatus = new Dictionary<int, int>();
    /// <summary>
    /// Slot contents: key 0 is the gadget slot and key 1 the single slot, and each value is the
    /// equipped item id or -1 when empty.
    /// </summary>
    public Dictionary<int, int> slotStatus = new Dictionary<int, int>();

    public GameObject gadgetBtnActive;
    public GameObject gadgetBtnInactive;

    public GameObject singlesBtnActive;
    public GameObject singlesBtnInactive;

    public GameObject[] slots;
    public GameObject replaceObject;

    public GameObject shopItem;
    public GameObject slotGadget;
    public GameObject slotAbility;

    /// <summary>
    /// Pointer positions for swipe detection; both are reset to zero when the button is released.
    /// </summary>
    Vector2 fingerEnd;
    Vector2 fingerStart;

    public int moneyCoef = 1;

    public Text sectionText;
    public Text coinsText;

    /// <summary>
    /// A second ShopManager destroys itself, so the dictionaries are seeded only once. Every item
    /// that is later looked up must have been seeded here, or the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            foreach (ShopItemObject item in shopItems) itemsStatus[item.id] = 0;
            foreach (ShopItemObject item in singles) singleItemsStatus[item.id] = 0;
            // Both slots start empty.
            slotStatus[0] = slotStatus[1] = -1;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Update()
    {
        // The coin label is refreshed only while the shop is open, but swipes are checked every
        // frame.
        if (GameController.instance.isShop)
        {
            coinsText.text = sData.coinsGD.ToString();
        }
        SwipeControll();
    }
    /// <summary>
    /// Measures how far the pointer moved and chooses one action: a left swipe opens the shop from
    /// the main screen, a right swipe closes it when no inner section is open, and an upward swipe
    /// opens the gadget section. Mouse input is used, so on devices Unity reports touch as the
    /// mouse.
    /// </summary>
    public void SwipeControll()
    {
        if (Input.GetMouseButtonDown(0))
        {
            fingerStart = Input.mousePosition;
            fingerEnd = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {

            fingerEnd = Input.mousePosition;
            // A horizontal swipe is taken only when the x movement is larger than the y movement.
            // Otherwise only the upward case is tested.
            if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y))
            {

                // Negative x movement is a leftward drag. The shop opens only from the idle, alive
                // state with no other menu showing.
                if (fingerEnd.x - fingerStart.x < -50 && !GameController.instance.isStat && !GameController.instance.gamePlay && !GameController.instance.isShop && !GameController.instance.isInfoPage
                    && !GameController.instance.isRewardingMenu && GameController.instance.isAlive)
                {
                    OpenShop();
                }
                if (fingerEnd.x - fingerStart.x > 50 && !GameController.instance.isStat && !GameController.instance.gamePlay && GameController.instance.isShop
                    && !GameController.instance.isGadgetShop && !GameController.instance.isSinglesShop)
                {
                    CloseShop();
                }
            }
            else if (fingerEnd.y - fingerStart.y > 60 && GameController.instance.isShop && !GameController.instance.isPainting
                && !GameController.instance.isGadgetShop && !GameController.instance.isSinglesShop)
            {
                OpenGadgetShop();
            }
            // The start point moves to the current point every frame, so the thresholds apply to
            // movement within one frame. A 60-pixel drag spread over six frames of 10 pixels never
            // triggers.
            fingerStart = fingerEnd;
        }
        if (Input.GetMouseButtonUp(0))
        {
            fingerStart = Vector2.zero;
            fingerEnd = Vector2.zero;

        }
    }

    /// <summary>
    /// Clears every sub-mode flag before the animation so the shop always opens on its main page.
    /// SetSlots runs before isShop is set, so the slot icons are correct when the page appears.
    /// </summary>
    public void OpenShop()
    {
        GameController.instance.isGadgetShop = false;
        GameController.instance.isPainting = false;
        GameController.instance.isSinglesShop = false;
        GameController.instance.isCoinDonation = false;
        AnimationController.instance.OpenShop();
        SetSlots();
        GameController.instance.isShop = true;
    }
    /// <summary>
    /// Does nothing while an inner section is open. Otherwise it saves single stock and general
    /// data, then rebuilds the item look before the closing animation.
    /// </summary>
    public void CloseShop()
    {
        if (!GameController.instance.isGadgetShop && !GameController.instance.isSinglesShop)
        {

            DataControll.instance.SaveSingle();
            DataControll.instance.Save();
            DataControll.instance.isData = true;
            GameController.instance.ItemsPrepareLook();
            AnimationController.instance.CloseShop();
        }
    }
    /// <summary>
    /// Rebuilds the list with gadgets first. The inner-shop animation plays only when coming from
    /// the main page, and when switching from singles the singles button goes back to inactive.
    /// </summary>
    public void OpenGadgetShop()
    {
        GeneralSetItems(1);

        if (!GameController.instance.isGadgetShop && !GameController.instance.isSinglesShop)
        {
            AnimationController.instance.OpenInsideShop();
        }
        if (GameController.instance.isSinglesShop)
        {
            singlesBtnActive.SetActive(false);
            singlesBtnInactive.SetActive(true);
            GameController.instance.isSinglesShop = false;
        }
        sectionText.text = "Gadget section";
        gadgetBtnInactive.SetActive(false);
        gadgetBtnActive.SetActive(true);
        GameController.instance.isGadgetShop = true;
    }
    /// <summary>
    /// The inner-shop animation is skipped if a section or painting is already open. Both
    /// isGadgetShop and isSinglesShop end up true, so CloseShop and the swipe checks treat this
    /// state as an open inner section.
    /// </summary>
    public void OpenSinglesShop()
    {
        GeneralSetItems(2);
        if (!GameController.instance.isGadgetShop && !GameController.instance.isSinglesShop && !GameController.instance.isPainting)
        {
            AnimationController.instance.OpenInsideShop();
        }
        sectionText.text = "Gains section";
        GameController.instance.isGadgetShop = true;
        gadgetBtnActive.SetActive(false);
        gadgetBtnInactive.SetActive(true);
        singlesBtnActive.SetActive(true);
        singlesBtnInactive.SetActive(false);
        GameController.instance.isSinglesShop = true;

    }
    /// <summary>
    /// Plays only the closing animation; the section flags are left as they are.
    /// </summary>
    public void CloseGadgetShop()
    {
        AnimationController.instance.CloseInsideShop();
    }

    /// <summary>
    /// Always destroys the current rows first. Type 1 lists gadgets, type 2 lists singles, and any
    /// other value leaves the list empty.
    /// </summary>
    public void GeneralSetItems(int type)
    {

        CloseItems();
        Debug.Log("Click");
        switch (type)
        {
            case 1:
                SetItems(gadgets);
                break;
            case 2:
                SetItems(singles);
                break;
            default:
                break;
        }
         
    }
    /// <summary>
    /// Brings each slot's icon in line with the status tables. The slot's own Slot.id indexes both
    /// slotStatus and the slots array, so slots[i] must carry id i.
    /// </summary>
    public void SetSlots()
    {
        foreach (GameObject slot in slots)
        {
            if(slotStatus[slot.GetComponent<Slot>().id] != -1)
            {
                ShopItemObject needItem = Array.Find(shopItems, item => item.id == slotStatus[slot.GetComponent<Slot>().id]);
                // An equipped single with no stock drops to status 0. It then fails the next
                // check, and the slot is emptied. Example: slotStatus[1] = 5, itemsStatus[5] = 2
                // and singleItemsStatus[5] = 0 give status 0 and slotStatus[1] = -1.
                if (needItem.single && itemsStatus[needItem.id] == 2 && singleItemsStatus[needItem.id] == 0)
                {
                    itemsStatus[needItem.id] = 0;
                }
                if (needItem != null && itemsStatus[needItem.id] == 2)
                {
                    
                        slots[slot.GetComponent<Slot>().id].GetComponent<Slot>().useItemImage.gameObject.SetActive(true);
                        slots[slot.GetComponent<Slot>().id].GetComponent<Slot>().useItemImage.sprite = needItem.itemImage;
                    
                }
                else
                {
                    slotStatus[slot.GetComponent<Slot>().id] = -1;
                }
            }
            else
            {
                slots[slot.GetComponent<Slot>().id].GetComponent<Slot>().useItemImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Creates one row under content for each item and sets its buttons from the item's status and
    /// the current coins. Gadget and single rows follow separate rules, and an item flagged as both
    /// gets both sets applied.
    /// </summary>
    public void SetItems(ShopItemObject[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            ShopItem item = Instantiate(shopItem, content.transform).GetComponent<ShopItem>();
            ShopItemObject itemObj = items[i];

            // Gadget rows: status 0 shows an active or greyed Buy button depending on whether
            // coins cover the cost. Status 1 shows Equip, and status 2 shows the greyed Equiped
            // label with Unequip.
            if (itemObj.gadget)
            {
                switch (itemsStatus[itemObj.id])
                {
                    case 0:
                        if (sData.coinsGD >= itemObj.cost)
                        {
                            item.GrayBtn.SetActive(false);
                            item.buy.gameObject.SetActive(true);
                            item.buy.GetComponentInChildren<Text>().text = "Buy" + "\n" + itemObj.cost.ToString()+"yar";
                        }
                        else
                        {
                            item.buy.gameObject.SetActive(false);
                            item.GrayBtn.SetActive(true);
                            item.GrayBtn.GetComponentInChildren<Text>().text ="Buy" + "\n" + itemObj.cost.ToString() + "yar";
                        }
                           
                        break;
                    case 1:
                        item.GrayBtn.SetActive(false);
                        item.buy.gameObject.SetActive(false);
                        item.useBtn.gameObject.SetActive(true);
                        item.useBtn.GetComponentInChildren<Text>().text = "Equip";
                        item.unEquip.gameObject.SetActive(false);
                        item.BgActive.SetActive(false);
                        
                        item.ItemActive.gameObject.SetActive(false);
                        item.itemImage.sprite = itemObj.itemImage;
                                                        
                        break;
                    case 2:
                        item.useBtn.gameObject.SetActive(false);
                        item.ItemActive.SetActive(true);
                        item.BgActive.SetActive(true);
                        item.GrayBtn.SetActive(true);
                        item.GrayBtn.GetComponentInChildren<Text>().text = "Equiped";
                        item.unEquip.gameObject.SetActive(true);                                                
                        break;
                }
                item.itemAmount.gameObject.SetActive(false);
                item.itemId = itemObj.id;
                item.itemImage.sprite = itemObj.itemImage;
                item.itemName.text = itemObj.itemName;
                item.description.text = itemObj.description;
            }

            // Single rows show a Buy button at every status, active or greyed by affordability, so
            // more stock can always be added. Their equip buttons depend on the status and stock.
            if (itemObj.single)
            {
                if (itemsStatus[itemObj.id] == 1)
                {
                    item.unEquipSingle.gameObject.SetActive(false);
                    item.singleUseBtn.gameObject.SetActive(true);
                    item.BgActive.SetActive(false);
                    item.ItemActive.gameObject.SetActive(false);
                    item.itemImage.sprite = itemObj.itemImage;

                }

                if (itemsStatus[itemObj.id] == 2)
                {
                    item.unEquipSingle.gameObject.SetActive(true);
                    item.singleUseBtn.gameObject.SetActive(false);
                    item.ItemActive.SetActive(true);
                    item.BgActive.SetActive(true);
                }
                if (sData.coinsGD >= itemObj.cost)
                {
                    item.GrayBtn.SetActive(false);
                    item.buy.gameObject.SetActive(true);
                    item.buy.GetComponentInChildren<Text>().text = "Buy" + "\n" + itemObj.cost.ToString() + "yar";
                }
                else
                {
                    item.GrayBtn.SetActive(true);
                    item.buy.gameObject.SetActive(false);
                    item.GrayBtn.GetComponentInChildren<Text>().text = "Buy" + "\n" + itemObj.cost.ToString() + "yar";
                }
                // Zero stock forces status 0, and any stock makes an unequipped single owned (1);
                // an equipped one stays 2.
                if (singleItemsStatus[itemObj.id]==0) {
                    itemsStatus[itemObj.id] = 0;
                }
                if (singleItemsStatus[itemObj.id] > 0 && itemsStatus[itemObj.id] != 2)
                {
                    item.singleUseBtn.gameObject.SetActive(true);
                    item.singleUseBtn.GetComponentInChildren<Text>().text = "Equip";
                    itemsStatus[itemObj.id] = 1;
                }
                else
                {
                    item.singleUseBtn.gameObject.SetActive(false);
                }
                item.amountBg.SetActive(true);
                item.itemId = itemObj.id;
                item.itemImage.sprite = itemObj.itemImage;
                item.itemName.text = itemObj.itemName;
                item.description.text = itemObj.description;
                item.cost.text = itemObj.cost.ToString();
                item.itemAmount.gameObject.SetActive(true);
                // The stock count is shown as, for example, x3.
                item.itemAmount.text = "x" + singleItemsStatus[item.itemId].ToString();
            }
        }
    }

    /// <summary>
    /// An equipped single whose stock has run out leaves slot 1 and goes back to status 1. Only
    /// single ids are checked, so the gadget slot is never touched here.
    /// </summary>
    public void CheckSingleItemsAmount()
    {        
        foreach(ShopItemObject item in singles){
            
            if (singleItemsStatus[item.id] == 0 && itemsStatus[item.id] == 2)
            {
                slotStatus[1] = -1;
                itemsStatus[item.id] = 1;
                Debug.Log("Slot: "+slotStatus[1]);
                
            }
        }
    }

    /// <summary>
    /// Adds a tier heading under this object for counter 1, 2 or 3. Any other value adds nothing.
    /// </summary>
    public void SetGapItem(int counter) {

        switch (counter)
        {
            case 1:
                Instantiate(GapItem, transform).text = ("Tier: Singles");

                break;
            case 2:
                Instantiate(GapItem, transform).text = ("Tier: Abilities");

                break;
            case 3:
                Instantiate(GapItem, transform).text = ("Tier: Gadgets");

                break;
        }
    }
 
    /// <summary>
    /// Rows and headings are found by tag, so only objects tagged ShopItem or GapItem are removed.
    /// Unity's Destroy takes effect at the end of the frame, not at once.
    /// </summary>
    public void CloseItems()
    {
        foreach (GameObject _object in GameObject.FindGameObjectsWithTag("ShopItem"))
        {
            Destroy(_object);
        }
        foreach (GameObject _object in GameObject.FindGameObjectsWithTag("GapItem"))
        {
            Destroy(_object);
        }
    }

    /// <summary>
    /// Copies the art of each equipped gadget onto the start, game and shop balloons. If more than
    /// one gadget had status 2, the last one in shopItems would win.
    /// </summary>
    public void ReloadItemsImage()
    {
        bool isUpgradeFind = false;
        foreach (ShopItemObject item in shopItems)
        {
            if(itemsStatus[item.id] == 2 && item.gadget)
            {
                Debug.Log("BAALLLOON UPGRADE " + item.name);
                isUpgradeFind = true;
                GameController.instance.startBalloon.GetComponent<BalloonItems>().item.sprite = item.itemBalloonImage;
                GameController.instance.startBalloon.GetComponent<BalloonItems>().item.transform.localPosition = item.BalloonImagePos;


                GameController.instance.gameBalloon.GetComponent<BalloonItems>().item.sprite = item.itemBalloonImage;
                GameController.instance.gameBalloon.GetComponent<BalloonItems>().item.transform.localPosition = item.BalloonImagePos;

                Color tempColor = GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.color;
                // The shop balloon image is faded out when nothing is equipped, so its alpha is
                // set back to opaque here.
                tempColor.a = 1f;
                GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.color = tempColor;

                GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.sprite = item.itemBalloonImage;
                GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.rectTransform.localPosition = item.ShopBalloonImagePos;
                GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.rectTransform.sizeDelta = item.ShopBalloonImageSize;
            }
        }

        // With no equipped gadget, the shop balloon image is made transparent and the other two
        // balloons' sprites are cleared.
        if (!isUpgradeFind)
        {
           
                Debug.Log("DISABLE");
                Color tempColor = GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.color;
                tempColor.a = 0f;
                GameController.instance.shopBalloon.GetComponent<BalloonItems>().itemImage.color = tempColor;
                GameController.instance.startBalloon.GetComponent<BalloonItems>().item.sprite = null;
                GameController.instance.gameBalloon.GetComponent<BalloonItems>().item.sprite = null;
           
        }


    }

    /// <summary>
    /// Empties the slot that matches the item's kind, gadget slot 0 or single slot 1. Whatever id
    /// occupied that slot goes back to status 1, then the rows and balloon art are refreshed.
    /// </summary>
    public void UnequipItem(int itemId)
    {
        ShopItemObject needItem = Array.Find(shopItems, item => item.id == itemId);
        if (needItem.gadget) {
            if (slotStatus[0] != -1)
            {
                Debug.Log("OLD:" + slotStatus[0]);
                itemsStatus[slotStatus[0]] = 1;
            }
            slotStatus[0] = -1;
            slots[0].GetComponent<Slot>().useItemImage.gameObject.SetActive(false);
        }

        if (needItem.single)
        {
            if (slotStatus[1] != -1)
            {
                Debug.Log("OLD:" + slotStatus[0]);
                itemsStatus[slotStatus[1]] = 1;
            }
            slotStatus[1] = -1;
            slots[1].GetComponent<Slot>().useItemImage.gameObject.SetActive(false);
        }        

        ReloadStatus();
        ReloadItemsImage();
    }
    /// <summary>
    /// Charges cost only when coins cover it. A single adds one to its stock on every purchase,
    /// while other items move to status 1 unless equipped. Example: cost 30 with 100 coins leaves
    /// 70 coins and adds 30 to coinsSpentGS.
    /// </summary>
    public void Buy(int itemId)
    {
        ShopItemObject needItem = Array.Find(shopItems, item => item.id == itemId);
        Debug.Log(needItem.description);
        if (needItem.single && needItem.cost <= sData.coinsGD)
        {
            Debug.Log("Successfuly bought -" + needItem.cost + "$");
            singleItemsStatus[needItem.id]++;
            sData.coinsGD -= needItem.cost;
            sData.coinsSpentGS += needItem.cost;
        }

        if (itemsStatus[needItem.id] != 2 && !needItem.single && needItem.cost <= sData.coinsGD)
        {
            itemsStatus[needItem.id] = 1;
            Debug.Log("Successfuly bought -" + needItem.cost + "$");
            sData.coinsGD -= needItem.cost;
            sData.coinsSpentGS += needItem.cost;
        }


        ReloadStatus();
    }

    /// <summary>
    /// Updates the rows already on screen in place, without recreating them, by looking up each
    /// row's itemId in shopItems. The same status and affordability rules as SetItems are used.
    /// </summary>
    public void ReloadStatus()
    {

        foreach(GameObject _object in GameObject.FindGameObjectsWithTag("ShopItem"))
        {
            ShopItem currentItem = _object.GetComponent<ShopItem>();
            Debug.Log("CURR ID" + currentItem.itemId);
            ShopItemObject needItem = Array.Find(shopItems, item => item.id == currentItem.itemId);
            
            
            Debug.Log(needItem.cost);
            if (needItem.gadget)
            {
                switch (itemsStatus[needItem.id])
                {
                    case 0:
                        if (sData.coinsGD >= needItem.cost)
                        {
                            currentItem.GrayBtn.SetActive(false);
                            currentItem.buy.gameObject.SetActive(true);
                            currentItem.buy.GetComponentInChildren<Text>().text = "Buy" + "\n" + needItem.cost.ToString() + "yar";
                        }
                        else {
                            currentItem.buy.gameObject.SetActive(false);
                                                        currentItem.GrayBtn.SetActive(true);
                            currentItem.GrayBtn.GetComponentInChildren<Text>().text = "Buy" + "\n" + needItem.cost.ToString() + "yar";

                        }
                        break;
                    case 1:
                        currentItem.GrayBtn.SetActive(false);
                        currentItem.buy.gameObject.SetActive(false);
                        currentItem.useBtn.gameObject.SetActive(true);
                        currentItem.useBtn.GetComponentInChildren<Text>().text = "Equip";
                        currentItem.unEquip.gameObject.SetActive(false);
                        currentItem.BgActive.SetActive(false);

                        currentItem.ItemActive.gameObject.SetActive(false);
                        currentItem.itemImage.sprite = needItem.itemImage;

                        break;
                    case 2:
                        currentItem.useBtn.gameObject.SetActive(false);
                        currentItem.ItemActive.SetActive(true);
                        currentItem.BgActive.SetActive(true);
                        currentItem.GrayBtn.SetActive(true);
                        currentItem.GrayBtn.GetComponentInChildren<Text>().text = "Equiped";
                        currentItem.unEquip.gameObject.SetActive(true);
                        break;
                }
                currentItem.itemId = needItem.id;
                currentItem.itemImage.sprite = needItem.itemImage;
                currentItem.itemName.text = needItem.itemName;
                currentItem.description.text = needItem.description;
            }

            if (needItem.single)
            {
                if (itemsStatus[needItem.id] == 1)
                {
                    currentItem.unEquipSingle.gameObject.SetActive(false);
                    currentItem.singleUseBtn.gameObject.SetActive(true);
                    currentItem.BgActive.SetActive(false);
                    currentItem.ItemActive.gameObject.SetActive(false);
                    currentItem.itemImage.sprite = needItem.itemImage;
                }

                if (itemsStatus[needItem.id] == 2)
                {
                    currentItem.unEquipSingle.gameObject.SetActive(true);
                    currentItem.singleUseBtn.gameObject.SetActive(false);
                    currentItem.ItemActive.SetActive(true);
                    currentItem.BgActive.SetActive(true);
                }
                if (sData.coinsGD >= needItem.cost)
                {
                    currentItem.GrayBtn.SetActive(false);
                    currentItem.buy.gameObject.SetActive(true);
                    currentItem.buy.GetComponentInChildren<Text>().text = "Buy" + "\n" + needItem.cost.ToString() + "yar";
                }
                else
                {
                    currentItem.GrayBtn.SetActive(true);
                    currentItem.buy.gameObject.SetActive(false);
                    currentItem.GrayBtn.GetComponentInChildren<Text>().text = "Buy" + "\n" + needItem.cost.ToString() + "yar";
                }
                                
                // Unlike SetItems, this pass does not change itemsStatus: stock only decides
                // whether the Equip button shows.
                if (singleItemsStatus[needItem.id] > 0)
                {
                    currentItem.singleUseBtn.gameObject.SetActive(true);
                    currentItem.singleUseBtn.GetComponentInChildren<Text>().text = "Equip";
                }
                else
                {
                    currentItem.singleUseBtn.gameObject.SetActive(false);
                }
                currentItem.itemId = needItem.id;
                currentItem.itemImage.sprite = needItem.itemImage;
                currentItem.itemName.text = needItem.itemName;
                currentItem.description.text = needItem.description;
                currentItem.cost.text = needItem.cost.ToString();
                currentItem.itemAmount.gameObject.SetActive(true);
                currentItem.itemAmount.text = "x"+singleItemsStatus[currentItem.itemId].ToString();
            }
        }
        // Only two slots exist, keys 0 and 1. An occupied slot gets its item's icon, and empty
        // slots are left unchanged here.
        for (int i=0; i<2; i++)
        {
            Debug.Log("III = " + i);    
                if(slotStatus[i] != -1)
                {
                    ShopItemObject needItem = Array.Find(shopItems, item => item.id == slotStatus[i]);                    
                        slots[i].GetComponent<Slot>().useItemImage.gameObject.SetActive(true);
                        slots[i].GetComponent<Slot>().useItemImage.sprite = needItem.itemImage;
                    
                }
            
        }
    }
    /// <summary>
    /// Equips an item into the slot for its kind. The previous occupant goes back to status 1, and
    /// the new id gets status 2. Example: gadget 3 equipped, then TryUse(7) gives itemsStatus[3] =
    /// 1, slotStatus[0] = 7 and itemsStatus[7] = 2.
    /// </summary>
    public void TryUse(int itemId)
    {
        ShopItemObject needItem = Array.Find(shopItems, item => item.id == itemId);

        if(needItem.gadget)
        {
            if (slotStatus[0] != -1) {
                Debug.Log("OLD:" + slotStatus[0]);
                itemsStatus[slotStatus[0]] = 1;
            }
            slotStatus[0] = needItem.id;
            slots[0].GetComponent<Slot>().useItemImage.gameObject.SetActive(true);
            slots[0].GetComponent<Slot>().useItemImage.sprite = needItem.itemImage;
            itemsStatus[needItem.id] = 2;
            ReloadStatus();
        }
        if (needItem.single)
        {
            if (slotStatus[1] != -1)
            {
                Debug.Log("OLD:" + slotStatus[0]);
                itemsStatus[slotStatus[1]] = 1;
            }
            slotStatus[1] = needItem.id;
            slots[1].GetComponent<Slot>().useItemImage.gameObject.SetActive(true);
            slots[1].GetComponent<Slot>().useItemImage.sprite = needItem.itemImage;
            itemsStatus[needItem.id] = 2;            
            ReloadStatus();
        }
        // Runs for either kind, so the balloon art follows whichever gadget is now equipped.
        ReloadItemsImage();
    }
   
    
}
