using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Keeps player progress between sessions in two files, norrovo.dat for the main Data and
/// jalnetix.dat for DataSingle, and pushes the loaded values into the other singleton managers.
/// </summary>
public class DataControll : MonoBehaviour
{
    public static DataControll instance;



    public StatisticsData sData;
    public bool isData;
    public bool isDataSingle;
    public float timerLeft;
    public string tempDate;
    public Text road;
    public Text status;



    /// <summary>
    /// Runs before any Start, so the singleton is set before other scripts' Start can read it. A
    /// second copy destroys its own object; the road text is still written before that check.
    /// </summary>
    private void Awake()
    {
        road.text = Application.persistentDataPath;

        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);
    }
    private void Start()
    {
        // Load must run before QuestManager.ApplyLoadedData, because ApplyLoadedData works on the
        // quest arrays Load has just replaced. When no save file exists or it can't be read, the
        // managers keep their own defaults and isData stays false.
        Load();
        LoadSingle();
        QuestManager.instance.ApplyLoadedData();
        status.text = "isData: " + isData + "\nisSingleData: " + isDataSingle;
    }

    void Update()
    {
        // Play time counts every frame, paused menus included, and only reaches disk the next time
        // Save runs.
        sData.timeInGameGS += Time.deltaTime;
    }


    /// <summary>
    /// Pausing is treated as the save point because on mobile the app may be killed while in the
    /// background without another callback.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("Pause");

            // Single-purchase items are written on every pause, whether a flight is running or
            // not.
            SaveSingle();

            // During a flight the full Save is not done here; the game is switched to its pause
            // screen instead, and main progress is only written when the pause comes from outside
            // gameplay.
            if (GameController.instance.gamePlay)
            {
                GameController.instance.IntPause.SetActive(true);
                QuestManager.instance.InGameQuestInfo();
                GameController.instance.GamePlayPause();
            }
            else
            {
                Save();
            }
        }
        else
        {
            Debug.Log("Unpause");
        }
    }


    /// <summary>
    /// File.Create overwrites the previous file. If Serialize throws, the file is left open and may
    /// be truncated.
    /// </summary>
    public void SaveSingle()
    {
        Debug.Log("SAVED SINGLES");
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/jalnetix.dat");
        DataSingle data = new DataSingle();
        SaveDataSingle(data);
        bf.Serialize(file, data);
        file.Close();
    }

    public void LoadSingle()
    {
        if (File.Exists(Application.persistentDataPath + "/jalnetix.dat"))
        {
            isDataSingle = true;
            Debug.Log("LOAD Single");
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits which types the stream may create. Any type outside its list makes
            // Deserialize throw.
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/jalnetix.dat", FileMode.Open);
            // An invalid, truncated or foreign file throws at this cast or inside Deserialize. The
            // stream is closed, the values are not applied and the game starts as with no file.
            DataSingle data;
            try
            {
                data = (DataSingle)bf.Deserialize(file);
            }
            catch (Exception e)
            {
                Debug.Log("Unreadable jalnetix.dat: " + e.Message);
                isDataSingle = false;
                return;
            }
            finally
            {
                file.Close();
            }
            LoadDataSingle(data);
        }
    }

    public void Save()
    {
        Debug.Log("SAVED");

        BinaryFormatter bf = new BinaryFormatter();
        // The whole file is replaced on each save; nothing is appended or merged.
        FileStream file = File.Create(Application.persistentDataPath + "/norrovo.dat");

        Data data = new Data();

        SaveData(data);

        bf.Serialize(file, data);

        file.Close();

    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/norrovo.dat"))
        {
            isData = true;
            Debug.Log("LOAD");
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/norrovo.dat", FileMode.Open);

            // As in LoadSingle, an unreadable file is closed and skipped.
            Data data;
            try
            {
                data = (Data)bf.Deserialize(file);
            }
            catch (Exception e)
            {
                Debug.Log("Unreadable norrovo.dat: " + e.Message);
                isData = false;
                return;
            }
            finally
            {
                file.Close();
            }
            LoadData(data);


        }
    }

    void SaveDataSingle(DataSingle saveData)
    {
        saveData.singleItemsStatus = ShopManager.instance.singleItemsStatus;
    }


    void SaveData(Data saveData)
    {

        // The per-quest progress is copied into the id-keyed dictionaries before they are stored.
        // The ids are the keys, so two quests with the same id share one entry.
        foreach (QuestObject currentQuest in QuestManager.instance.quests)
        {
            QuestManager.instance.questAmountDict[currentQuest.id] = currentQuest.currentAmount;
            QuestManager.instance.questFloatAmountDict[currentQuest.id] = currentQuest.currentAmountFloat;
        }

        saveData.coin = sData.coinsGD;
        // The quest saved as current is one more than the highest active index, for example
        // indexes {2, 5, 3} save 6. Max throws if questIndexes is empty.
        saveData.currentQuest = QuestManager.instance.questIndexes.Max() + 1;
        saveData.currentLvl = QuestManager.instance.currentLvl;
        saveData.currentLvlStar = QuestManager.instance.currentLvlStar;
        // Arrays and dictionaries are stored by reference, so the saved object shares them with
        // the managers until it is serialized.
        saveData.questIndexes = QuestManager.instance.questIndexes;
        saveData.questAmounts = QuestManager.instance.questAmounts;
        saveData.questAmountsFloat = QuestManager.instance.questAmountsFloat;
        saveData.questAmountDict = QuestManager.instance.questAmountDict;
        saveData.questFloatAmountDict = QuestManager.instance.questFloatAmountDict;
        saveData.tutorialsStatus = QuestManager.instance.tutorialsStatus;


        saveData.timerLeft = AdsController.instance.timerLeft;

        // The moment of saving is stored as DateTime.ToBinary text so the ad timer can be measured
        // against it later. Parse it back with long.Parse and DateTime.FromBinary.
        saveData.tempDate = System.DateTime.Now.ToBinary().ToString();

        saveData.soundEnabled = AudioManager.instance.soundEnabled;

        saveData.highScore = sData.highScore;
        saveData.flightsGS = sData.flightsGS;
        saveData.successfulGradientPassedGS = sData.successfulGradientPassedGS;
        saveData.distancePassedGS = sData.distancePassedGS;
        saveData.nearBombGS = sData.nearBombGS;
        saveData.coinsEarnGS = sData.coinsEarnGS;
        saveData.coinsSpentGS = sData.coinsSpentGS;
        saveData.timeInGameGS = sData.timeInGameGS;
        saveData.starsGS = sData.starsGS;
        saveData.missionCompletedGS = sData.missionCompletedGS;

        saveData.itemsStatus = ShopManager.instance.itemsStatus;
        saveData.colorStatus = PaintingControll.instance.colorStatus;

        saveData.slotStatus = ShopManager.instance.slotStatus;


        // Indexes 0 to 2 are read directly, so questIndexes must hold at least three entries or
        // this line throws.
        Debug.Log("questIndexes " + saveData.questIndexes[0] + saveData.questIndexes[1] + saveData.questIndexes[2]);

    }



    /// <summary>
    /// The loaded arrays and dictionaries replace the managers' own, so their sizes come from the
    /// file and not from the scene.
    /// </summary>
    void LoadData(Data loadData)
    {
        sData.coinsGD = loadData.coin;
        QuestManager.instance.currentQuest = loadData.currentQuest;
        QuestManager.instance.currentLvl = loadData.currentLvl;
        QuestManager.instance.currentLvlStar = loadData.currentLvlStar;
        QuestManager.instance.questIndexes = loadData.questIndexes;
        QuestManager.instance.questAmounts = loadData.questAmounts;
        QuestManager.instance.questAmountsFloat = loadData.questAmountsFloat;
        QuestManager.instance.questAmountDict = loadData.questAmountDict;
        QuestManager.instance.questFloatAmountDict = loadData.questFloatAmountDict;
        QuestManager.instance.tutorialsStatus = loadData.tutorialsStatus;


        AudioManager.instance.sound.isOn = loadData.soundEnabled;

        // The ad timer and the save time are kept here as well as handed to AdsController.
        timerLeft = loadData.timerLeft;
        tempDate = loadData.tempDate;

        AdsController.instance.timerLeft = loadData.timerLeft;
        AdsController.instance.tempDate = loadData.tempDate;


        sData.highScore = loadData.highScore;
        sData.flightsGS = loadData.flightsGS;
        sData.successfulGradientPassedGS = loadData.successfulGradientPassedGS;
        sData.distancePassedGS = loadData.distancePassedGS;
        sData.nearBombGS = loadData.nearBombGS;
        sData.coinsEarnGS = loadData.coinsEarnGS;
        sData.coinsSpentGS = loadData.coinsSpentGS;
        sData.timeInGameGS = loadData.timeInGameGS;
        sData.starsGS = loadData.starsGS;
        sData.missionCompletedGS = loadData.missionCompletedGS;



        ShopManager.instance.itemsStatus = loadData.itemsStatus;
        PaintingControll.instance.colorStatus = loadData.colorStatus;

        ShopManager.instance.slotStatus = loadData.slotStatus;

        // The balloons take the loaded look: the equipped gadget, the smaller size, the colour in use.
        ShopManager.instance.ReloadItemsImage();
        GameController.instance.ItemsPrepareLook();
        BalonControll colourInUse = Array.Find(PaintingControll.instance.balons, b => loadData.colorStatus[b.GetComponent<BalonControll>().id] == 2).GetComponent<BalonControll>();
        PaintingControll.instance.paintBalloon.GetComponent<Image>().sprite = colourInUse.balloonImage;
        GameController.instance.startBalloon.GetComponent<SpriteRenderer>().sprite = colourInUse.balloonImage;
        GameController.instance.gameBalloon.GetComponent<SpriteRenderer>().sprite = colourInUse.balloonImage;

        // As in SaveData, a loaded questIndexes shorter than three entries throws here.
        Debug.Log("questIndexes " + loadData.questIndexes[0] + loadData.questIndexes[1] + loadData.questIndexes[2]);
        Debug.Log("current quest = " + QuestManager.instance.currentQuest);
    }

    void LoadDataSingle(DataSingle loadData)
    {
        ShopManager.instance.singleItemsStatus = loadData.singleItemsStatus;
    }


}

