using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the three quest rows on the pause screen.
/// </summary>
public class QuestSlot : MonoBehaviour
{
    public int slotId;
    public GameObject completeImage;
    public Text description;
    public Text amount;
}
