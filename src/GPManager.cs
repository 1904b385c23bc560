// Stand-in for the Google Play Games services wrapper (sign-in, leaderboards, achievements, cloud save):
// local sign-in, best scores kept in PlayerPrefs, and the "cloud" is a copy of "MySaves" in PlayerPrefs.
using UnityEngine;

public class GPManager : MonoBehaviour
{
    public static GPManager Instance;
    private bool signedIn;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
        // The player is signed in unless CancelAutomaticLogin holds 1 or more; a missing key reads
        // as 0, so a first run starts signed in.
        signedIn = PlayerPrefs.GetInt("CancelAutomaticLogin") < 1;
    }

    public bool IsUserAuthenticated()
    {
        return signedIn;
    }

    public void SignIn()
    {
        signedIn = true;
        // Removing the key lets a later Awake sign in again; SignOut never writes this key.
        PlayerPrefs.DeleteKey("CancelAutomaticLogin");
        MyDebug.Log("GPManager: signed in");
    }

    public void SignOut()
    {
        signedIn = false;
        MyDebug.Log("GPManager: signed out");
    }

    public void ReportScore(string board, long score)
    {
        // Bests are stored as text under GPScore_ plus the board name, and only a higher score
        // replaces the stored one. A missing or unparsable value counts as 0, so the first
        // positive score is stored.
        if (score > BestScore(board))
            PlayerPrefs.SetString("GPScore_" + board, score.ToString());
        MyDebug.Log("GPManager: score " + score + " to " + board + ", best " + BestScore(board));
    }

    private long BestScore(string board)
    {
        long best;
        long.TryParse(PlayerPrefs.GetString("GPScore_" + board), out best);
        return best;
    }

    public void LoadRank(string board)
    {
        // No real rank is computed: the value is "1" once the board has any positive best,
        // otherwise "-".
        PlayerPrefs.SetString("pakoforever_best_time_rank", BestScore(board) > 0 ? "1" : "-");
    }

    public void ReportAchievementProgress(string achievement, float progress)
    {
        MyDebug.Log("GPManager: achievement " + achievement + " " + progress + "%");
    }

    public void ShowScores(string board)
    {
        MyDebug.Log("GPManager: show leaderboard " + board);
    }

    public void showUI()
    {
        MyDebug.Log("GPManager: show achievements");
    }

    public void SaveToCloud()
    {
        GeneralManager.Instance.Save();
        // The cloud copy is the MySaves string as it stands after GeneralManager.Save has
        // returned.
        PlayerPrefs.SetString("CloudSaves", PlayerPrefs.GetString("MySaves"));
        PlayerPrefs.SetInt("LastSavedUnlockCount", GeneralManager.Instance.unlockedCount());
    }

    public void LoadFromCloud()
    {
        // Without a CloudSaves key nothing changes; otherwise MySaves is overwritten by the copy
        // and GeneralManager reloads from prefs.
        if (PlayerPrefs.HasKey("CloudSaves"))
        {
            PlayerPrefs.SetString("MySaves", PlayerPrefs.GetString("CloudSaves"));
            GeneralManager.Instance.LoadFromPrefs();
        }
    }
}