/// <summary>
/// Restricts BinaryFormatter to the save classes, primitives, strings, arrays of these and
/// System.Collections.Generic types whose type arguments pass the same check.
/// </summary>
sealed class SaveDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // The name is resolved with its own assembly. A type that cannot be found is rejected the
        // same way as one that is not allowed.
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsAllowed(type))
            throw new SerializationException("Unexpected type in save file: " + typeName);
        return type;
    }

    static bool IsAllowed(Type type)
    {
        while (type.IsArray) type = type.GetElementType();
        if (type.IsGenericType)
        {
            foreach (Type argument in type.GetGenericArguments())
                if (!IsAllowed(argument)) return false;
            // Every type argument is checked first, then the open generic definition, so
            // Dictionary<int, Data> passes but a generic holding any other type fails.
            type = type.GetGenericTypeDefinition();
        }
        return type == typeof(Data) || type == typeof(DataSingle) || type.IsPrimitive || type == typeof(string)
            || (type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic");
    }
}

/// <summary>
/// Serialized field by field with BinaryFormatter. Renaming, removing or retyping a field can make
/// older save files fail to load.
/// </summary>
[System.Serializable]
public class Data
{
    public int currentQuest;
    public int currentLvl;
    public int currentLvlStar;
    public int[] tutorialsStatus;
    public int[] questIndexes;
    public int[] questAmounts;
    public float[] questAmountsFloat;



