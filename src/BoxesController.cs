/*
 * Runs a row of Slider boxes as a meter with three levels, and currentBox, shared by every
 * coroutine here, counts the filled boxes. PaintOne fills the next box and moves the level up at
 * counts 3 and 9, each time switching the active boxLevels object and raising GR3_Coef. At 13 it
 * reports completion. ReduceOneBox drains the last filled box, boxes[currentBox - 1], while
 * UnPaintAll and UnPaintOneVoid empty boxes quickly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BoxesController : MonoBehaviour {
    public static BoxesController instance;
    public GameObject[] boxLevels;          //Boxes with different levels
    public Slider[] boxes;                  //All boxes
    public int currentLvl, currentBox;      //Current level
	void Start () {
        instance = this;
    }
    public void PaintNext()                 //Paints the next box into picture
    {
        StartCoroutine(PaintOne());
    }
    /// <summary>
    /// Drains the last filled box each frame until it is empty or rightSwipeGR3 is set, so
    /// currentBox must be at least 1. Rates are 0.4, 0.5 and 0.8 per second by level, so a full box
    /// empties in 2.5, 2 or 1.25 seconds.
    /// </summary>
    public IEnumerator ReduceOneBox()
    {
        while (boxes[currentBox - 1].value > 0 && !StagesController.instance.rightSwipeGR3)
        {
            switch (currentLvl)
            {
                case 0:                                                     //The lvl of spawned boxes               
                    boxes[currentBox - 1].value -= 0.4f * Time.deltaTime;   //Will reduce one box in some time
                    break;
                case 1:
                    boxes[currentBox - 1].value -= 0.5f * Time.deltaTime;
                    break;
                case 2:
                    boxes[currentBox - 1].value -= 0.8f * Time.deltaTime;
                    break;
            }
            yield return null;
        }
        // Once the box is empty, the count steps back but not below the count at which the current
        // level began (3 for level 1, 9 for level 2), so draining never drops a level. Each step
        // also starts MovePartIn.
        if(boxes[currentBox - 1].value <= 0)
        {
            switch (currentLvl)
            {
                case 0:
                    if (currentBox > 0)
                    {
                        currentBox--;
                        StartCoroutine(StagesController.instance.MovePartIn());
                    }
                    break;
                case 1:
                    if (currentBox > 3)
                    {
                        StartCoroutine(StagesController.instance.MovePartIn());
                        currentBox -= 1;
                    }
                    break;
                case 2:
                    if (currentBox > 9)
                    {
                        StartCoroutine(StagesController.instance.MovePartIn());
                        currentBox -= 1;
                    }
                    break;
            };
           
        }
        // A swipe ends the drain early and refills the box below the current count back to full.
        if (StagesController.instance.rightSwipeGR3)
        {
            Debug.Log(boxes[currentBox - 1].name);
            boxes[currentBox - 1].value = 1;
        }
    }
    /// <summary>
    /// UnPaintAllByOne calls back into this method before it drains, so the calls recurse until
    /// currentBox is 0 and every filled box drains at the same time. For example, with 3 filled
    /// boxes, coroutines start for boxes 2, 1 and 0.
    /// </summary>
    public void UnPaintAll()
    {
        if (currentBox > 0)
        {
            currentBox--;
            StartCoroutine(UnPaintAllByOne(boxes[currentBox]));
        }

    }
    public void UnPaintOneVoid()
    {
        if (currentBox > 0)
        {
            currentBox--;
            StartCoroutine(UnPaintOne(boxes[currentBox]));
        }
    }
    /// <summary>
    /// Fills the box at currentBox at 2 per second, about half a second from empty, and only then
    /// counts it as filled.
    /// </summary>
    public IEnumerator PaintOne()
    {
        while (boxes[currentBox].value < 1 && currentBox <= 17)
        {
            boxes[currentBox].value += 2 * Time.deltaTime;
            yield return null;
        }
    
        currentBox++;                                           //After setting full value, go to the next box
        switch (currentLvl)
        {
            case 0:
                if (currentBox == 3)                            //Checks lvl level by our boxes, if we have lvl is second - turn on the prefab of the second level boxes and off for the prefab of the first level
                {                                               
                    StagesController.instance.GR3_Coef = 1.5f;
                    currentLvl = 1;
                    boxLevels[currentLvl - 1].SetActive(false);
                    boxLevels[currentLvl].SetActive(true);
                }
                break;
            case 1:                                             //Also checks lvl level by our boxes
                if (currentBox == 9)
                {
                    StagesController.instance.GR3_Coef = 2.5f;
                    currentLvl = 2;
                    boxLevels[currentLvl - 1].SetActive(false);
                    boxLevels[currentLvl].SetActive(true);
                }
                break;
            case 2:
                if (currentBox == 13)                           //When the third level is full set the normal speed
                {
                    Debug.Log("COMPLETE");
                    StagesController.instance.gradientChallangeCompleted = true;
                    StartCoroutine(StagesController.instance.NormalizeSpeedBeforeStage());
                }
                break;
        }



    }
    public IEnumerator UnPaintAllByOne(Slider box)
    {
        UnPaintAll();
        while(box.value > 0)
        {
            // At 8 per second, a full box empties in an eighth of a second.
            box.value -= 8 * Time.deltaTime;
            yield return null;
        }
    }
    public IEnumerator UnPaintOne(Slider box)
    {
        while(box.value > 0)
        {
            box.value -= 8 * Time.deltaTime;
            yield return null;
        }
    }
}
