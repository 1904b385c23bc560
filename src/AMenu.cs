// Stand-in for the publisher's ad menu (rate prompts, rewarded "try this car" videos): calls are logged, no video is ever watched.
using UnityEngine;

public class AMenu : MonoBehaviour
{
    public static AMenu mInstance;
    public static bool isRunning;

    void Awake()
    {
        if (mInstance == null)
            mInstance = this;
        else if (mInstance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    public void showRateAd(int occasion)
    {
        MyDebug.Log("AMenu: rate ad " + occasion);
    }

    public void showVideo(string carName)
    {
        MyDebug.Log("AMenu: video offered for " + carName);
    }

    public void hideVideo()
    {
        MyDebug.Log("AMenu: video hidden");
    }

    public bool isTemporaryUnlocked(string carName)
    {
        return false;
    }
}
