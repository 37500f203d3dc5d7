/*
 * Places quest star objects under the current quest level using per-level tables of local
 * positions. SetupQuestLevel fills in stars at once until the level's counter reaches
 * QuestManager.needStar. SpawnSmallStar adds one animated small star, and MoveStar flies one star
 * in from a side. Levels 4 and 10 pack five small-star prefabs onto each position, while every
 * other level puts one star on each position. Each path reads and then increments
 * QuestLevel.currentStar, which is the shared index into the position tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnStar : MonoBehaviour
{
    /// <summary>
    /// Set on every Awake, so the last SpawnStar to wake becomes the shared instance.
    /// </summary>
    public static SpawnStar instance;
    /// <summary>
    /// Flips on each MoveStar call, so successive stars alternate their start side.
    /// </summary>
    public bool rightSide;

    /// <summary>
    /// Indexed by currentStar % 5 for levels 4 and 10, so it needs at least five entries.
    /// </summary>
    public GameObject[] smallStarsWithoutAnim;
    
    public GameObject[] smallStars;
    public GameObject togetherStar;
    /// <summary>
    /// The key is the quest level number. Each array is indexed by the star counter, or by counter
    /// / 5 for levels 4 and 10, so its length limits how many stars that level can hold: level 4
    /// has one position, so up to five small stars.
    /// </summary>
    public Dictionary<int, Vector2[]> starsPosition = new Dictionary<int, Vector2[]>() { { 1, new Vector2[] { new Vector2(-58f, 0f),
                                                                                                                new Vector2(58f, 0f)} },

                                                                                         { 2, new Vector2[] { new Vector2(-77.3f, -0.4f),
                                                                                                              new Vector2(0f, -0.4f),
                                                                                                              new Vector2(77.3f, -0.4f)} },

                                                                                    { 3, new Vector2[] { new Vector2(-98f, 0f),
                                                                                                         new Vector2(-33.3f, 0f),
                                                                                                         new Vector2(33.3f, 0f),
                                                                                                         new Vector2(98f, 0f)} },

                                                                                    { 4, new Vector2[] { new Vector2(0f, 0f) } },

                                                                                    { 5, new Vector2[] { new Vector2(-130f, 0f),
                                                                                                         new Vector2(-65f, 0f),
                                                                                                         new Vector2(0f, 0f),
                                                                                                         new Vector2(65f, 0f),
                                                                                                         new Vector2(132f, 0f) } },

                                                                                    { 6, new Vector2[] { new Vector2(-173, -20f),
                                                                                                         new Vector2(-102.5f, -20f),
                                                                                                         new Vector2(-31f, -20f),
                                                                                                         new Vector2(40, -20f),
                                                                                                         new Vector2(112f, -20f),
                                                                                                         new Vector2(182f, -20f),} },

                                                                                    { 7, new Vector2[] { new Vector2(-172f, -42f),
                                                                                                         new Vector2(-117.5f, -30.5f),
                                                                                                         new Vector2(-64, -19.5f),
                                                                                                         new Vector2(-1, -8),
                                                                                                         new Vector2(60f, -19.5f),
                                                                                                         new Vector2(114.5f, -30.5f),
                                                                                                         new Vector2(168f, -42f) } },

                                                                                    { 8, new Vector2[] { new Vector2(-137f, -21f),
                                                                                                         new Vector2(-79f, 12),
                                                                                                         new Vector2(-79, -44.5f),
                                                                                                         new Vector2(-2f, -37f),
                                                                                                         new Vector2(-2f, 18.2f),
                                                                                                         new Vector2(70, 10.5f),
                                                                                                         new Vector2(70, -44.5f),
                                                                                                         new Vector2(127f, -21.5f)} },

                                                                                    { 9, new Vector2[] { new Vector2(-162f, 15f),
                                                                                                         new Vector2(-127, -37.0f),
                                                                                                         new Vector2(-90, 15),
                                                                                                         new Vector2(-34, -37),
                                                                                                         new Vector2(-1, 13),
                                                                                                         new Vector2(32.5f, -37),
                                                                                                         new Vector2(89f, 15),
                                                                                                         new Vector2(124, -37),
                                                                                                         new Vector2(160f, 15)} },

                                                                                    { 10, new Vector2[] { new Vector2(-79f, 0.8f),
                                                                                                          new Vector2(76f, 0.8f)} }, };
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        
    }
    public void SetupQuestLevel() // установка звездочек уровня
    {
        // The loop ends only when the counter reaches needStar; a needStar above what the level's
        // positions allow runs the index past the array and throws.
        while(QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar < QuestManager.instance.needStar)
        {
            // Ordinary levels place one full star on the position matching the counter, e.g. level
            // 3 with counter 2 goes to (33.3, 0).
            if(QuestManager.instance.currentLvl != 4 && QuestManager.instance.currentLvl != 10) // появление по одной звездочке
            {
                GameObject star = Instantiate(QuestManager.instance.star, QuestManager.instance.currentQuestLevel.transform); //появление объекта 
                Debug.Log(QuestManager.instance.currentLvl);
                Debug.Log(QuestManager.instance.currentLvl);
                star.transform.localPosition = starsPosition[QuestManager.instance.currentLvl][QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar]; // назначение позиции
                QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar += 1; // увеличение кол-ва собранных звезд
            }
            else // для 4 и 10 заданий спавнится по 5 звезд
            {
                // For levels 4 and 10, every five stars share one position. For example, level 10
                // with counter 7 uses position 1, (76, 0.8), and prefab smallStarsWithoutAnim[2].
                Vector2 position = starsPosition[QuestManager.instance.currentLvl][QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar / 5];
                GameObject star = Instantiate(smallStarsWithoutAnim[QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar % 5], QuestManager.instance.currentQuestLevel.transform);
                star.transform.localPosition = position;
                QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar += 1;
            }
        }
    }

    /// <summary>
    /// Adds one small star the same way as the level 4 and 10 branch of SetupQuestLevel, but from
    /// the animated prefabs, and triggers its Play animation.
    /// </summary>
    public void SpawnSmallStar() // для 4 и 10-го квеста запуск анимации звезд маленьких при успешном прохождении
    {
        Vector2 position = starsPosition[QuestManager.instance.currentLvl][QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar / 5];
        GameObject star = Instantiate(smallStars[QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar % 5], QuestManager.instance.currentQuestLevel.transform);
        star.transform.localPosition = position;
        star.GetComponent<Animator>().SetTrigger("Play");
        QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar++;
    }

    /// <summary>
    /// Creates one star, moves it for about 0.35 s of scaled time into the position for the current
    /// counter, then snaps it there, plays its animation and increments the counter.
    /// </summary>
    public IEnumerator MoveStar() // полет звездочек при успешном прохождении квеста
    {
        GameObject star = Instantiate(QuestManager.instance.star, QuestManager.instance.currentQuestLevel.transform);
        Vector3 needPosition = starsPosition[QuestManager.instance.currentLvl][QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar];
        
        // When rightSide is false the star is set at x 400 and the flag is set; otherwise it
        // starts at x -400 and the flag is cleared.
        if (!rightSide) // если предыдущая звезда летела с правой стороны то будет лететь с левой
        {
            rightSide = true;
            star.transform.localPosition = new Vector2(400f, 200f);
        }
            
        
        else // иначе правой
        {
            rightSide = false;
            star.transform.localPosition = new Vector2(-400f, 200f);
        }
        

        //полет звездочек
        float timer = 0.35f;
        // coefX is 0.35 divided by the signed x distance, so timer / coefX equals timer times that
        // distance over 0.35. coefY uses the absolute y distance, so y always comes down onto the
        // target.
        float coefX = timer / (needPosition.x - star.transform.localPosition.x);
        float coefY = timer / Mathf.Abs(needPosition.y - star.transform.localPosition.y);
        while (timer >= 0f)
        {
            Vector2 pos = star.transform.localPosition;

            // Gives x = target + timer·(target − start)/0.35, which runs linearly from 2·target −
            // start to target. For example, with target (-58, 0) and start x 400, x goes from -516
            // to -58 while y falls from 200 to 0.
            pos.x = timer / coefX + needPosition.x;
            pos.y = timer / coefY + needPosition.y;

            star.transform.localPosition = pos;
            timer -= Time.deltaTime;
            yield return null;
        }

        // The loop stops once the timer goes negative, which can leave the star short of the
        // target, so it is placed exactly before the animation plays.
        star.transform.localPosition = needPosition;
        star.GetComponent<Animator>().SetTrigger("Play");
        QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar++;

    }
}
