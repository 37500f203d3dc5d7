// The GamePlay scene's menus: quests and stars, statistics, shop, colours, ads, coins and the
// animators of the menu screens with their events.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The statistics in the order StatManager.GenerateItems lists them.
    static readonly string[] StatNames = { "Distance flown", "Coins earned", "Stars", "Flights", "Quests completed", "Challenges passed", "Coins spent", "Near misses" };
    static readonly string[] LevelNames = { "Beginner", "Novice", "Pilot", "Skilled pilot", "Navigator", "Captain", "Ace", "Sky master", "Star chaser", "Legend" };
    static readonly string[] Colours = { "Red", "Blue", "Green", "Yellow", "Purple", "Black" };
    static readonly int[] ColourCosts = { 0, 200, 300, 400, 500, 1000 };

    static void BuildMenus()
    {
        AnimationController anims = Add<AnimationController>("AnimationController");
        QuestManager quests = Add<QuestManager>("QuestManager");
        SpawnStar spawnStar = Add<SpawnStar>("SpawnStar");

        // ---- the menu screen: animated parts, settings, info page, menu ad ----
        anims.startButton = Anim("StartButtonAnim", IntStart);
        anims.highScoreText = Anim("HighScoreAnim", IntStart);
        anims.menuQuestObj = Anim("MenuQuests", IntStart);
        anims.menuQuests = new Animator[3];
        for (int i = 0; i < 3; i++) anims.menuQuests[i] = Anim("MenuQuest" + i, anims.menuQuestObj.gameObject);
        Text menuCoins = Label("MenuCoins", IntStart);
        anims.menuCoins = menuCoins.gameObject.AddComponent<Animator>();

        // Settings opens the sound toggle and the info button; closing them hides both at the clip's end.
        anims.settingsButton = Btn("Settings", IntStart, () => AnimationController.instance.SettingsAnimation()).gameObject.AddComponent<Animator>();
        anims.soundToggleAnim = Ev(Anim("SoundTool", IntStart, false), "isOpen", false, "settingsToolsInactive");
        soundToggle = Tgl("Sound", anims.soundToggleAnim.gameObject, true);
        anims.statisticsAnim = Btn("Info", IntStart, () => AnimationController.instance.OpenInfoPage(), false).gameObject.AddComponent<Animator>();

        anims.infoPage = Anim("InfoPage", IntStart, false);
        Ev(anims.infoPage, "Open", null, "EnbaleBgInfo");
        Ev(anims.infoPage, "Close", null, "CloseInfoPage");
        anims.InfoPageBg = Img("InfoPageBg", IntStart, false).gameObject;
        Label("InfoPageText", anims.infoPage.gameObject, anims.LONG_DESCRIPTION);
        Btn("InfoBack", anims.infoPage.gameObject, () => AnimationController.instance.CloseInfoPage());

        AdsController ads = Add<AdsController>("AdsController");
        ads.sData = sData;
        anims.menuAds = Anim("MenuAds", IntStart);
        ads.MenuAdsButton = Btn("MenuAd", anims.menuAds.gameObject, () =>
        {
            AdsController.instance.OpenAdMenuWindow();
            AdsController.instance.menuAdWindow.SetActive(true);
        });
        ads.MenuAdsButtonAnim = ads.MenuAdsButton.gameObject.AddComponent<Animator>();
        ads.timerText = Label("MenuAdTimer", anims.menuAds.gameObject);
        ads.menuAdWindow = Obj("MenuAdWindow", IntStart, null, false);
        ads.MenuAdText = Label("MenuAdOffer", ads.menuAdWindow);
        Btn("WatchAd", ads.menuAdWindow, () => AdsController.instance.ShowRewardedAdMenu());
        Btn("CloseAd", ads.menuAdWindow, () => AdsController.instance.CloseAdMenuWindow());
        quests.skipWindow = Obj("SkipWindow", IntStart, null, false);

        // ---- the shop: door, top page, sections with their cards, slots, painting, coin packs ----
        ShopManager shop = Add<ShopManager>("ShopManager");
        shop.sData = sData;
        shop.shopItems = LoadAssets<ShopItemObject>("ShopItems.json");
        foreach (ShopItemObject item in shop.shopItems)
        {
            item.itemImage = Blank(item.name);
            item.itemImageActive = Blank(item.name + "Active");
            item.itemBalloonImage = Blank(item.name + "OnBalloon");
            item.inGamaBtnImage = Blank(item.name + "Button");
            item.inGameBalloonImage = Blank(item.name + "InFlight");
        }
        shop.gadgets = System.Array.FindAll(shop.shopItems, item => item.gadget);
        shop.singles = System.Array.FindAll(shop.shopItems, item => item.single);
        shop.tempItems = new ShopItemObject[0];
        shop.GapItem = Prefab("GapItem", "GapItem").AddComponent<Text>();
        shop.shopItem = ShopCard();

        // The Shop button is on the menu; IntShop holds the shop's backdrop (hidden in flight and by the
        // menu ad's window, which shows the door again on closing, but not IntShop).
        anims.shopButton = Btn("Shop", IntStart, () => ShopManager.instance.OpenShop()).gameObject.AddComponent<Animator>();
        anims.BlurShop = Img("ShopBlur", IntShop, false).gameObject;
        anims.ShopDoor = Anim("ShopDoor", canvas);
        Ev(anims.ShopDoor, "Open", null, "OpenShopDoor", "OnBlurShop");
        Ev(anims.ShopDoor, "Close", true, "CloseShopDoor", "CloseShop");
        GameObject general = Obj("GeneralShop", anims.ShopDoor.gameObject, null, false);
        shop.generalShop = anims.generalShop = general;
        anims.generalShopAnim = general.AddComponent<Animator>();
        Btn("CloseShop", general, () => ShopManager.instance.CloseShop());
        shop.coinsText = Label("ShopCoins", general);

        // The tabs: each shows a lit or an unlit image.
        GameObject gadgetsTab = Btn("Gadgets", general, () => ShopManager.instance.OpenGadgetShop()).gameObject;
        shop.gadgetBtnActive = Img("GadgetsOn", gadgetsTab).gameObject;
        shop.gadgetBtnInactive = Img("GadgetsOff", gadgetsTab, false).gameObject;
        GameObject singlesTab = Btn("Singles", general, () => ShopManager.instance.OpenSinglesShop()).gameObject;
        shop.singlesBtnActive = Img("SinglesOn", singlesTab, false).gameObject;
        shop.singlesBtnInactive = Img("SinglesOff", singlesTab).gameObject;

        shop.slots = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            Slot slot = Anim(i == 0 ? "SlotGadget" : "SlotAbility", general).gameObject.AddComponent<Slot>();
            slot.id = i;
            slot.useItemImage = Img("SlotItem" + i, slot.gameObject, false);
            shop.slots[i] = slot.gameObject;
        }
        shop.slotGadget = shop.slots[0];
        shop.slotAbility = shop.slots[1];
        anims.slotGadget = shop.slotGadget.GetComponent<Animator>();
        anims.slotAbility = shop.slotAbility.GetComponent<Animator>();
        shop.replaceObject = Obj("ReplaceItem", general, null, false);

        // The shop's balloon shows the colour in use and the equipped gadget (faded out when none).
        PaintingControll paint = Add<PaintingControll>("PaintingControll");
        paint.sData = sData;
        paint.RedBalloon = startBalloon.GetComponent<SpriteRenderer>().sprite;
        shopBalloon = Img("ShopBalloon", general).gameObject;
        shopBalloon.GetComponent<Image>().sprite = paint.RedBalloon;
        BalloonItems decoration = shopBalloon.AddComponent<BalloonItems>();
        decoration.itemImage = Img("ShopBalloonItem", shopBalloon);
        decoration.itemImage.color = new Color(1f, 1f, 1f, 0f);
        paint.paintBalloon = shopBalloon;

        // A section (gadgets or singles): its cards, title and back button.
        anims.gadgetShop = Anim("GadgetShop", general);
        Ev(anims.gadgetShop, "Hide", true, "CloseInsideShop", "ReloadInsideShop");
        shop.sectionText = Label("Section", anims.gadgetShop.gameObject);
        shop.content = Obj("ShopContent", anims.gadgetShop.gameObject);
        Btn("BackSection", anims.gadgetShop.gameObject, () => ShopManager.instance.CloseGadgetShop());

        // Painting: the lever, the stick whose closing clip removes the colours, the colours' board.
        anims.richag = Btn("Paint", general, () => AnimationController.instance.RichagControll()).gameObject.AddComponent<Animator>();
        anims.palka = Ev(Anim("Palka", general), "Close", true, "ClosePainting");
        anims.paints = Anim("Paints", general);
        paint.spawnContent = Obj("PaintContent", anims.paints.gameObject);
        paint.balons = new GameObject[Colours.Length];
        for (int i = 0; i < Colours.Length; i++) paint.balons[i] = ColourItem(i, i == 0 ? paint.RedBalloon : Blank(Colours[i] + "Balloon"));
        paint.balon = paint.balons[0];

        // Coin packs: the coin button's clip opens the window, the window's close clip hides it.
        anims.coinAnim = Ev(Btn("Coins", general, () => AnimationController.instance.OpenCoinDonate()).gameObject.AddComponent<Animator>(), "Open", null, "OpenCoinDonate");
        anims.coinDonateWindow = Ev(Anim("CoinDonate", general, false), "Close", null, "CloseCoinDonate");
        anims.coinDonateBackBtn = Btn("CoinsBack", general, () => AnimationController.instance.CloseCoinDonate(), false).gameObject;
        Purchaser purchaser = Add<Purchaser>("Purchaser");
        purchaser.sData = sData;
        GameObject packs = anims.coinDonateWindow.gameObject;
        Btn("BuySmall", packs, () => purchaser.BuyCoinsSmall());
        Btn("BuyMedium", packs, () => purchaser.BuyCoinsMedium());
        Btn("BuyLarge", packs, () => purchaser.BuyCoinsLarge());
        Btn("Support", packs, () => purchaser.BuySupportDev());

        CashController cash = Add<CashController>("CashController");
        cash.sData = sData;
        cash.coinText1 = menuCoins;
        cash.coinText2 = shop.coinsText;
        cash.coinTextPR = Label("RunCoins", IntGamePlay);

        // ---- statistics: the panel lists the totals (rows made under StatManager) and the quest level
        // with its stars. StatManager is not on the animator's object: its CloseStat would get the event.
        // The "Hide" clip takes half a second to shrink the panel away; "Show" brings it back.
        GameObject panel = statObj = Obj("StatPanel", IntStats);
        StatManager stats = Add<StatManager>("StatRows", statObj);
        stats.sData = sData;
        stats.statObj = statObj;
        stats.statAnim = statObj.AddComponent<Animator>();
        Ev(stats.statAnim, "Show", null, "BlurStat").On("Show", () => panel.transform.localScale = new Vector3(1f, 1f, 1f));
        Ev(stats.statAnim, "Hide", true, "CloseStat").On("Hide", true, () => panel.transform.localScale = Vector3.zero);
        stats.statAnim.Length("Hide", 0.5f);
        stats.blur = Img("StatBlur", IntStats, false).gameObject;
        stats.SoundToggle = soundToggle.gameObject;
        stats.statBtnAnim = Btn("Stats", IntStats, () => StatManager.instance.StatControll()).gameObject.AddComponent<Animator>();
        stats.statLevel = Anim("StatLevel", statObj);
        stats.statArrow = Anim("StatArrow", IntStats);
        stats.CoinsInfo = Anim("CoinsInfo", IntStats);
        stats.ShopBtn = anims.shopButton;
        stats.SettingBtn = anims.settingsButton;
        stats.statsDescription = StatNames;
        stats.images = new Sprite[StatNames.Length];
        for (int i = 0; i < StatNames.Length; i++) stats.images[i] = Blank("Stat" + i);
        stats.statLevels = new GameObject[0];

        GameObject statItem = Prefab("StatItem", "StatItem");
        StatItem row = statItem.AddComponent<StatItem>();
        row.image = Img("StatImage", statItem);
        row.description = Label("StatName", statItem);
        row.amount = Label("StatAmount", statItem);
        stats.statItem = statItem;

        // The quest level (copied into the statistics panel and the death screen): "Upgrade" raises it.
        GameObject level = Prefab("QuestLevel", "QuestLevel");
        level.AddComponent<Image>();
        QuestLevel questLevel = level.AddComponent<QuestLevel>();
        questLevel.sData = sData;
        questLevel.LevelText = Label("LevelText", level);
        Ev(level.AddComponent<Animator>(), "Upgrade", null, "UpgradeQuestLevel", "AfterUpgradeLvl");
        stats.questLevel = level;

        // ---- quests and stars ----
        quests.quests = LoadAssets<QuestObject>("Quests.json");
        quests.star = Star("Star", "NextSmallStar");
        spawnStar.smallStarsWithoutAnim = new GameObject[5];
        spawnStar.smallStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            spawnStar.smallStarsWithoutAnim[i] = Star("SmallStar" + i);
            spawnStar.smallStars[i] = i < 4 ? Star("SmallStarPlay" + i, "NextSmallStar") : Star("SmallStarPlay" + i, "NextSmallStar", "LastSmallStar");
        }
        spawnStar.togetherStar = Star("TogetherStar");
        quests.questLevelNames = LevelNames;
        quests.questLevelSprites = new Sprite[LevelNames.Length];
        for (int i = 0; i < LevelNames.Length; i++) quests.questLevelSprites[i] = Blank("QuestLevel" + (i + 1));

        // The pause screen's three quest rows and the death screen's completed-quest rows.
        quests.inPauseQuestSlots = new GameObject[3];
        quests.completeQuestSlots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            QuestSlot slot = Add<QuestSlot>("Quest" + i, IntPause);
            slot.slotId = i;
            slot.description = Label("QuestDescription" + i, slot.gameObject);
            slot.amount = Label("QuestAmount" + i, slot.gameObject);
            slot.completeImage = Img("QuestDone" + i, slot.gameObject, false).gameObject;
            quests.inPauseQuestSlots[i] = slot.gameObject;
            quests.completeQuestSlots[i] = Obj("CompletedQuest" + i, IntDeath, "QuestComplete", false);
            Label("CompletedQuestText" + i, quests.completeQuestSlots[i]);
        }
        quests.smallBalloon = anims.smallBalloon = Img("SmallBalloon", IntDeath, false).gameObject;
        quests.questCoinsDeath = Label("QuestCoins", IntDeath);

        // ---- in flight: the completed-quest banner and the challenges' coin multiplier ----
        anims.CompleteSlotInGame = Anim("QuestBanner", IntGame);
        Label("QuestBannerText", anims.CompleteSlotInGame.gameObject);
        anims.checkMark = Anim("CheckMark", IntGame);
        anims.gradientMultiplier = Anim("GradientMultiplier", IntGame);
        anims.gradientBonusSlider = Sldr("GradientBonus", anims.gradientMultiplier.gameObject, 0f, 5f, 1f);
        anims.gradientBonuses = new Animator[5];
        for (int i = 0; i < 5; i++) anims.gradientBonuses[i] = Anim("GradientBonus" + i, anims.gradientMultiplier.gameObject);
    }

    /// <summary>
    /// Animation events of a clip: each calls a method of AdditionalAnim or AfterAnimation on the
    /// animator's own object (added here when missing), in the given order. value null: a trigger;
    /// else the bool's value.
    /// </summary>
    static Animator Ev(Animator animator, string name, bool? value, params string[] methods)
    {
        foreach (string method in methods)
        {
            System.Type receiver = typeof(AfterAnimation).GetMethod(method) != null ? typeof(AfterAnimation) : typeof(AdditionalAnim);
            if (System.Array.Find(animator.GetComponents<MonoBehaviour>(), b => b.GetType() == receiver) == null)
                animator.gameObject.AddComponent(receiver);
            if (value == null) animator.On(name, method);
            else animator.On(name, value.Value, method);
        }
        return animator;
    }

    /// <summary>A star prefab: an image with an animator whose "Play" clip calls the given methods.</summary>
    static GameObject Star(string name, params string[] onPlay)
    {
        GameObject star = Prefab(name);
        star.AddComponent<Image>().sprite = Blank(name);
        Animator animator = star.AddComponent<Animator>();
        if (onPlay.Length > 0) Ev(animator, "Play", null, onPlay);
        return star;
    }

    /// <summary>
    /// The shop card prefab. Every control starts hidden: ShopManager shows those that the item's
    /// status needs. A card's buttons: Buy, Equip, Unequip (the gadget and single variants share
    /// the names; only one of each pair shows), and the greyed Gray.
    /// </summary>
    static GameObject ShopCard()
    {
        GameObject card = Prefab("ShopItem", "ShopItem");
        ShopItem item = card.AddComponent<ShopItem>();
        item.itemImage = Img("ItemImage", card);
        item.BgActive = Img("BgActive", card, false).gameObject;
        item.ItemActive = Img("ItemActive", card, false).gameObject;
        item.itemName = Label("ItemName", card);
        item.description = Label("Description", card);
        item.cost = Label("Cost", card);
        item.amountBg = Img("AmountBg", card, false).gameObject;
        item.itemAmount = Label("ItemAmount", card);
        item.buy = Btn("Buy", card, null, false);
        Button gray = Btn("Gray", card, null, false);
        gray.interactable = false;
        item.GrayBtn = gray.gameObject;
        item.useBtn = Btn("Equip", card, null, false);
        item.singleUseBtn = Btn("Equip", card, null, false);
        item.unEquip = Btn("Unequip", card, null, false);
        item.unEquipSingle = Btn("Unequip", card, null, false);
        return card;
    }

    /// <summary>
    /// A colour item prefab, tagged "Balon": the item is its own buy/use button, named after its
    /// id; it shows its price until bought, then a mark.
    /// </summary>
    static GameObject ColourItem(int id, Sprite balloonSprite)
    {
        GameObject go = Prefab("Colour" + id, "Balon");
        BalonControll colour = go.AddComponent<BalonControll>();
        colour.id = id;
        colour.cost = ColourCosts[id];
        colour.balloonImage = balloonSprite;
        colour.colorImage = go.AddComponent<Image>();
        colour.colorImage.sprite = Blank(Colours[id]);
        colour.buyBtn = go.AddComponent<Button>();
        Label("Colour" + id + "Name", go, Colours[id]);
        colour.buyObj = Obj("Price", go);
        colour.costText = Label("Colour" + id + "Cost", colour.buyObj, ColourCosts[id].ToString());
        colour.boughtObj = Img("Bought", go, false).gameObject;
        return go;
    }
}
