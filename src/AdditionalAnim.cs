/*
 * Public handler methods that finish UI transitions by updating state shared with the game's
 * singletons. They flip GameController mode flags (shop, painting, stats, coin donation) and show
 * or hide objects held by ShopManager and AnimationController. They also move the quest star
 * sequence along through QuestManager and SpawnStar. None of them keeps state of its own, so each
 * call reads only the current values on those singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdditionalAnim : MonoBehaviour
{

    public void BalonShaking()
    {
        foreach (GameObject balon in GameObject.FindGameObjectsWithTag("Balon"))
        {
        }
    }

    public void OpenShopDoor()
    {
        ShopManager.instance.generalShop.SetActive(true);
    }
    public void CloseShopDoor()
    {
        RatiosControll.instance.CloseShopDoor();
    }
    public void CloseShop()
    {
        GameController.instance.isShop = false;
    }
    public void ClosePainting()
    {
        GameController.instance.isPainting = false;

        // Removes every object tagged Balon, meaning the color entries that
        // PaintingControll.GenerateColors spawns. PaintingControll.BuyUseColor looks entries up by
        // the same tag, so it only finds them while the painting panel's entries still exist.
        foreach (GameObject balon in GameObject.FindGameObjectsWithTag("Balon"))
        {
            Destroy(balon);
        }
    }
    public void CloseInsideShop()
    {
        // Both inside-shop flags are cleared together, so neither tab is left marked as open.
        GameController.instance.isGadgetShop = false;
        GameController.instance.isSinglesShop = false;
    }
    public void CloseStat()
    {
        GameController.instance.isStat = false;
    }
    /// <summary>
    /// Puts the inside shop back to its default tab state: the gadget tab is shown as selected and
    /// the singles tab as unselected.
    /// </summary>
    public void ReloadInsideShop()
    {
        ShopManager.instance.gadgetBtnActive.SetActive(true);
        ShopManager.instance.gadgetBtnInactive.SetActive(false);
        ShopManager.instance.singlesBtnActive.SetActive(false);
        ShopManager.instance.singlesBtnInactive.SetActive(true);
    }

    public void EnbaleBgInfo()
    {
        AnimationController.instance.InfoPageBg.SetActive(true);
    }

    public void CloseInfoPage()
    {
        // The flag is cleared before the page is hidden; AnimationController.CloseInfoPage has
        // already cleared isInfoPage and restored IntStats.
        GameController.instance.isCoinDonation = false;
        AnimationController.instance.infoPage.gameObject.SetActive(false);
    }

    public void OpenCoinDonate()
    {
        AnimationController.instance.coinDonateWindow.gameObject.SetActive(true);
        AnimationController.instance.coinDonateWindow.SetTrigger("Open");
    }
    public void CloseCoinDonate()
    {
        AnimationController.instance.coinAnim.SetTrigger("Close");
        AnimationController.instance.coinDonateWindow.gameObject.SetActive(false);
        GameController.instance.isCoinDonation = false;
    }

    public void settingsToolsInactive()
    {
        AnimationController.instance.soundToggleAnim.gameObject.SetActive(false);
        AnimationController.instance.statisticsAnim.gameObject.SetActive(false);
    }

    public void UpgradeQuestLevel()
    {
        QuestManager.instance.UpgradeQuestLvl();
    }
    public void AfterUpgradeLvl()
    {
        // The coin coroutine is started on this component, so Unity stops it if this object is
        // disabled or destroyed.
        StartCoroutine(QuestManager.instance.IncreaseCoinsQuest());
        QuestManager.instance.SimpleStar();
    }
    public void NextSmallStar()
    {
        Debug.Log("ENDSTAR");
        QuestManager.instance.SimpleStar();
    }
    public void LastSmallStar()
    {
        // Star positions are indexed by quest level, then by currentStar / 5 - 1 with integer
        // division; for example currentStar 14 gives 14 / 5 = 2 and index 1. A currentStar below 5
        // gives index -1.
        Vector2 endStarPos = SpawnStar.instance.starsPosition[QuestManager.instance.currentLvl][(QuestManager.instance.currentQuestLevel.GetComponent<QuestLevel>().currentStar / 5) - 1];
        // The star is parented to the current quest level, so the position set next is local to
        // that level.
        GameObject endStarController = Object.Instantiate(SpawnStar.instance.togetherStar, QuestManager.instance.currentQuestLevel.transform);
        endStarController.transform.localPosition = endStarPos;
        endStarController.GetComponent<Animator>().SetTrigger("Play");
    }
}
