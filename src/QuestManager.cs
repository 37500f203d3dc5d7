/*
 * Keeps three active quests drawn in order from quests, plus the quest level with its stars.
 * ApplyLoadedData fills each quest's progress from the id-keyed dictionaries and fills the slots
 * from questIndexes. questAmounts and questAmountsFloat then hold a snapshot:
 * CompleteQuestsAfterGame refreshes it after a full death, and UncompleteQuestsWhenExitGame
 * restores it on leaving. On the death screen StarLvlChanger places a copy of the level prefab and
 * calls SimpleStar, which adds one of this flight's stars per call or fires Upgrade when the level
 * is full. UpgradeQuestLvl then clears the level's stars.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quests: three active at a time, given in the order of quests, banked only after a full
/// death, and the quest level (1 to 10) whose stars they earn.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;

    public QuestObject[] quests;
    public QuestObject[] activeQuests = new QuestObject[3];
    /// <summary>
    /// Indexes into quests of the three slots' quests, in slot order.
    /// </summary>
    public int[] questIndexes = { 0, 1, 2 };
    /// <summary>
    /// Index in quests of the next quest to hand out.
    /// </summary>
    public int currentQuest = 3;
    public int[] questAmounts = new int[3];
    public float[] questAmountsFloat = new float[3];
    public Dictionary<int, int> questAmountDict = new Dictionary<int, int>();
    public Dictionary<int, float> questFloatAmountDict = new Dictionary<int, float>();
    public int[] tutorialsStatus = { 1, 1, 1, 1, 1, 1, 1 }; // 1 shown, 0 "don't show again"

    /// <summary>
    /// This is 1-based: the sprite and name arrays are read at currentLvl - 1.
    /// </summary>
    public int currentLvl = 1;
    public int currentLvlStar;
    public int needStar;
    public int currentComplete;
    public int tutorCounter;
    public bool isShowBombMiss;
    public bool questInfoUpdated;
    public bool questStarUpdated;

    public GameObject star;
    public GameObject smallBalloon;
    public GameObject skipWindow;
    public Text questCoinsDeath;
    public Sprite[] questLevelSprites;
    public string[] questLevelNames;
    public GameObject[] inPauseQuestSlots;
    public GameObject[] completeQuestSlots;
    public GameObject currentQuestLevel;

    int flightStars; // stars of this flight still to add; PRinfo clears sData.starPR

    void Awake()
    {
        instance = this;
    }

    public void ApplyLoadedData()
    {
        foreach (QuestObject quest in quests)
        {
            // TryGetValue writes 0 when the id has no saved entry, so such quests start from zero.
            questAmountDict.TryGetValue(quest.id, out quest.currentAmount);
            questFloatAmountDict.TryGetValue(quest.id, out quest.currentAmountFloat);
            quest.isCompleted = false;
        }
        for (int i = 0; i < 3; i++)
        {
            activeQuests[i] = quests[questIndexes[i]];
            activeQuests[i].isActive = true;
            activeQuests[i].slotId = i;
            questAmounts[i] = activeQuests[i].currentAmount;
            questAmountsFloat[i] = activeQuests[i].currentAmountFloat;
        }
        // For example, indexes {0, 4, 2} give 5, so quests below the highest active index are not
        // offered again.
        currentQuest = questIndexes.Max() + 1;
        for (int i = 0; i < StagesController.instance.tutorials.Length; i++)
            StagesController.instance.tutorials[i].GetComponent<TutorialsControll>().dontShowAgain = tutorialsStatus[i] == 0;
    }

    public void InGameQuestInfo()
    {
        foreach (QuestObject quest in activeQuests)
        {
            // Rows are matched by slotId, not by position in activeQuests.
            QuestSlot slot = System.Array.Find(inPauseQuestSlots, s => s.GetComponent<QuestSlot>().slotId == quest.slotId).GetComponent<QuestSlot>();
            slot.description.text = quest.description;
            // Shows the larger of the two counters, truncated: 0 and 12.7 with 20 required reads
            // 12/20.
            slot.amount.text = (int)Mathf.Max(quest.currentAmount, quest.currentAmountFloat) + "/" + quest.requiredAmount;
            slot.completeImage.SetActive(quest.isCompleted);
        }
    }

    public void InGameCompleteQuest(QuestObject quest)
    {
        AnimationController.instance.CompleteSlotInGame.GetComponentInChildren<Text>().text = quest.description;
        currentComplete++;
    }

    public void CompleteQuestShow()
    {
        int row = 0;
        foreach (QuestObject quest in activeQuests)
        {
            if (quest.isCompleted)
            {
                // Completed quests fill rows from the top: if slots 0 and 2 are done, rows 0 and 1
                // show them.
                completeQuestSlots[row].SetActive(true);
                completeQuestSlots[row++].GetComponentInChildren<Text>().text = quest.description;
            }
        }
    }

    public void ResetSinglesQuests()
    {
        foreach (QuestObject quest in quests)
        {
            if (quest.single && !quest.isCompleted)
            {
                // Only unfinished single quests lose their progress.
                quest.currentAmount = 0;
                quest.currentAmountFloat = 0;
            }
        }
    }

    public void StarLvlChanger()
    {
        currentQuestLevel = Instantiate(StatManager.instance.questLevel, GameController.instance.IntDeath.transform);
        currentQuestLevel.GetComponent<Image>().sprite = questLevelSprites[currentLvl - 1];
        currentQuestLevel.GetComponent<QuestLevel>().LevelText.text = questLevelNames[currentLvl - 1];
        needStar = currentLvlStar;
        SpawnStar.instance.SetupQuestLevel();
        flightStars = GameController.instance.sData.starPR;
        SimpleStar();
    }

    public void SimpleStar()
    {
        // Levels 4 and 10 show five small stars a place.
        int levelStars = SpawnStar.instance.starsPosition[currentLvl].Length * (currentLvl == 4 || currentLvl == 10 ? 5 : 1);
        // At level 10 a full level fires nothing, so the stars stop there.
        if (currentLvlStar >= levelStars && currentLvl < 10)
        {
            currentQuestLevel.GetComponent<Animator>().SetTrigger("Upgrade");
        }
        else if (currentLvlStar < levelStars && flightStars > 0)
        {
            // Adds one star per call; the rest of flightStars waits for the next call.
            flightStars--;
            currentLvlStar++;
            if (currentLvl == 4 || currentLvl == 10) SpawnStar.instance.SpawnSmallStar();
            else StartCoroutine(SpawnStar.instance.MoveStar());
        }
    }

    public void UpgradeQuestLvl()
    {
        currentLvl = Mathf.Min(currentLvl + 1, 10);
        currentLvlStar = 0;
        QuestLevel level = currentQuestLevel.GetComponent<QuestLevel>();
        foreach (Transform child in currentQuestLevel.transform)
        {
            // Removes every star placed on the level, keeping only its text.
            if (child != level.LevelText.transform) Destroy(child.gameObject);
        }
        level.currentStar = 0;
        currentQuestLevel.GetComponent<Image>().sprite = questLevelSprites[currentLvl - 1];
        level.LevelText.text = questLevelNames[currentLvl - 1];
    }

    public IEnumerator IncreaseCoinsQuest()
    {
        // The reward of the level just finished.
        int reward = 100 * (currentLvl - 1);
        float timer = 0;
        // Counts the label up over about one second; the coins are banked only after the loop
        // ends.
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            questCoinsDeath.text = ((int)Mathf.Lerp(0, reward, timer)).ToString();
            yield return null;
        }
        GameController.instance.sData.coinsGD += reward;
        GameController.instance.sData.coinsEarnGS += reward;
    }

    public void CompleteQuestsAfterGame()
    {
        // Without a full death nothing is banked, and completed quests keep their slots.
        if (!GameController.instance.fullDeath) return;
        for (int i = 0; i < 3; i++)
        {
            if (activeQuests[i].isCompleted)
            {
                GameController.instance.sData.missionCompletedGS++;
                // When quests run out, the completed quest stays in its slot, still marked
                // completed.
                if (currentQuest < quests.Length)
                {
                    QuestObject quest = quests[currentQuest];
                    quest.slotId = activeQuests[i].slotId;
                    quest.currentAmount = 0;
                    quest.currentAmountFloat = 0;
                    quest.isCompleted = false;
                    quest.isActive = true;
                    questIndexes[i] = currentQuest++;
                    activeQuests[i] = quest;
                }
            }
        }
        // Refreshes the snapshot so UncompleteQuestsWhenExitGame restores this banked state.
        for (int i = 0; i < 3; i++)
        {
            questAmounts[i] = activeQuests[i].currentAmount;
            questAmountsFloat[i] = activeQuests[i].currentAmountFloat;
        }
    }

    public void UncompleteQuestsWhenExitGame()
    {
        for (int i = 0; i < 3; i++)
        {
            // Drops progress made since the snapshot and clears completion.
            activeQuests[i].currentAmount = questAmounts[i];
            activeQuests[i].currentAmountFloat = questAmountsFloat[i];
            activeQuests[i].isCompleted = false;
            activeQuests[i].isActive = true;
        }
    }
}
