/*
 * Drives the statistics panel, opened or closed by a horizontal drag or by StatControll. Opening
 * sets GameController's stat flags and clears old stat items. It then rebuilds the quest level
 * badge with its stars from QuestManager and SpawnStar data and spawns one StatItem per image from
 * the StatisticsData totals. Finally it closes the settings panels and plays the show animations.
 * Closing hides the blur and flips the button and panel animators back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatManager : MonoBehaviour
{
    public static StatManager instance;
    public StatisticsData sData;
    public GameObject statItem;
    public List<int> statsAmount = new List<int>();
    public GameObject blur;
    public GameObject SoundToggle;
    public GameObject statObj;
    public Sprite[] images;
    public string[] statsDescription;
    public Animator statAnim;
    public Animator statBtnAnim;
    public Animator statLevel;
    public Animator statArrow;
    public Animator CoinsInfo;
    public Animator ShopBtn;
    public Animator SettingBtn;
    public bool isStat;
    public GameObject questLevel;
    private Vector2 fingerEnd;
    private Vector2 fingerStart;
    public GameObject[] statLevels;
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    void Update()
    {
        OpenSwipeControll();
    }
    private void OpenSwipeControll()
    {
        if(Input.GetMouseButtonDown(0))
        {
            fingerStart = Input.mousePosition;
            fingerEnd = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            fingerEnd = Input.mousePosition;
            // Only a drag more horizontal than vertical counts, and it is measured against the
            // previous frame, because fingerStart is moved up to fingerEnd after each check.
            if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y))
            {
                // A rightward move of over 30 pixels in one frame opens the panel while no panel
                // or gameplay is active and the player is alive; a leftward one of the same size
                // closes it.
                if (fingerEnd.x - fingerStart.x > 30f && !GameController.instance.isStat && !GameController.instance.gamePlay && !GameController.instance.isShop && GameController.instance.isAlive)
                {
                    OpenStat();
                }

                if (fingerEnd.x - fingerStart.x < -30f && GameController.instance.isStat && !GameController.instance.gamePlay && !GameController.instance.isShop)
                {
                    CloseStat();
                }
            }
            fingerStart = fingerEnd;
        }

        if (Input.GetMouseButtonUp(0))
        {

        }
    }
    /// <summary>
    /// The id indexes statsDescription, statsAmount and images together, so all three need an entry
    /// for it.
    /// </summary>
    public void SpawnItem(int id)
    {
        GameObject itemRef = Instantiate(statItem, transform);
        StatItem item = itemRef.GetComponent<StatItem>();
        item.description.text = statsDescription[id];
        item.amount.text = statsAmount[id].ToString();
        item.image.sprite = images[id];
    }
    public void GenerateItems()
    {
        // The order of these adds sets each statistic's id. The loop below runs to images.Length,
        // which must not exceed these eight entries. The cast drops the distance's fractional part.
        statsAmount.Clear();
        statsAmount.Add((int)sData.distancePassedGS);
        statsAmount.Add(sData.coinsEarnGS);
        statsAmount.Add(sData.starsGS);
        statsAmount.Add(sData.flightsGS);
        statsAmount.Add(sData.missionCompletedGS);
        statsAmount.Add(sData.successfulGradientPassedGS);
        statsAmount.Add(sData.coinsSpentGS);
        statsAmount.Add(sData.nearBombGS);

        // Removes any badge left from an earlier opening before a new one is built.
        var starLevels = GameObject.FindGameObjectsWithTag("QuestLevel");
        foreach (var level in starLevels)
        {
            Destroy(level);
        }

        QuestManager.instance.needStar = QuestManager.instance.currentLvlStar;
        GameObject levelRef = Instantiate(questLevel,statObj.transform);
        levelRef.transform.localPosition = new Vector2(0,356.5f);
        // Adds one star per pass until the badge holds needStar stars, just set to currentLvlStar;
        // with needStar at zero or below none are added.
        while (levelRef.GetComponent<QuestLevel>().currentStar < QuestManager.instance.needStar)
        {
            
            
            // On levels 4 and 10 stars come in groups of five: currentStar / 5 picks the position
            // and currentStar % 5 the small star prefab, so star 7 uses position 1 and prefab 2.
            if (QuestManager.instance.currentLvl != 4 && QuestManager.instance.currentLvl != 10)
            {
                GameObject starRef = Instantiate(QuestManager.instance.star, levelRef.transform);
                starRef.transform.localPosition = SpawnStar.instance.starsPosition[QuestManager.instance.currentLvl][levelRef.GetComponent<QuestLevel>().currentStar];
                levelRef.GetComponent<QuestLevel>().currentStar += 1;
            }
            else
            {
                var starXY = SpawnStar.instance.starsPosition[QuestManager.instance.currentLvl][levelRef.GetComponent<QuestLevel>().currentStar / 5];

                GameObject starRef = Instantiate(SpawnStar.instance.smallStarsWithoutAnim[levelRef.GetComponent<QuestLevel>().currentStar % 5], levelRef.transform);

                starRef.transform.localPosition = starXY;


                levelRef.GetComponent<QuestLevel>().currentStar += 1;
            }
        }
        // Sprites and names are indexed from zero while currentLvl counts from one, so level 1
        // uses entry 0.
        levelRef.GetComponent<Image>().sprite = QuestManager.instance.questLevelSprites[QuestManager.instance.currentLvl-1];
        Debug.Log(QuestManager.instance.currentLvl - 1);
        levelRef.GetComponent<QuestLevel>().LevelText.text = QuestManager.instance.questLevelNames[QuestManager.instance.currentLvl - 1];
        for (int i = 0; i < images.Length; i++)
        {
            SpawnItem(i);
        }
    }
    public void CloseItems()
    {
        // Items are found by the StatItem tag, so the spawned prefab must carry that tag to be
        // cleared.
        GameObject[] items = GameObject.FindGameObjectsWithTag("StatItem");
        foreach (var item in items)
        {
            Destroy(item);
        }
    }
    public void StatControll()
    {
        if (!GameController.instance.isStat)
        {
            OpenStat();
        }
        else
        {
            CloseStat();
        }
    }
    /// <summary>
    /// Hides the blur and sets the animator values that bring the settings, shop and coin elements
    /// back and hide the panel and arrow.
    /// </summary>
    public void CloseStat()
    {
        Debug.Log("STAT CLOSING");
        blur.SetActive(false);
        SettingBtn.SetBool("Show", true);
        ShopBtn.SetBool("isOpen", true);
        statArrow.SetBool("Hide", true);
        statAnim.SetBool("Hide", true);
        CoinsInfo.SetBool("Show", true);
    }
    public void OpenStat()
    {
        GameController.instance.IntStats.SetActive(true);
        GameController.instance.isStat = true;
        GameController.instance.statObj.SetActive(true);

        // Old items are destroyed before new ones spawn, so entries do not pile up on each
        // opening.
        CloseItems();

        GenerateItems();


        // Closes and deactivates the sound toggle and statistics panels and clears the settings
        // flag, so neither stays over the statistics.
        AnimationController.instance.soundToggleAnim.SetBool("isOpen", false);
        AnimationController.instance.soundToggleAnim.gameObject.SetActive(false);
        AnimationController.instance.statisticsAnim.SetBool("isOpen", false);
        AnimationController.instance.statisticsAnim.gameObject.SetActive(false);
        AnimationController.instance.isSettings = false;

        statAnim.SetBool("Hide", false);
        statArrow.SetBool("Hide", false);
        CoinsInfo.SetBool("Show", false);
        ShopBtn.SetBool("Show", false);
        SettingBtn.SetBool("Show", false);
        SettingBtn.SetTrigger("Hide");
        ShopBtn.SetBool("isOpen", false);
        CoinsInfo.SetTrigger("Hide");
        statArrow.SetTrigger("Open");
        statAnim.SetTrigger("Show");
    }
}
