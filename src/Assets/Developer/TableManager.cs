/*
 * Keeps a table of time scores and medal counts for each map and car, stored in PlayerPrefs, and
 * uses the medals to decide which stages are unlocked. TableEntry puts each score into one medal
 * tier by fixed thresholds and reports that tier to GameManager. In Start, TableManager loads the
 * saved table, merges the older per-map "BestTime_*" values into it, and then resets the chosen
 * stage if that stage is locked. AddEntry updates a matching row or appends a new one, and every
 * change is saved. The medal total adds up the best tier for each map in PFData.mapNames and is
 * compared with the thresholds in PFData.mapLocks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Wraps the list so it can be serialized as one object under the "TableData" key, which Save and
/// Load both use.
/// </summary>
[System.Serializable]
class TableData
{
    public List<TableEntry> savedTable;
}

[System.Serializable]
public class TableEntry
{
    /// <summary>
    /// The limits are checked from the highest down, and a score equal to a limit earns that medal:
    /// 90 gives platinum, 89.9 gives gold.
    /// </summary>
    public static int diamondLimit = 120;
    public static int platinumLimit = 90;
    public static int goldLimit = 70;
    public static int silverLimit = 50;
    public static int bronzeLimit = 30;
    
    /// <summary>
    /// latestTimeScore is overwritten on every run, while bestScore only ever rises.
    /// </summary>
    public float latestTimeScore;
    public float bestScore;

    public int diamond;
    public int platinum;
    public int gold;
    public int silver;
    public int bronze;
    public int games;

    
    public string mapName = "MAP";
    public string carName = "CAR";

    /// <summary>
    /// The run that creates the entry is counted and scored at once, so a new entry with a score of
    /// 30 or more already has one tier counter at 1.
    /// </summary>
    public TableEntry(string mName = "MAP", string cName = "CAR",float myScore=0)
    {
        games++;
        mapName = mName;
        carName = cName;
        latestTimeScore = myScore;
        CheckTimeScore(latestTimeScore);
    }


    public void UpdateStats(float myScore)
    {
        games++;
        latestTimeScore = myScore;
        CheckTimeScore(latestTimeScore);
    }
    /// <summary>
    /// Each call raises at most one tier counter, none when the score is below bronzeLimit, and
    /// passes the tier number 0 to 5 to Award whenever GameManager exists. For example, a score of
    /// 75 gives gold++ and Award(3).
    /// </summary>
    void CheckTimeScore(float score)
    {
        if ( score > bestScore)
        {
             bestScore = score;
        }

        //vasta, jos ylittää diamond, platinum..,niin lisää mitalin määrää
        if (score >= diamondLimit)
        {
            diamond++;
            if (GameManager.Instance != null)
                GameManager.Instance.Award(5);
        }
        else if (score >= platinumLimit)
        {
            platinum++;
            if (GameManager.Instance != null)
                GameManager.Instance.Award(4);
        }
        else if (score >= goldLimit)
        {
            gold++;
            if (GameManager.Instance != null)
                GameManager.Instance.Award(3);
        }
        else if (score >= silverLimit)
        {
            silver++;
            if (GameManager.Instance != null)
                GameManager.Instance.Award(2);
        }
        else if (score >= bronzeLimit)
        {
            bronze++;
            if (GameManager.Instance != null)
                GameManager.Instance.Award(1);
        }
        else
        {
            if (GameManager.Instance != null)
                GameManager.Instance.Award(0);
        }

    }
}


public class TableManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; other scripts, such as StageLockText, reach the table through this field.
    /// </summary>
    public static TableManager Instance;  //Singleton: There will only ever exist one TableManager at a time
    public List<TableEntry> myTable = new List<TableEntry>();

    int index;
    
    /// <summary>
    /// The order matters: Load must fill myTable before SyncOldScore compares against it, and the
    /// unlock check comes after the sync so medals from the older times count.
    /// </summary>
    void Start()
    {
        Load();

        SyncOldScore();


        //this is only check, where player cannot choose a stage that he has not unlocked ever yet
        if (!isUnlocked())
        {
            // Sends the player back to the first stage when the stored stage is not open.
            PlayerPrefs.SetInt("StageIndex", 0);
        }
    }
    /// <summary>
    /// when adding score, first check if its larger than previous one, if so, update the list
    /// </summary>
    void SyncOldScore()
    {
        // A missing key reads as 0 and a map with no rows has a best of 0, so only positive older
        // times that are strictly above the table's best are added, under the car "UNKNOWN". A
        // later run adds nothing more, because the new row's bestScore equals the stored value.
        if(PlayerPrefs.GetFloat("BestTime_mall") > getHighestScore(PFData.mapNames[0]))
        {
            Debug.Log("<color=#FF5500>"+"PlayerPrefsGetFloat(BestTime_mall)"+ PlayerPrefs.GetFloat("BestTime_mall") + " is larger than getHighestScore(MALL)"+ getHighestScore(PFData.mapNames[0]) + "</color>");
            myTable.Add(new TableEntry(PFData.mapNames[0],"UNKNOWN",PlayerPrefs.GetFloat("BestTime_mall")));
        }
        
        if (PlayerPrefs.GetFloat("BestTime_winter") > getHighestScore(PFData.mapNames[1]))
        {
            Debug.Log("<color=#FF5500>" + "PlayerPrefsGetFloat(BestTime_winter)" + PlayerPrefs.GetFloat("BestTime_winter") + " is larger than getHighestScore(WINTER)" + getHighestScore(PFData.mapNames[1]) + "</color>");
            myTable.Add(new TableEntry(PFData.mapNames[1], "UNKNOWN", PlayerPrefs.GetFloat("BestTime_winter")));
        }
        
        if (PlayerPrefs.GetFloat("BestTime_woods") > getHighestScore(PFData.mapNames[2]))
        {
            myTable.Add(new TableEntry(PFData.mapNames[2], "UNKNOWN", PlayerPrefs.GetFloat("BestTime_woods")));
        }
        
        if (PlayerPrefs.GetFloat("BestTime_desert") > getHighestScore(PFData.mapNames[3]))
        {
            myTable.Add(new TableEntry(PFData.mapNames[3], "UNKNOWN", PlayerPrefs.GetFloat("BestTime_desert")));
        }
        
        if (PlayerPrefs.GetFloat("BestTime_carshop") > getHighestScore(PFData.mapNames[4]))
        {
            myTable.Add(new TableEntry(PFData.mapNames[4], "UNKNOWN", PlayerPrefs.GetFloat("BestTime_carshop")));
        }
        
        if (PlayerPrefs.GetFloat("BestTime_ruins") > getHighestScore(PFData.mapNames[5]))
        {
            myTable.Add(new TableEntry(PFData.mapNames[5], "UNKNOWN", PlayerPrefs.GetFloat("BestTime_ruins")));
        }

        // Saves on every start, even when no row was added.
        Save();
    }

    //use this in GameManager when finishing game
    public void AddEntry(string addedMap, string addedCar,float addedScore)
    {
        // Rows match on both map and car, so the same map driven with a different car gets its own
        // row.
        foreach(TableEntry t in myTable)
        {
            if(t.mapName == addedMap && t.carName == addedCar)
            {
                t.UpdateStats(addedScore);
                Save();
                return;
            }
        }

        myTable.Add(new TableEntry(addedMap, addedCar, addedScore));
        if (GameManager.Instance != null && addedScore >= TableEntry.bronzeLimit)
            GameManager.Instance.Award(1);//the entry's medal counts only now that it is in the table

        Save();
    }
    
    void Load()
    {
        // The length check treats a stored string of zero or one character as no saved data.
        if(PlayerPrefs.HasKey("TableData")&&PlayerPrefs.GetString("TableData").Length>1)
        {
            Debug.Log("try to load old data");
            TableData data = new TableData();
            data = PlayerPrefsSerializer.Load<TableData>("TableData");
            // Copies the loaded entries into a fresh list.
            myTable = new List<TableEntry>(data.savedTable);
        }
        else
        {
            myTable = new List<TableEntry>();
        }
    }

    void Save()
    {

        Debug.Log("save table");
        TableData data = new TableData();
        // Passes the live list itself, not a copy, to the serializer.
        data.savedTable = myTable;

        PlayerPrefsSerializer.Save("TableData", data);
    }

    /// <summary>
    /// Takes the top row of getSortedList, which is the row with the most high medals, and returns
    /// the highest tier it has a count for: 5 for diamond down to 1 for bronze. It returns 0 for no
    /// rows or no medals. For example, a top row with diamond 0 and platinum 2 gives 4.
    /// </summary>
    public int getHighestMedal(string wantedMap)
    {
        //get sorted list, take first e
        List<TableEntry> list = getSortedList(wantedMap);
        if(list!=null && list.Count>0)
        {
            if (list[0].diamond > 0)
                return 5;
            else if (list[0].platinum > 0)
                return 4;
            else if (list[0].gold > 0)
                return 3;
            else if (list[0].silver > 0)
                return 2;
            else if (list[0].bronze > 0)
                return 1;
            else
                return 0;
        }
        else
            return 0;
    }


    public float getHighestScore(string wantedMap)
    {
        List<TableEntry> list = new List<TableEntry>();
        foreach(TableEntry t in myTable)
        {
            if(t.mapName==wantedMap)
            {
                list.Add(t);
            }
        }

        if(list!=null && list.Count>0)
        {
            // The ascending sort leaves the largest bestScore in the last position.
            list.Sort(SortByScore);
            return list[list.Count - 1].bestScore;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// return only the top 10 entries of the map
    /// </summary>
    public List<TableEntry> getSortedList(string wantedMap)
    {
        //called from tableviewer
        
        List<TableEntry> list = new List<TableEntry>();
        foreach (TableEntry t in myTable)
        {
            if (t.mapName == wantedMap)
            {
                list.Add(t);
            }
        }

        // SortByMedal sorts ascending, so the Reverse that follows puts the best row first.
        list.Sort(SortByMedal);

        list.Reverse();

        int maxEntries = 10;
        if (list.Count > maxEntries)
        {
            // Removes from the end so the lower indices stay valid, which keeps the first ten
            // rows.
            for (int i = list.Count - 1; i >= maxEntries; i--)
            {
                list.RemoveAt(i);
            }
        }

        return list;
        
    }
    //compare score only, for eg. bronze etc
    static int SortByScore(TableEntry t1, TableEntry t2)
    {
        return t1.bestScore.CompareTo(t2.bestScore);
    }
    
    /// <summary>
    /// sorting, first by diamond, then by platinum etc
    /// </summary>
    static int SortByMedal(TableEntry t1, TableEntry t2)
    {
        if (t1.diamond.CompareTo(t2.diamond) != 0)
        {
            return t1.diamond.CompareTo(t2.diamond);
        }
        else if (t1.platinum.CompareTo(t2.platinum) != 0)
        {
            return t1.platinum.CompareTo(t2.platinum);
        }
        else if (t1.gold.CompareTo(t2.gold) != 0)
        {
            return t1.gold.CompareTo(t2.gold);
        }
        else if (t1.silver.CompareTo(t2.silver) != 0)
        {
            return t1.silver.CompareTo(t2.silver);
        }
        else if (t1.bronze.CompareTo(t2.bronze) != 0)
        {
            return t1.bronze.CompareTo(t2.bronze);
        }
        //if same medal, then sort by time score
        else
        {
            return t1.bestScore.CompareTo(t2.bestScore);
        }
    }

    /// <summary>
    /// Stage 0 is always open. Stages 1 and 2 also open when the older winter or woods time is
    /// positive. After that come the GeneralManager purchase checks. Otherwise the medal total must
    /// reach the lock for the stored index, which getCurrentMedalLock clamps.
    /// </summary>
    public bool isUnlocked()
    {
        int nr = PlayerPrefs.GetInt("StageIndex");
        if (nr == 0)
            return true;
        else if (PlayerPrefs.GetInt("StageIndex") == 1 && PlayerPrefs.GetFloat("BestTime_winter") > 0f)
            return true;
        else if (PlayerPrefs.GetInt("StageIndex") == 2 && PlayerPrefs.GetFloat("BestTime_woods") > 0f)
            return true;

        else if (GeneralManager.Instance.isUnlockEverythingPurchased())
        {
            return true;
        }
        if (GeneralManager.Instance.isStagePurchased(PlayerPrefs.GetInt("StageIndex")))
            return true;

        return getTotalCount() >= getCurrentMedalLock();
    }

    public bool isStageUnlocked(int id)
    {
        // An id outside mapLocks counts as locked instead of throwing.
        if (id < 0 || id >= PFData.mapLocks.Length)
        {
            return false;
        }
        else if (getTotalCount() < PFData.mapLocks[id])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds the best tier of each map, so the maximum is 5 times the number of maps. For example,
    /// gold on one map and bronze on another gives 4.
    /// </summary>
    public int getTotalCount()
    {
        int tempCount = 0;
        for (int i = 0; i < PFData.mapNames.Length; i++)
        {
            tempCount += getHighestMedal(PFData.mapNames[i]);
        }
        return tempCount;
    }

    public int getCurrentMedalLock()
    {
        // Clamping keeps a stored index that is out of range inside the bounds of mapLocks.
        int wanted = Mathf.Clamp( PlayerPrefs.GetInt("StageIndex"),0,PFData.mapLocks.Length - 1);
        return PFData.mapLocks[wanted];
    }

    /// <summary>
    /// Returns the last index whose lock is met, or 0 when none is met. getTotalCount is recomputed
    /// on every pass of the loop.
    /// </summary>
    public int getHighestStageUnlocked()
    {
        int awarded = 0;
        for (int i = 0; i < PFData.mapLocks.Length; i++)
        {
            if(getTotalCount()>=PFData.mapLocks[i])
            {
                awarded = i;
            }
        }
        return awarded;
    }

    /// <summary>
    /// Returns the first lock, in array order, that the total has not reached yet, or 999 when the
    /// total meets every lock.
    /// </summary>
    public int getNextMedalLock()
    {
        int awarded = 999;
        for (int i = 0; i < PFData.mapLocks.Length; i++)
        {
            if (getTotalCount() < PFData.mapLocks[i])
            {
                awarded = PFData.mapLocks[i];
                break;
            }
        }
        return awarded;
    }

    /// <summary>
    /// Instance is assigned only while it is still null; a later copy has its GameObject destroyed.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)    //Check if there is already an instance
            Instance = this;    //If not, set it to this.
        else if (Instance != this)     //If instance already exists:
            Destroy(gameObject);    //Destroy this, enforces our singleton 
        DontDestroyOnLoad(gameObject); //Sets this to not be destroyed when reloading scene
    }
}