    public int coin;


    public Dictionary<int, int> colorStatus = new Dictionary<int, int>();
    public Dictionary<int, int> itemsStatus = new Dictionary<int, int>();



    public float timerLeft;
    public string tempDate;


    public Dictionary<int, int> questAmountDict = new Dictionary<int, int>();//новый список для корректной статистики
    public Dictionary<int, float> questFloatAmountDict = new Dictionary<int, float>();//новый список для корректной статистики

    public Dictionary<int, int> slotStatus = new Dictionary<int, int>();




    public bool soundEnabled;

    #region GameStatistics
    public int highScore;
    /// <summary>
    /// The short fields keep their type when copied to and from StatisticsData, and they overflow
    /// past 32767.
    /// </summary>
    public short flightsGS;
    public short successfulGradientPassedGS;
    public float distancePassedGS;
    public short nearBombGS;
    public short maxNearBombInRowGS;
    public short nearPlanesGS;
    public float maxSpeedGS;
    public int coinsEarnGS;
    public int coinsSpentGS;
    public float timeInGameGS;
    public int starsGS;
    public int missionCompletedGS;
    #endregion



}


/// <summary>
/// Kept in its own file so single purchases can be saved on every pause, separately from main
/// progress.
/// </summary>
[System.Serializable]
class DataSingle
{
    public Dictionary<int, int> singleItemsStatus = new Dictionary<int, int>();
}



/// <summary>
/// A ScriptableObject asset shared by the scripts that reference it. Only the fields copied in
/// SaveData and LoadData reach the save file; the others are kept only while the game runs.
/// </summary>
[CreateAssetMenu(fileName = "NewStatisticsData", menuName = "StatisticsData")]
public class StatisticsData : ScriptableObject
{
    #region PlaythroughQuests
    public int bombExplodedPQ;//Ты взорвалась N раз всреди одного полёта
    public int nearBombPQ;//Ты пролетела совсем рядом с бомбами N раз в одном полёте
    public float distancePassedPQ;//За сколько секунд ты пролетела 3 км?
    public int flightsPQ;//взлетов
    public int nearPlanesPQ;//взлетов рядом с самолетами
    public int reach2LocationPQ;
    public int reach3LocationPQ;
    public int reach4LocationPQ;
    public int reach5LocationPQ;
    public int swipesPQ;//Сделай 20 свайпов
    public int coinsPQ;//Собери монетки
    public int missInRow2PQ;//Получится ли у тебя пропустить пять раз подряд?
    public int deathWithPlanePQ;//Тенденция взрываться при взле
    public int succGR1PQ;//взрыв за 3 сек
    public int succGR2PQ;//двойной взмах
    public int succGR3PQ;//свайпы
    public int succGR4PQ;//свайпы тахикардия
    public int succGRPQ;//Универсал
    #endregion

