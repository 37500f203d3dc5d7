// Jobs 13, 14, 16, 17, 18 and 20: the GamePlay scene's menu screens, and the rules of the shop,
// the colours, the store and the menu ad.
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Each test loads GamePlay and works its menu screens through the host and the managers'
/// instances, checking the coins in Data against the prices and the statuses that the shop, paint
/// and purchase code keep. Item finds a shop item by its id and gives null when no item has it.
/// </summary>
public class MenuTests : GameTest
{
    public MenuTests() => LoadGamePlay();

    static ShopItemObject Item(int id) => System.Array.Find(ShopManager.instance.shopItems, i => i.id == id);

    [Fact]
    public void StatisticsPanelListsTotalsAndQuestLevelAndClosesBySwipeOrEscape()
    {
        Data.coinsEarnGS = 77;
        QuestManager.instance.currentLvl = 2;
        QuestManager.instance.currentLvlStar = 2;
        Click("Stats");
        Assert.True(Game.isStat);
        // There are 8 statistics rows, and one of them shows the 77 coins earned.
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("StatItem").Length);
        Assert.Contains(GameObject.FindGameObjectsWithTag("StatItem"), r => r.GetComponent<StatItem>().amount.text == "77");
        QuestLevel level = GameObject.FindGameObjectWithTag("QuestLevel").GetComponent<QuestLevel>();
        Assert.Equal(2, level.currentStar);
        // Quest level 2 shows the name at index 1 and two stars.
        Assert.Equal(QuestManager.instance.questLevelNames[1], level.LevelText.text);

