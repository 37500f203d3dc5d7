// Replacement of the PauseMenu standard asset that SceneAndURLLoader looks for (global namespace), plain, for
// running the game's scripts outside Unity.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    /// <summary>Switches the menu off: its object inactive, time running again.</summary>
    public void MenuOff()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }
}
