using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the top flying speed into StatisticsData.maxSpeedPR. The bool fields act as inspector
/// toggles or gates for each record.
/// </summary>
public class StatisticsMaker : MonoBehaviour
{
    public static StatisticsMaker instance;

    public StatisticsData sData;

    #region PersonalRecordValues
    public bool boolbombExplodedPR;//взрыва N раз за полет
    public bool boolgradientPassedPR; //градиента пройдено N раз подряд
    public bool booldistancePassedPR; //продержался N секунд
    public bool boolnearBombPR;//пролетел вблизи Н раз подряд
    public bool boolnearPlanesPR;//пролетел вблизи Н раз подряд
    public bool boolmaxSpeedPR;//наибольшая скорость
    [HideInInspector]
    public bool boolaverageSpeedPR;// средняя скорость
    public bool boolcoinsPR;//собрано монет
    #endregion

    #region Record
    #region ST1
    public bool boolnearBombPR_ST1;//пролетел вблизи бомбы без взрыва
    public bool boolnearPlanePR_ST1;//пролетел мимо самолета на взлете
    public bool boolbombDestroyedWithWeaponPR_ST1;//уничтожил бомбу оружием
    #endregion
    #region ST2
    public bool boolnearBombPR_ST2;//пролетел вблизи бомбы без взрыва
    public bool boolnearPlanePR_ST2;//пролетел мимо самолета на взлете
    public bool boolbombDestroyedWithWeaponPR_ST2;//уничтожил бомбу оружием
    #endregion
    #region ST5
    public bool boolasteroidsDestroyedWithBalloonPR_ST5;//уничтожено шаром
    public bool boolasteroidsDestroyedWithSwipePR_ST5;//уничтожено свайпом
    public bool boolasteroidsDestroyedWithWaeaponPR_ST5;//уничтожено оружием
    public bool boolblackHoleLeavedPR_ST5;//покинул черную дыру
    public bool boolisDeathInBlackHolePR_ST5;//умер/проиграл в черной дыре
    public bool boolcoinPickedUpPG_ST5;//монетки собраны
    public bool boolmaxCoinMultiplierPR_ST5;//максимальный коэффициент монеток
    public bool boolmaxDistanceMultiplierPR_ST5;//максимальный коэффициент расстояния
    #endregion
    #endregion

    #region Record
    #region HorizontalGradients
    #region GradientRecord1
    public bool boolcoinPickedUpPR_GR1;//монетки собраны
    public bool boolsuccessfulSecsPR_GR1;
    public bool booldoubleClicksPR_GR1;
    public bool boolwindsBeforeCompletePR_GR1;
    public bool booltimeForCompletePR_GR1;
    public bool boolisCompletedPR_GR1;
    #endregion
    #region GradientRecord2
    public bool boolwallsPassedPR_GR2;//возможно пройдено стен
    public bool booldoubleClicksPR_GR2;//двойных нажатий
    public bool boolcoinPickedUpPR_GR2;//монетки
    public bool boolisCompletedPR_GR2;
    #endregion
    #region GradientRecord3
    public bool boolsuccessfulSwipesPR_GR3;//успешных свайпов
    public bool boolclicksPR_GR3;
    public bool boolunSeccessfulSwipesPR_GR3;//пропущено свайпов
    public bool boolpossiblyClicksPR_GR3;
    public bool boolcoinPickedUpPR_GR3;
    public bool boolisCompletedPR_GR3;
    public bool boolmaxSpeedOfClickingPR_GR3;
    public bool boolaverageSpeedOfClickngPR_GR3;
    #endregion
    #region GradientRecord4
    public bool boolsuccessfulSwipesPR_GR4;//успешных свайпов
    public bool boolpossiblySwipesPR_GR4;//возможных нажатий
    public bool boolmissedSwipesPR_GR4;//пропущено свайпов
    public bool boolupSwipesPR_GR4;//вверх
    public bool boolrightSwipesPR_GR4;//вправо
    public bool booldownSwipesPR_GR4;//вниз
    public bool boolleftSwipesPR_GR4;//влево
    public bool boolmaxSuccessfulSwipesInRowPR_GR4;//максимум успешных свайпов подряд
    public bool boolwithoutMissPR_GR4;//без пропусков
    #endregion
    #endregion
    #endregion

    #region GameStatistics

    public bool booldeathsGS;
    public bool boolbombExplodedGS;
    public bool boolsuccessfulGradientPassedGS;
    public bool booldistancePassedGS;
    public bool boolnearBombGS;
    public bool boolmaxNearBombInRowGS;
    public bool boolnearPlanesGS;
    public bool boolmaxNearPlanesGS;
    public bool boolmaxSpeedGS;
    public bool boolaverageSpeedGS;
    public bool boolcoinsGS;
    #endregion



    /// <summary>
    /// The singleton is set in Start, not Awake, so another script's Start or Awake may still see
    /// instance as null.
    /// </summary>
    private void Start()
    {
        if (instance == null) instance = this;
        else Destroy(gameObject);
    }

    void Update()
    {
        // Runs every frame, but the check only passes when boolmaxSpeedPR is true.
        MaxSpeedChecker();
    }



    #region MaxSpeedChecker
    void MaxSpeedChecker()
    {
        // boolmaxSpeedPR works as a gate. While it is false, no speed is sampled, so the check
        // runs at most once every half second. If it starts false in the inspector, the speed is
        // never tracked.
        if (boolmaxSpeedPR == true)
        {
            boolmaxSpeedPR = false;

            // Only a higher speed replaces the record, so maxSpeedPR never goes down here.
            if (GameController.instance.flyingSpeed > sData.maxSpeedPR)
            {
                sData.maxSpeedPR = GameController.instance.flyingSpeed;
            }
            
            StartCoroutine(MaxSpeedWaiter());
        }
    }

    /// <summary>
    /// Counts half a second of scaled frame time and then opens the gate again. If Time.timeScale
    /// is 0, the timer never runs out and sampling stops.
    /// </summary>
    IEnumerator MaxSpeedWaiter()
    {
        var timer = 0.5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        boolmaxSpeedPR = true;
    }

    #endregion
}
