/*
 * While a BalanceIndicator stays in this zone, it counts down StagesController's
 * needTimerForBalance1 by the step time and keeps gradient4InHitWindow true. Any other staying
 * collider clears the flag. Each entry during gradient 4 adds one to sData's swipe opportunity
 * count.
 */
using UnityEngine;

public class ZoneTriggerEnterGR1 : MonoBehaviour {
    public StatisticsData sData;
    void OnTriggerStay2D(Collider2D collider2d)
    {
        if (collider2d.gameObject.tag == "BalanceIndicator")
        {
            StagesController.instance.needTimerForBalance1 -= Time.deltaTime;

            StagesController.instance.gradient4InHitWindow = true;
        }
        else
        {
            StagesController.instance.gradient4InHitWindow = false;
        }

    }
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("BalanceIndicator") && StagesController.instance.currentGradient == 4)
        {
            sData.possiblySwipesPR_GR4++;
        }
    }
}
