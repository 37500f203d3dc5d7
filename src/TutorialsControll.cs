/*
 * Holds two public flags; its Start and Update do nothing.
 */
using UnityEngine;

public class TutorialsControll : MonoBehaviour
{
    public bool showed;
    public bool dontShowAgain = false;
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
