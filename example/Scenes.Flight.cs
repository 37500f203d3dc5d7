// The GamePlay scene's flight: stages, spawners, obstacles, coin waves, challenges and tutorials.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildFlight()
    {
    }
}
