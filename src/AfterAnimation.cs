/*
 * Turns on the blur backdrops for the shop and statistics views by activating objects owned by
 * AnimationController and StatManager.
 */
using UnityEngine;

public class AfterAnimation : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void EnableSOundToggle()
    {
    }

    public void OnBlurShop()
    {
        AnimationController.instance.BlurShop.SetActive(true);
    }

    public void BlurStat()
    {
        StatManager.instance.blur.SetActive(true);
    }


}
