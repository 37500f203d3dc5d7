/*
 * Drives Unity Ads rewarded videos for two uses: a menu reward and a revive. A countdown in
 * timerLeft is reduced every frame by MenuAd, and by the seconds elapsed since a stored binary
 * date. When it reaches zero outside gameplay, the menu ad button is unlocked. OpenAdMenuWindow
 * rolls a coin reward, and ShowRewardedAdMenu waits briefly for a video, closes the window, shows
 * the video and credits the coins if it finishes. The revive path pauses time, waits for a video
 * and revives through ItemsFunctionality on a finished view, sharing state with the GameController
 * and DataControll singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour
{
    /// <summary>
    /// Shared instance, set in Awake by the first component to wake; any later copy destroys its
    /// own game object.
    /// </summary>
    public static AdsController instance;
    public StatisticsData sData;

    public GameObject menuAdWindow; // объект окна с рекламой
    public Button MenuAdsButton;
    public Animator MenuAdsButtonAnim;
    public Text MenuAdText; // текст рекламы
    public Text timerText; // таймер появления рекламы
    /// <summary>
    /// Seconds left before the menu ad button unlocks; it can go negative and is reset to a random
    /// value after each menu ad.
    /// </summary>
    public float timerLeft;
    /// <summary>
    /// Must hold the Int64 text of a DateTime.ToBinary value, because CheckDate parses it that way.
    /// </summary>
    public string tempDate;
    public float seconds;
    public int minutes;
    public int menuAdReward; // рандом награда (150-320)
    public int additionalReward;

    /// <summary>
    /// Latch that makes the unlock branch in MenuAd run only once per countdown; it is cleared
    /// again while timerLeft is positive.
    /// </summary>
    public bool menuAdShow; // появилась ли реклама
    public bool canCheckTime; // стоит ли сверять время

    DateTime currentDate;

    bool isTimer = true; // нужно ли отсчитывать время

    public string gameId = "YOUR_GAME_ID";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // The second argument is the Unity Ads test-mode flag.
        Advertisement.Initialize(gameId, true); //инициализация рекламы при запуске программы

    }

    void Start()
    {
        if (DataControll.instance.isData)
        {
            // Takes the real time passed since the stored date off the countdown, e.g. timerLeft
            // 3600 with the date saved 1000 s ago leaves 2600.
            timerLeft -= CheckDate(); // если уже запускалась игра до этого, то обновляется время относительно прошлой игры
        }
    }

    void Update()
    {
        
        MenuAd(); // вызов рекламы в меню 

    }

    /// <summary>
    /// Waits about 0.05 s of scaled time, then copies the saved countdown and date from
    /// DataControll and subtracts the elapsed time. If Time.timeScale is 0 the wait never ends,
    /// because deltaTime stays 0.
    /// </summary>
    IEnumerator GapBeforeTime()
    {
        float timer = 0.05f;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        timerLeft = DataControll.instance.timerLeft;
        tempDate = DataControll.instance.tempDate;
        timerLeft -= CheckDate();
        canCheckTime = true;
    }

    public void MenuAd() 
    {
        if(timerLeft > 0f)
        {
            MenuAdsButton.interactable = false;
            timerLeft -= Time.deltaTime;
            menuAdShow = false;

        }
        // All three conditions must hold: the timer has expired, no game is in play, and the
        // button is not already shown. During gameplay the button stays hidden and waits for the
        // game to end.
        if (timerLeft <= 0f && !GameController.instance.gamePlay && !menuAdShow) // если время пришло, то появляется таймер рекламы
        {
            menuAdShow = true;

            timerText.text = string.Empty;
            MenuAdsButton.interactable = true;
            MenuAdsButtonAnim.SetBool("Hide", false);
            MenuAdsButtonAnim.SetBool("Show", true);
        }
    }

    public void OnApplicationQuit() // когда выходишь из игры
    {
    }

    /// <summary>
    /// Returns the seconds from tempDate to the local current time; the result is negative if the
    /// clock is now earlier than the saved date.
    /// </summary>
    public float CheckDate()
    {
        currentDate = DateTime.Now;

        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(tempDate)); // перевод последней даты в дату
        
        return (float)(currentDate - oldDate).TotalSeconds; // сравнение дат
        
    }

    public void ShowRewardedAdRevive() // реклама при нажатии кнопки возрождения
    {
        GameController.instance.fullDeath = false;
        // Pausing with timeScale 0 does not stop WaitForReviveAd, since a coroutine that yields
        // null still resumes every frame.
        Time.timeScale = 0f;
        StartCoroutine(WaitForReviveAd());
    }

    public void SkipReviveWindow()
    {
        Time.timeScale = 1f;
        GameController.instance.deathTimer = 0f;
    }

    IEnumerator WaitForReviveAd()
    {
        // Polls once per frame with no timeout until a rewarded video is ready.
        while (!Advertisement.IsReady("rewardedVideo")) //ожидание пока реклама будет готова
        {
            yield return null;
        }

        // fullDeath was set to false just before this coroutine started; if it has become true
        // while waiting, no video is shown.
        if (!GameController.instance.fullDeath) // проверить, завершилось ли время для воскрешения
        {
            var options = new ShowOptions { resultCallback = ReviveHandleShowResult }; //показать рекламу
            Advertisement.Show("rewardedVideo", options);
        }
        
    }

    private void ReviveHandleShowResult(ShowResult result) // получение награды за просмотир рекламы
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.Revive");
                // Time is restored only on a finished view; the revive is then applied with the
                // death screen hidden.
                Time.timeScale = 1f;
                ItemsFunctionality.instance.canRevive = true;
                GameController.instance.IntDeath.SetActive(false);
                ItemsFunctionality.instance.Reviver(0);
                
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void OpenAdMenuWindow()
    {
        GameController.instance.isRewardingMenu = true;
        
        GameController.instance.IntShop.SetActive(false);
        AnimationController.instance.ShopDoor.gameObject.SetActive(false);
        GameController.instance.IntStats.SetActive(false);
        

        // Integer Range excludes its maximum, so this gives 150 to 319, and dropping the remainder
        // mod 10 gives 150 to 310, e.g. 287 becomes 280.
        menuAdReward = UnityEngine.Random.Range(150, 320);
        menuAdReward -= menuAdReward % 10;
        MenuAdText.text = "Watch a short video and get ths reward " + menuAdReward + "yar";
        MenuAdsButtonAnim.SetBool("Show", false);
    }

    public void CloseAdMenuWindow()
    {
        GameController.instance.IntStats.SetActive(true);
        GameController.instance.IntShop.SetActive(true);
        AnimationController.instance.ShopDoor.gameObject.SetActive(true);
        GameController.instance.isRewardingMenu = false;
        menuAdWindow.SetActive(false);
        MenuAdsButtonAnim.SetBool("Show", false);
        MenuAdsButtonAnim.SetBool("Hide", true);
        // Restarts the countdown at a random whole number of seconds from 36000 up to 43199.
        timerLeft = UnityEngine.Random.Range(36000, 43200);
    }

    public void ShowRewardedAdMenu()
    {
        
        StartCoroutine(WaitForMenuAd());
    }

    /// <summary>
    /// Gives the video up to 1.5 s to become ready; a positive timer after the loop means it became
    /// ready in time. The window closes and the countdown restarts either way.
    /// </summary>
    IEnumerator WaitForMenuAd()
    {
        float timer = 1.5f;
        while (!Advertisement.IsReady("rewardedVideo") && timer > 0f) // ожидание готовности рекламы
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        CloseAdMenuWindow();
        if (timer > 0f)
        {
            MenuAdsButtonAnim.SetBool("Hide", true);
            var options = new ShowOptions { resultCallback = MenuHandleShowResult }; // вывода рекламы 
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void MenuHandleShowResult(ShowResult result)  // получение награды за просмотир рекламы
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.(+50yar)");
                // A finished view sets the countdown again, replacing the value CloseAdMenuWindow
                // set, and adds the rolled reward to both coin counters.
                timerLeft = UnityEngine.Random.Range(36000, 45000);
                sData.coinsGD += menuAdReward;
                sData.coinsEarnGS += menuAdReward;
                
                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
