// The rules of job 12 (QuestManager, GameController.QuestInfoRefresh): progress sums and completion,
// single quests, banking after a full death only, stars and quest levels.
using UnityEngine;
using UnityEngine.UI;

public class QuestTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance of the class for every test method, so each test starts from a
    /// freshly loaded gameplay scene.
    /// </summary>
    public QuestTests() => LoadGamePlay();

    /// <summary>
    /// Shorthand for the shared QuestManager instance that every test reads and changes.
    /// </summary>
    static QuestManager Quests => QuestManager.instance;

    /// <summary>The death screen's quest level: the level and its stars, then this flight's stars.</summary>
    static void ShowLevel(int level, int stars, short flightStars)
    {
        // The death screen, the level, its stars and this flight's stars are all set before
        // StarLvlChanger is called, so the call works from these values.
        Game.IntDeath.SetActive(true);
        Quests.currentLvl = level;
        Quests.currentLvlStar = stars;
        Data.starPR = flightStars;
        Quests.StarLvlChanger();
    }

    [Fact]
    public void ProgressIsSummedFromTheFlightsCountersAndCompletesOnce()
    {
        // The second active slot holds the swipe quest, id 3, and the test relies on that starting
        // layout.
        QuestObject swipes = Quests.activeQuests[1];
        Assert.Equal(3, swipes.id);
        // After four swipes in this flight, one refresh adds them to the quest and sets the flight
        // counter back to 0.
        Data.swipesPQ = 4;
        Game.QuestInfoRefresh();
        Assert.Equal(4, swipes.currentAmount);
        Assert.Equal(0, Data.swipesPQ);

        // Adds exactly the rest that is needed. The second refresh checks that completion pays
        // only once, because starPR still equals a single star reward.
        Data.swipesPQ = swipes.requiredAmount - 4;
        Game.QuestInfoRefresh();
        Game.QuestInfoRefresh();
        Assert.True(swipes.isCompleted);
        Assert.Equal(swipes.starReward, Data.starPR);
        // Completion shows the quest's description in the in-game complete slot and marks the
        // pause slot whose slotId is 1 as complete.
        Assert.Equal(swipes.description, AnimationController.instance.CompleteSlotInGame.GetComponentInChildren<Text>().text);
        Assert.True(System.Array.Find(Quests.inPauseQuestSlots, s => s.GetComponent<QuestSlot>().slotId == 1).GetComponent<QuestSlot>().completeImage.activeSelf);
        Assert.Equal(1, Quests.currentComplete);
    }

    [Fact]
    public void SingleQuestLosesProgressNotMadeInOneFlight()
    {
        // Takes the first and the last single quests in the list, and gives the last one a
        // finished state.
        QuestObject single = System.Array.Find(Quests.quests, q => q.single);
        QuestObject done = System.Array.FindLast(Quests.quests, q => q.single);
        single.currentAmountFloat = 300f;
        done.currentAmount = done.requiredAmount;
        done.isCompleted = true;
        // Only the unfinished single quest loses its progress. The completed one keeps its full
        // amount.
        Quests.ResetSinglesQuests();
        Assert.Equal(0f, single.currentAmountFloat);
        Assert.Equal(done.requiredAmount, done.currentAmount);
    }

    [Fact]
    public void CompletionIsBankedAfterAFullDeathAndRolledBackOtherwise()
    {
        // Three swipes and 50 coins in one flight are enough to complete the third active quest.
        Data.swipesPQ = 3;
        Data.coinsPQ = 50;
        Game.QuestInfoRefresh();
        Assert.True(Quests.activeQuests[2].isCompleted);

        // Leaving the game undoes the completion and clears the progress of both the second and
        // third active quests.
        Quests.UncompleteQuestsWhenExitGame();
        Assert.False(Quests.activeQuests[2].isCompleted);
        Assert.Equal(0, Quests.activeQuests[2].currentAmount);
        Assert.Equal(0, Quests.activeQuests[1].currentAmount);

        Data.coinsPQ = 50;
        Game.QuestInfoRefresh();
        Quests.CompleteQuestsAfterGame(); // not after a full death: nothing is banked
        Assert.Equal(2, Quests.questIndexes[2]);
        // With fullDeath set, the completion is banked: the mission count rises to 1, and slot 2
        // is taken over by quests[3], now active with slotId 2, while currentQuest moves to 4.
        Game.fullDeath = true;
        Quests.CompleteQuestsAfterGame();
        Assert.Equal(1, Data.missionCompletedGS);
        Assert.Equal(new[] { 0, 1, 3 }, Quests.questIndexes);
        Assert.Same(Quests.quests[3], Quests.activeQuests[2]);
        Assert.True(Quests.quests[3].isActive);
        Assert.Equal(2, Quests.quests[3].slotId);
        Assert.Equal(4, Quests.currentQuest);
    }

    [Fact]
    public void StarsFillTheLevelWhichRisesAndPaysItsReward()
    {
        // At level 1, one star plus two from the flight shows 2 stars at once. After 2.5 seconds
        // the level is 2 with 1 star carried over, and 100 coins go to coinsGD and coinsEarnGS and
        // appear on the death screen.
        ShowLevel(1, 1, 2);
        Assert.Equal(2, Quests.currentLvlStar);
        Engine.Run(2.5f);
        Assert.Equal(2, Quests.currentLvl);
        Assert.Equal(1, Quests.currentLvlStar);
        Assert.Equal(100, Data.coinsGD);
        Assert.Equal(100, Data.coinsEarnGS);
        Assert.Equal("100", Quests.questCoinsDeath.text);
        // The level object now shows the second name in questLevelNames.
        Assert.Equal(Quests.questLevelNames[1], Quests.currentQuestLevel.GetComponent<QuestLevel>().LevelText.text);
    }

    [Fact]
    public void LevelFourHoldsFiveStarsAPlaceAndLevelTenTakesNoMore()
    {
        // Four stars plus one fills level 4, which rises to 5 and pays 400 coins.
        ShowLevel(4, 4, 1);
        Engine.Run(2.5f);
        Assert.Equal(5, Quests.currentLvl);
        Assert.Equal(400, Data.coinsGD);

        // The level object from the first run is destroyed before the level is shown again.
        Object.Destroy(Quests.currentQuestLevel);
        // At level 10 the three flight stars add nothing: the level, the stars and the coins all
        // stay as they were.
        ShowLevel(10, 10, 3);
        Engine.Run(2.5f);
        Assert.Equal(10, Quests.currentLvl);
        Assert.Equal(10, Quests.currentLvlStar);
        Assert.Equal(400, Data.coinsGD);
    }
}
