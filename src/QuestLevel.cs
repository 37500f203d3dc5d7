using UnityEngine;
using UnityEngine.UI;

public class QuestLevel : MonoBehaviour
{
    /// <summary>
    /// instance points to whichever QuestLevel started most recently.
    /// </summary>
    public static QuestLevel instance;
    public StatisticsData sData;
    public int currentStar;
    public Sprite sprite;
    public Text LevelText;
    public bool gap;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        // Captures the Image sprite as it is at Start.
        sprite = GetComponent<Image>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
