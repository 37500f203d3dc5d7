using UnityEngine;

/// <summary>
/// Quest definition asset. id selects the branch in GameController.QuestInfoRefresh, so it must
/// match those case values.
/// </summary>
[CreateAssetMenu(fileName = "NewQuest", menuName = "Quest")]
public class QuestObject : ScriptableObject
{
    public int id;
    public string description;
    public int requiredAmount;
    public int currentAmount;
    public float currentAmountFloat;
    public short starReward;
    public int slotId;
    public bool isActive;
    public bool isCompleted;
    public bool single; // progress must be made within one flight
}