        // A left swipe of 300 closes the statistics once the 0.5 s clip has played.
        Host.Swipe(-300f, 0f);
        Engine.Run(0.5f); // the "Hide" clip
        Assert.False(Game.isStat);
        Assert.False(Game.isShop); // the same swipe opens nothing else
        Assert.DoesNotContain("StatAmount", Host.Screen());
        Click("Stats");
        // The screen dump lists each row as "StatAmount: value".
        Assert.Contains("StatAmount: 77", Host.Screen());
        Assert.Equal("", Host.Do("key Escape"));
        Engine.Run(0.5f);
        Assert.False(Game.isStat);
    }

    [Fact]
    public void ShopTakesCoinsOnlyWhenEnoughEquipsDecoratesAndSavesOnClosing()
    {
        Data.coinsGD = 900;
        Click("Shop");
        Click("Gadgets");
        // Invulnerability costs more than 900 coins: its Buy button is inactive, and calling
        // Buy(3) directly changes nothing.
        Assert.StartsWith("no active button", Host.Click("Invulnerability/Buy")); // greyed out
        ShopManager.instance.Buy(3);
        Assert.Equal(900, Data.coinsGD);
        Assert.Equal(0, ShopManager.instance.itemsStatus[3]);

        // The magnet costs 800 (900 to 100), after which the bomb scanner can no longer be bought;
        // status 1 means owned.
        Click("Magnet/Buy");
        Assert.Equal(100, Data.coinsGD);
        Assert.StartsWith("no active button", Host.Click("BombScanner/Buy")); // greyed out now
        Assert.Equal(1, ShopManager.instance.itemsStatus[1]);
        // Equipping sets the status to 2, puts id 1 in gadget slot 0, and gives both balloons the
        // item's balloon image.
        Click("Magnet/Equip");
        Assert.Equal(2, ShopManager.instance.itemsStatus[1]);
        Assert.Equal(1, ShopManager.instance.slotStatus[0]);
        Assert.Same(Item(1).itemBalloonImage, Game.startBalloon.GetComponent<BalloonItems>().item.sprite);
        Assert.Same(Item(1).itemBalloonImage, Game.gameBalloon.GetComponent<BalloonItems>().item.sprite);

        Data.coinsGD = 300;
        Click("Singles");
        // CoinsX2 costs 150, so two purchases spend all 300 and the third button is inactive.
        Click("CoinsX2/Buy");
        Click("CoinsX2/Buy");
        Assert.StartsWith("no active button", Host.Click("CoinsX2/Buy"));
        Assert.Equal(0, Data.coinsGD);

        Click("BackSection");
        Click("CloseShop");
        Assert.False(Game.isShop);
        // Closing the shop writes norrovo.dat.
        Assert.True(File.Exists(Path.Combine(saveDir, "norrovo.dat")));
    }

    [Fact]
    public void ShopStatusAndSlotRules()
    {
        Data.coinsGD = 5000;
        ShopManager shop = ShopManager.instance;
        shop.OpenShop();
        shop.OpenGadgetShop();
        // After buying gadget 0 for 500 and equipping it, a second Buy takes no coins.
        shop.Buy(0);
        shop.TryUse(0);
        shop.Buy(0); // an equipped gadget is not bought again
        Assert.Equal(4500, Data.coinsGD);
        Assert.Equal(2, shop.itemsStatus[0]);
        shop.Buy(2);
        // Equipping gadget 2 moves it into slot 0 and sets gadget 0 back to 1; unequipping sets
        // gadget 2 back to 1 and marks the slot empty with -1.
        shop.TryUse(2); // the slot takes the new gadget, the old one goes back to owned
        Assert.Equal(1, shop.itemsStatus[0]);
        Assert.Equal(2, shop.slotStatus[0]);
        shop.UnequipItem(2);
        Assert.Equal(1, shop.itemsStatus[2]);
        Assert.Equal(-1, shop.slotStatus[0]);

        shop.OpenSinglesShop();
        // Singles add up in singleItemsStatus, and slot 1 holds the single's id.
        shop.Buy(20);
        shop.Buy(20); // singles stack
        Assert.Equal(2, shop.singleItemsStatus[20]);
        shop.TryUse(20);
        Assert.Equal(20, shop.slotStatus[1]);
        // Once its count is 0, SetSlots empties slot 1 to -1 and sets itemsStatus[20] to 0.
        shop.singleItemsStatus[20] = 0; // used up: it leaves its slot
        shop.SetSlots();
        Assert.Equal(-1, shop.slotStatus[1]);
        Assert.Equal(0, shop.itemsStatus[20]);
    }

    [Fact]
    public void ColourIsBoughtWithCoinsThenUsedByTheBalloons()
    {
        Data.coinsGD = 500;
        Click("Shop");
        Click("Paint");
        // Colour 5 cannot be bought with 500 coins, so neither the coins nor its status change.
        Click("Colour5");
        Assert.Equal(500, Data.coinsGD);
        Assert.Equal(0, PaintingControll.instance.colorStatus[5]);

        // Colour 1 costs 200: the first click buys it (status 1), the second uses it (status 2)
        // and sets colour 0 back to 1.
        Click("Colour1");
        Assert.Equal(300, Data.coinsGD);
        Assert.Equal(1, PaintingControll.instance.colorStatus[1]);
        Click("Colour1");
        Assert.Equal(2, PaintingControll.instance.colorStatus[1]);
        Assert.Equal(1, PaintingControll.instance.colorStatus[0]);
        Sprite blue = PaintingControll.instance.balons[1].GetComponent<BalonControll>().balloonImage;
        Assert.Same(blue, Game.startBalloon.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(blue, Game.gameBalloon.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void CoinPackIsUnpaidInTheStoreAndCreditedOnlyWhenConfirmed()
    {
        Data.coinsGD = 10;
        Click("Shop");
        Click("Coins");
        Click("BuySmall");
        Assert.Equal(10, Data.coinsGD);

        Purchaser purchaser = Object.FindObjectOfType<Purchaser>();
        // Worked: 10 + 2000 = 2010, then + 5000 = 7010, then + 10000 = 17010; support_1 and an
        // unknown id still return Complete but add nothing.
        foreach ((string id, int coins) in new[] { ("coins_small", 2010), ("coins_medium", 7010), ("coins_large", 17010), ("support_1", 17010), ("coins_unknown", 17010) })
        {
            Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(id))));
            Assert.Equal(coins, Data.coinsGD);
        }

        // Back from the packs, Escape closes the shop.
        Click("Coins");
        Click("CoinsBack");
        Assert.Equal("", Host.Do("key Escape"));
        Assert.False(Game.isShop);
    }

    [Fact]
    public void MenuAdPaysItsRewardAndRestartsItsTimer()
    {
        // While 5 s remain on the timer, the menu ad button is inactive.
        AdsController.instance.timerLeft = 5f;
        Engine.Frame();
        Assert.StartsWith("no active button", Host.Click("MenuAd")); // the timer still runs

        AdsController.instance.timerLeft = 0f;
        Engine.Frame();
        Click("MenuAd");
        Assert.True(Game.isRewardingMenu);
        Click("WatchAd");
        Engine.Frame();
        // Watching the ad pays between 150 and 320 coins, counts them as earned, and resets the
        // timer to between 35000 and 45000.
        Assert.InRange(Data.coinsGD, 150, 320);
        Assert.Equal(Data.coinsGD, Data.coinsEarnGS);
        Assert.InRange(AdsController.instance.timerLeft, 35000f, 45000f);
        Assert.False(Game.isRewardingMenu);
        Assert.True(Game.IntShop.activeSelf); // the ad's window hid the shop's panel until it closed

        // The timer counts while the game is closed: the next start takes off the time since the save.
        AdsController.instance.timerLeft = 1000f;
        DataControll.instance.Save();
        string file = Path.Combine(saveDir, "norrovo.dat");
        // The save is read back with BinaryFormatter and its tempDate is set 600 s earlier, in
        // DateTime.ToBinary form, before the engine and the scene are reloaded.
        BinaryFormatter formatter = new BinaryFormatter();
        Data saved;
        using (FileStream stream = File.OpenRead(file)) saved = (Data)formatter.Deserialize(stream);
        saved.tempDate = System.DateTime.Now.AddSeconds(-600).ToBinary().ToString();
        using (FileStream stream = File.Create(file)) formatter.Serialize(stream, saved);
        Engine.Reset();
        Scenes.Register();
        LoadGamePlay();
        // 1000 - 600 = 400, and the range below 400 allows for the frames run while loading.
        Assert.InRange(AdsController.instance.timerLeft, 390f, 400f);
    }

    [Fact]
    public void SettingsButtonsAndInfoPageOpenAndClose()
    {
        // The Settings button opens and closes the settings, along with their Sound button.
        Click("Settings");
        Assert.True(AnimationController.instance.isSettings);
        Assert.NotNull(Host.Find("Sound"));
        Click("Settings");
        Assert.False(AnimationController.instance.isSettings);
        Assert.Null(Host.Find("Sound"));

        Click("Settings");
        // Info opens the info page and its background; InfoBack closes it.
        Click("Info");
        Assert.True(Game.isInfoPage);
        Assert.True(AnimationController.instance.InfoPageBg.activeSelf);
        Click("InfoBack");
        Assert.False(Game.isInfoPage);
        Assert.False(AnimationController.instance.infoPage.gameObject.activeSelf);
    }
}
