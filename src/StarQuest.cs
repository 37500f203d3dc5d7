/*
 * Holds a public quest level object reference; Start and Update are empty.
 */
using UnityEngine;

public class StarQuest : MonoBehaviour
{
    public GameObject QuestLevel;

    void Start()
    {

    }
    void Update()
    {

    }
}
