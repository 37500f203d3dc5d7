using UnityEngine;

/// <summary>
/// Trigger at the bottom of the scene. A balloon entering it re-enables spawning in both
/// RandomSpawner and GameController.
/// </summary>
public class AfterCoins : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.CompareTag("balloon")) // при входе в монетки шар (самый низ сцены) 
        {

            RandomSpawner.instance.isSpawn = true;
            GameController.instance.canSpawnObstacle = true;
        }
    }
    void Update()
    {

    }
}
