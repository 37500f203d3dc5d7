/*
 * Scene-wide singleton that drives the menu, shop, painting, info, coin-donation and in-game quest
 * animations by setting Animator parameters and toggling objects. It works alongside the
 * GameController mode flags (isPainting, isGadgetShop, isCoinDonation, isInfoPage). Many methods
 * read those flags to choose a branch and then write them back. Other scripts reach it through the
 * static instance, and some opening and closing steps are completed by the handlers in
 * AdditionalAnim. It also runs timed coroutines that keep a single quest-complete banner on screen
 * at a time and that fill the gradient bonus slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationController : MonoBehaviour
{

    public static AnimationController instance;
    /// <summary>
    /// Keeps the first instance. Any later copy destroys its whole GameObject, not just this
    /// component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }

    public GameObject BlurShop;

    public Animator ShopDoor;
    public Animator gadgetShop;
    public Animator richag;

    public Animator menuAds;
    public Animator startButton;
    public Animator highScoreText;
    public Animator menuQuestObj;
    public Animator[] menuQuests;
    public Animator menuCoins;
    public Animator shopButton;
    public Animator soundToggleAnim;
    public Animator statisticsAnim;
    public Animator settingsButton;

    public Animator generalShopAnim;
    public Animator slotGadget;
    public Animator slotAbility;

    public Animator CompleteSlotInGame;
    public Animator checkMark;

    public Animator gradientMultiplier;
    public Slider gradientBonusSlider;
    public Animator[] gradientBonuses;

    public GameObject coinDonateBackBtn;
    public GameObject smallBalloon;

    public GameObject InfoPageBg;

    public Animator infoPage;
    public Animator coinAnim;
    public Animator coinDonateWindow;
    public GameObject generalShop;


    public Animator palka;
    public Animator paints;


    /// <summary>
    /// True while the settings tools are open. SettingsAnimation reads it to toggle, and
    /// HideShop_Settings reads it to decide whether settings must also be closed.
    /// </summary>
    public bool isSettings;

    public string LONG_DESCRIPTION = "Discover the infinite space of flying , dodging various bombs, airplanes and other dangerous things. Overcome different challenges that are waiting for you on the way to space.";
    public string SHORT_DESCRIPTION = "Escape from the Earth with a balloon";

    /// <summary>
    /// Target value for gradientBonusSlider in GradientBonusIncrease.
    /// </summary>
    public float gradientBonus = 1f;

    /// <summary>
    /// Index into gradientBonuses of the next bonus icon to show.
    /// </summary>
    public int currentGradientBonus = 0;

    public void SettingsAnimation()
    {
        if (!isSettings) OpenSettings();
        else CloseSettings();
    }
    void OpenSettings()
    {
        // The tool objects are activated before their isOpen flags are set. CloseSettings only
        // clears the flags and leaves the objects active; AdditionalAnim.settingsToolsInactive
        // deactivates them.
        soundToggleAnim.gameObject.SetActive(true);
        statisticsAnim.gameObject.SetActive(true);
        this.isSettings = true;
        soundToggleAnim.SetBool("isOpen", true);
        statisticsAnim.SetBool("isOpen", true);
    }

    /// <summary>
    /// Closes the settings tools at once, deactivating them without waiting for a closing
    /// animation, and hides IntStats while the info page is open. CloseInfoPage reverses both.
    /// </summary>
    public void OpenInfoPage()
    {
        GameController.instance.IntStats.SetActive(false);
        infoPage.gameObject.SetActive(true);
        GameController.instance.isInfoPage = true;
        infoPage.SetTrigger("Open");
        soundToggleAnim.SetBool("isOpen", false);
        soundToggleAnim.gameObject.SetActive(false);
        statisticsAnim.SetBool("isOpen", false);
        statisticsAnim.gameObject.SetActive(false);
        this.isSettings = false;

    }
    public void OpenCoinDonate()
    {
        // An open inside shop is closed first, so the shop and the coin window are never shown
        // together.
        if (GameController.instance.isSinglesShop || GameController.instance.isGadgetShop)
        {
            ShopManager.instance.CloseGadgetShop();
        }
        // While painting is open, RichagControll takes its closing branch, so the painting tools
        // animate shut before the coin window opens.
        if (GameController.instance.isPainting)
        {
            GameController.instance.isPainting = true;
            RichagControll();
        }
        coinDonateBackBtn.SetActive(true);
        GameController.instance.isCoinDonation = true;
        coinAnim.SetTrigger("Open");

    }
    public void CloseCoinDonate()
    {
        coinDonateWindow.SetTrigger("Close");
        coinDonateBackBtn.SetActive(false);
    }
    public void CloseInfoPage()
    {
        // The background is hidden right away, while the page itself closes through its Close
        // trigger.
        InfoPageBg.SetActive(false);
        GameController.instance.isInfoPage = false;
        infoPage.SetTrigger("Close");
        GameController.instance.IntStats.SetActive(true);
    }

    public void CloseSettings()
    {
        this.isSettings = false;
        soundToggleAnim.SetBool("isOpen", false);
        statisticsAnim.SetBool("isOpen", false);
    }

    public void HideShop_Settings()
    {
        // With settings open, CloseSettings also runs; the Show flags on the start button and
        // quest panel are only cleared in the other branch.
        if (this.isSettings)
        {
            shopButton.SetBool("isOpen", false);
            soundToggleAnim.SetBool("isShow", false);
            statisticsAnim.SetBool("isShow", false);
            settingsButton.SetBool("isShow", false);
            startButton.SetTrigger("Hide");
            menuQuestObj.SetTrigger("Hide");
            CloseSettings();
        }
        else
        {
            startButton.SetBool("Show", false);
            menuQuestObj.SetBool("Show", false);
            startButton.SetTrigger("Hide");
            menuQuestObj.SetTrigger("Hide");
            shopButton.SetBool("isOpen", false);
            soundToggleAnim.SetBool("isShow", false);
            statisticsAnim.SetBool("isShow", false);
            settingsButton.SetBool("isShow", false);

        }

    }
    public void ShowShop_Settings()
    {
        Debug.Log(soundToggleAnim.gameObject.transform.localPosition);
        // Settings, statistics and sound are shown again, while the shop button stays closed.
        shopButton.SetBool("isOpen", false);
        settingsButton.SetBool("isShow", true);
        statisticsAnim.SetBool("isShow", true);
        soundToggleAnim.SetBool("isShow", true);
    }
    public void GamePlayStart()
    {
        settingsButton.SetBool("isShow", false);
        shopButton.SetBool("isOpen", false);
        menuCoins.SetBool("isShow", false);
        soundToggleAnim.SetBool("isShow", false);
        statisticsAnim.SetBool("isShow", false);
        // Every quest card in menuQuests gets a Hide trigger; an empty array hides none.
        foreach (Animator anim in menuQuests)
        {
            anim.SetTrigger("Hide");
        }
        startButton.SetTrigger("startGame");
        menuAds.SetTrigger("Hide");

    }
    public void OpenShop()
    {
        CloseSettings();
        // Close is cleared before Open fires; CloseShop sets it back to true.
        ShopDoor.SetBool("Close", false);
        ShopDoor.SetTrigger("Open");
    }
    public void CloseShop()
    {
        ShopDoor.SetBool("Close", true);
    }

    public void OpenInsideShop()
    {
        // The coin window is closed first, then the lever hides and the gadget shop opens.
        CloseCoinDonate();
        richag.SetBool("Open", false);
        gadgetShop.SetBool("Hide", false);
        gadgetShop.SetTrigger("Open");
        richag.SetTrigger("Hide");

    }
    public void CloseInsideShop()
    {
        // Clears only isGadgetShop; isSinglesShop is left unchanged here.
        GameController.instance.isGadgetShop = false;
        richag.SetBool("Open", true);
        gadgetShop.SetBool("Hide", true);

    }
    public void RichagControll()
    {
        // Opening regenerates the color list with PaintingControll.GenerateColors, closes the coin
        // window and sets isPainting. The closing branch only sets the Close flags; isPainting is
        // cleared by AdditionalAnim.ClosePainting.
        if (!GameController.instance.isPainting)
        {
            Debug.Log("HIDERICHAG");
            PaintingControll.instance.GenerateColors();
            CloseCoinDonate();
            palka.SetBool("Close", false);
            paints.SetBool("Close", false);
            gadgetShop.SetBool("ShowPaint", false);
            paints.SetTrigger("Open");
            palka.SetTrigger("Open");
            gadgetShop.SetTrigger("HidePaint");
            GameController.instance.isPainting = true;
        }
        else
        {
            // These bools close the palette and brush and show the gadget shop again.
            palka.SetBool("Close", true);
            paints.SetBool("Close", true);
            gadgetShop.SetBool("ShowPaint", true);
        }
    }

    public void DestroyBalons()
    {
        foreach (GameObject balon in GameObject.FindGameObjectsWithTag("Balon"))
        {
            Destroy(balon);
        }
    }


    /// <summary>
    /// True while a completion banner is on screen. It acts as a one-banner lock for
    /// InGameCompleteQuest.
    /// </summary>
    public bool isQuestingInGame = false;
    /// <summary>
    /// Only one completion banner plays at a time. For example, if quest B completes 1 s after
    /// quest A, A plays at once and B waits in DelayForComplete until 3 s after its own call, then
    /// resets the banner and calls this method again.
    /// </summary>
    public void InGameCompleteQuest(QuestObject quest)
    {
        if (!isQuestingInGame)
        {
            isQuestingInGame = true;
            QuestManager.instance.InGameCompleteQuest(quest);
            CompleteSlotInGame.SetTrigger("isMove");
            checkMark.SetTrigger("isMove");
            StartCoroutine(WaitForNextQuest());
        }
        else
        {
            StartCoroutine(DelayForComplete(quest));
        }
    }
    /// <summary>
    /// Waits 3 seconds, resets the banner triggers and clears the lock itself, then retries the
    /// quest. This lets the queued quest play even though the first banner's WaitForNextQuest is
    /// still running.
    /// </summary>
    IEnumerator DelayForComplete(QuestObject quest)
    {
        float timer = 3f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        CompleteSlotInGame.SetTrigger("isReset");
        Debug.Log("RESETED" + quest.description);
        checkMark.SetTrigger("isReset");
        isQuestingInGame = false;
        InGameCompleteQuest(quest);
    }
    /// <summary>
    /// Keeps the banner up for 3 seconds, then resets it and releases the lock.
    /// </summary>
    IEnumerator WaitForNextQuest()
    {
        float timer = 3f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        CompleteSlotInGame.SetTrigger("isReset");
        checkMark.SetTrigger("isReset");
        isQuestingInGame = false;
    }
    /// <summary>
    /// Waits 1 second, then fills the slider at 1 unit per second. For example, from 1 toward a
    /// gradientBonus of 2, the first loop stops once the value passes 1.8 (about 0.8 s) and the
    /// next bonus icon appears. The second loop then runs until the value passes 2, after which the
    /// multiplier is hidden.
    /// </summary>
    public IEnumerator GradientBonusIncrease()
    {
        float timer = 1f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        while (gradientBonusSlider.value <= gradientBonus - 0.2f)
        {
            gradientBonusSlider.value += 1f * Time.deltaTime;
            yield return null;
        }
        // The index goes up on every call and is reset by RestartLevel, so the number of calls in
        // a run must stay below the length of gradientBonuses.
        gradientBonuses[currentGradientBonus].SetBool("Hide", false);
        gradientBonuses[currentGradientBonus].SetTrigger("Show");
        currentGradientBonus++;
        while (gradientBonusSlider.value <= gradientBonus)
        {
            gradientBonusSlider.value += 1f * Time.deltaTime;
            yield return null;
        }
        gradientMultiplier.SetBool("Hide", true);
    }
    /// <summary>
    /// Hides the multiplier after 1 second without touching the slider.
    /// </summary>
    public IEnumerator GradientBonusShower()
    {
        float timer = 1f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        gradientMultiplier.SetBool("Hide", true);
    }

    /// <summary>
    /// Passing true makes the small balloon 0.28 larger on both axes and 0.02 darker in each color
    /// channel. Passing false reverses one such step only while the x scale is at least 1.28. For
    /// example, starting from scale 1, true gives 1.28 and false brings it back to 1; a further
    /// false does nothing.
    /// </summary>
    public void ControllSize(bool type)
    {
        if (type == true)
        {
            Color smallBalloonColor = smallBalloon.GetComponent<Image>().color;
            smallBalloonColor.r -= 0.02f;
            smallBalloonColor.g -= 0.02f;
            smallBalloonColor.b -= 0.02f;
            smallBalloon.GetComponent<Image>().color = smallBalloonColor;
            Vector2 amount = smallBalloon.transform.localScale;
            amount.x += 0.28f;
            amount.y += 0.28f;
            smallBalloon.transform.localScale = amount;
        }
        if (type == false)
        {
            if (smallBalloon.transform.localScale.x >= 1.28f)
            {
                Color smallBalloonColor = smallBalloon.GetComponent<Image>().color;
                smallBalloonColor.r += 0.02f;
                smallBalloonColor.g += 0.02f;
                smallBalloonColor.b += 0.02f;
                smallBalloon.GetComponent<Image>().color = smallBalloonColor;
                Vector2 amount = smallBalloon.transform.localScale;
                amount.x -= 0.28f;
                amount.y -= 0.28f;
                smallBalloon.transform.localScale = amount;
            }
        }
    }
}
