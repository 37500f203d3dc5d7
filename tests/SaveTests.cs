// Job 19: saving and loading (DataControll), and the save files' rules.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// These tests check that state written by DataControll comes back after a simulated restart, and
/// that save files which cannot be read are passed over.
/// </summary>
public class SaveTests : GameTest
{
    [Fact]
    public void ProgressShopColoursQuestsTutorialsAndAdTimerComeBackOnTheNextStart()
    {
        // Gameplay is loaded first. Then fields across the shop, paint, quest, tutorial and ad
        // controllers are changed, so each can be checked after the restart.
        LoadGamePlay();
        Data.coinsGD = 500;
        Data.highScore = 312;
        Data.starsGS = 4;
        Data.missionCompletedGS = 6;
        ShopManager.instance.itemsStatus[1] = 1;
        ShopManager.instance.singleItemsStatus[20] = 2;
        PaintingControll.instance.colorStatus[1] = 1;
        QuestManager.instance.currentLvl = 3;
        QuestManager.instance.currentLvlStar = 2;
        QuestManager.instance.questIndexes = new[] { 3, 1, 2 };
        QuestManager.instance.quests[1].currentAmount = 4;
        // A tutorial status of 0 comes back as that tutorial's dontShowAgain flag being set.
        QuestManager.instance.tutorialsStatus[2] = 0;
        AdsController.instance.timerLeft = 1000f;
        // The Sound toggle is switched from the Settings screen, and the sound must still be off
        // after the restart.
        Click("Settings");
        Assert.Equal("", Host.Do("toggle Sound"));

        // Pausing writes both save files, norrovo.dat and jalnetix.dat, into the save folder.
        Assert.Equal("", Host.Do("pause"));
        Assert.True(File.Exists(Path.Combine(saveDir, "norrovo.dat")));
        Assert.True(File.Exists(Path.Combine(saveDir, "jalnetix.dat")));

        // Resetting the engine, registering the scenes and loading gameplay again stands in for
        // the next start of the app.
        Engine.Reset();
        Scenes.Register();
        LoadGamePlay();

        Assert.True(DataControll.instance.isData);
        Assert.Equal(500, Data.coinsGD);
        Assert.Equal(312, Data.highScore);
        // The menu shows the high score with an m suffix, so 312 appears as 312m.
        Assert.Equal("312m", Game.highScoreTextMenu.text);
        Assert.Equal(6, Data.missionCompletedGS);
        Assert.Equal("500", CashController.instance.coinText1.text);
        Assert.Equal(1, ShopManager.instance.itemsStatus[1]);
        Assert.Equal(2, ShopManager.instance.singleItemsStatus[20]);
        Assert.Equal(1, PaintingControll.instance.colorStatus[1]);
        Assert.Equal(3, QuestManager.instance.currentLvl);
        Assert.Equal(2, QuestManager.instance.currentLvlStar);
        Assert.Equal(new[] { 3, 1, 2 }, QuestManager.instance.questIndexes);
        Assert.Equal(4, QuestManager.instance.quests[1].currentAmount);
        // currentQuest was not set before saving, yet it reads 4 after the load, alongside
        // questIndexes 3, 1 and 2.
        Assert.Equal(4, QuestManager.instance.currentQuest);
        Assert.True(StagesController.instance.tutorials[2].GetComponent<TutorialsControll>().dontShowAgain);
        // The ad timer may run down a little between save and load, so values up to 10 seconds
        // below 1000 are accepted.
        Assert.InRange(AdsController.instance.timerLeft, 990f, 1000f);
        Assert.False(AudioManager.instance.sound.isOn);
    }

    [Fact]
    public void BalloonsShowTheSavedGadgetSizeAndColourOnTheNextStart()
    {
        LoadGamePlay();
        ShopManager.instance.itemsStatus[2] = 2; // the smaller balloon, equipped
        // Colour 0 gets status 1 and colour 1 gets status 2. After the restart the balloons use
        // the sprite of balons[1], called blue here.
        PaintingControll.instance.colorStatus[0] = 1;
        PaintingControll.instance.colorStatus[1] = 2;
        // Saves directly rather than through the pause path.
        DataControll.instance.Save();
        Engine.Reset();
        Scenes.Register();
        LoadGamePlay();

        Sprite gadget = System.Array.Find(ShopManager.instance.shopItems, i => i.id == 2).itemBalloonImage;
        Sprite blue = PaintingControll.instance.balons[1].GetComponent<BalonControll>().balloonImage;
        // The start balloon and the game balloon both come back at scale 0.82, checked to three
        // decimal places, with the gadget's balloon image and the chosen colour.
        foreach (GameObject balloon in new[] { Game.startBalloon, Game.gameBalloon })
        {
            Assert.Equal(0.82f, balloon.transform.localScale.x, 3);
            Assert.Same(gadget, balloon.GetComponent<BalloonItems>().item.sprite);
            Assert.Same(blue, balloon.GetComponent<SpriteRenderer>().sprite);
        }
        // The shop balloon uses UI Image components instead of a SpriteRenderer, but it shows the
        // same gadget and colour sprites.
        Assert.Same(gadget, Game.shopBalloon.GetComponent<BalloonItems>().itemImage.sprite);
        Assert.Same(blue, Game.shopBalloon.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void SaveFileHoldingAForeignTypeOrCutShortIsSkippedClosedAndWrittenAgain()
    {
        LoadGamePlay();
        // Writes a valid BinaryFormatter stream whose content is an ArrayList rather than the
        // game's data.
        using (FileStream file = File.Create(Path.Combine(saveDir, "norrovo.dat")))
            new BinaryFormatter().Serialize(file, new System.Collections.ArrayList { 900 });

        // Load skips that file: isData stays false and no coins are taken from it.
        DataControll.instance.Load();
        Assert.False(DataControll.instance.isData);
        Assert.Equal(0, Data.coinsGD);

        // Both files cut short, as by an app killed while saving: the next start goes on without them.
        Data.coinsGD = 500;
        DataControll.instance.Save();
        DataControll.instance.SaveSingle();
        foreach (string name in new[] { "norrovo.dat", "jalnetix.dat" })
        {
            string path = Path.Combine(saveDir, name);
            byte[] bytes = File.ReadAllBytes(path);
            // Keeps only the first half of each file's bytes. For a file of 101 bytes, the range
            // keeps 50.
            File.WriteAllBytes(path, bytes[..(bytes.Length / 2)]);
        }
        Engine.Reset();
        Scenes.Register();
        LoadGamePlay();
        // The status text reports that neither file was read, and the coins fall back to 0.
        Assert.Equal("isData: False\nisSingleData: False", DataControll.instance.status.text);
        Assert.Equal(0, Data.coinsGD);
        DataControll.instance.Save(); // the unread files were closed
        DataControll.instance.SaveSingle();
    }
}