    #region PersonalRecords
    public short starPR;
    public short bombExplodedPR;
    public short successfulGradientPassedPR;
    public float distancePassedPR;
    public short nearBombPR;
    public short maxNearBombInRowPR;
    public short nearPlanesPR;
    public float maxSpeedPR;
    public int coinsPR;
    #endregion

    #region Record
    #region BisGorizontal
    #region ST1
    public short nearBombPR_ST1;//пролетел вблизи бомбы без взрыва
    public short nearPlanePR_ST1;//пролетел мимо самолета на взлете
    public short bombDestroyedWithWeaponPR_ST1;//уничтожил бомбу оружием
    #endregion
    #region ST2
    public short nearBombPR_ST2;//пролетел вблизи бомбы без взрыва
    public short nearPlanePR_ST2;//пролетел мимо самолета на взлете
    public short bombDestroyedWithWeaponPR_ST2;//уничтожил бомбу оружием
    #endregion
    #region ST5
    public short asteroidsDestroyedWithBalloonPR_ST5;//уничтожено шаром
    public short asteroidsDestroyedWithSwipePR_ST5;//уничтожено свайпом
    public short asteroidsDestroyedWithWaeaponPR_ST5;//уничтожено оружием
    public short blackHoleLeavedPR_ST5;//покинул черную дыру
    public short isDeathInBlackHolePR_ST5;//умер/проиграл в черной дыре
    public short coinPickedUpPG_ST5;//монетки собраны
    public short maxCoinMultiplierPR_ST5;//максимальный коэффициент монеток
    public short maxDistanceMultiplierPR_ST5;//максимальный коэффициент расстояния
    #endregion
    #endregion
    #endregion

    #region Record
    #region HorizontalGradients
    #region GradientRecord1
    public short coinPickedUpPR_GR1;//монетки собраны
    public float successfulSecsPR_GR1;
    public short doubleClicksPR_GR1;
    public short windsBeforeCompletePR_GR1;
    public float timeForCompletePR_GR1;
    public bool isCompletedPR_GR1;
    #endregion
    #region GradientRecord2
    public short possiblyWallsPR_GR2;//возможно пройдено стен
    public short successfulWallsPR_GR2;//успешных стен
    public short loosedWallsPR_GR2;
    public short doubleClicksPR_GR2;//двойных нажатий
    public short coinPickedUpPR_GR2;//монетки
    public bool isCompletedPR_GR2;
    #endregion
    #region GradientRecord3
    public short coinPickedUpPR_GR3;//монетки собраны
    public short successfulSwipesPR_GR3;//успешных свайпов
    public short possiblySwipesPR_GR3;
    public short missedSwipesPR_GR3;//пропущено свайпов
    public short upSwipesPR_GR3;//вверх
    public short rightSwipesPR_GR3;//вправо
    public short downSwipesPR_GR3;//вниз
    public short leftSwipesPR_GR3;//влево
    public short maxSuccessfulSwipesInRowPR_GR3;//максимум успешных свайпов подряд
    public bool withoutMissPR_GR3;//без пропусков
    #endregion
    #region GradientRecord4
    public int successfulSwipesPR_GR4;//успешных свайпов
    public short clicksPR_GR4;//кликов
    public short unSeccessfulSwipesPR_GR4;
    public short possiblySwipesPR_GR4;//возможно успешных свайпов
    public short coinPickedUpPR_GR4;//монетки
    public float speedOfClickingPR_GR4;//максимальная скорость нажатий
    public bool isCompletedPR_GR4;
    #endregion
    #endregion
    #endregion

    #region GameStatistics
    public int highScore;
    public short flightsGS;
    public short bombExplodedGS;
    public short successfulGradientPassedGS;
    public float distancePassedGS;
    public short nearBombGS;
    public short maxNearBombInRowGS;
    public short nearPlanesGS;
    public float maxSpeedGS;
    public int coinsEarnGS;
    public int starsGS;
    public int coinsSpentGS;
    public float timeInGameGS;
    public int missionCompletedGS;
    public int coinsGD; 
    #endregion


}
