// Job 15: the effects of the equipped items in flight (ItemsFunctionality). Items work once a save
// exists; closing the shop saves.
using UnityEngine;

/// <summary>
/// Each test starts in GamePlay with 5000 coins and the shop open, equips items through Equip,
/// closes the shop, and checks the items' effects after take-off or directly on the spawner. Equip
/// opens a section, buys and uses the item by id, then goes back, so the shop is on its main page
/// again for the next call.
/// </summary>
public class ItemTests : GameTest
{
    public ItemTests()
    {
        LoadGamePlay();
        Data.coinsGD = 5000;
        Click("Shop");
    }

    static void Equip(int id, bool single)
    {
        Click(single ? "Singles" : "Gadgets");
        ShopManager.instance.Buy(id);
        ShopManager.instance.TryUse(id);
        Click("BackSection");
    }

    [Fact]
    public void InvulnerabilityButtonAndDoubleCoinsWorkAndTheSingleUsesACharge()
    {
        Equip(3, false);
        Equip(20, true);
        // A second purchase gives single 20 two charges; take-off spends one, leaving 1, and
        // doubles the coin coefficient.
        ShopManager.instance.Buy(20);
        Click("CloseShop");
        TakeOff();
        Assert.Equal(2, ShopManager.instance.moneyCoef);
        Assert.Equal(1, ShopManager.instance.singleItemsStatus[20]);

        Click("UseItem");
        Assert.True(Game.god);
        GameObject button = ItemsFunctionality.instance.ItemUseBtnInGame;
        Assert.False(button.activeSelf);
        // The invulnerability lasts about 5 s, and the use button comes back within 10 more
        // seconds.
        Engine.Run(5.1f);
        Assert.False(Game.god);
        Engine.Run(10f);
        Assert.True(button.activeSelf); // reloaded

        PauseAndRestart(); // the next run applies the single again and spends its last charge
        Assert.Equal(2, ShopManager.instance.moneyCoef);
        Assert.Equal(0, ShopManager.instance.singleItemsStatus[20]);
    }

    [Fact]
    public void MagnetPullsNearCoinsAndStartAtStageThreeSkipsAhead()
    {
        Equip(1, false);
        Equip(23, true);
        Click("Singles"); // reopening the singles keeps the single equipped
        Click("BackSection");
        Click("CloseShop");
        QuestManager.instance.questIndexes = new[] { 5, 16, 0 }; // reach the second stage, reach a new stage
        TakeOff();
        Assert.True(global::Balloon.instance.magnet.activeSelf);
        // Single 23 starts the run at stage 3 with the obstacle counter at 2 and spends its only
        // charge; after one frame quest 16 counts 1 while quest 5 stays at 0.
        Assert.Equal(3, StagesController.instance.currentStage);
        Engine.Frame();
        Assert.Equal(0, QuestManager.instance.quests[5].currentAmount);
        Assert.Equal(1, QuestManager.instance.quests[16].currentAmount);
        Assert.Equal(2, RandomSpawner.instance.obstacleCounter);
        Assert.Equal(0, ShopManager.instance.singleItemsStatus[23]);

        // Coins placed 3 units to the side of the balloon are collected within a second.
        Object.Instantiate(StagesController.instance.coinStyles1[0], Game.balloon.position + new Vector2(3f, 0f), Quaternion.identity);
        Engine.Run(1f);
        Assert.True(Data.coinsPR > 0);
    }

    [Fact]
    public void SmallerBalloonAndBombScanner()
    {
        Equip(2, false);
        Click("CloseShop");
        // Gadget 2 scales both the start balloon and the game balloon to 0.82.
        Assert.Equal(0.82f, Game.startBalloon.transform.localScale.x, 3);
        Assert.Equal(0.82f, Game.gameBalloon.transform.localScale.x, 3);

        // Setting status 2 marks gadget 0 as equipped without using the shop; the indicator shown
        // when an obstacle spawns is gone after 0.7 s.
        ShopManager.instance.itemsStatus[0] = 2;
        RandomSpawner.instance.SpawnRandomObstacle();
        Assert.NotNull(GameObject.FindGameObjectWithTag("BombIndicator"));
        Engine.Run(0.7f);
        Assert.Null(GameObject.FindGameObjectWithTag("BombIndicator"));
    }
}
