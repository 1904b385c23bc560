// Stand-in for the ad network wrapper (banner and interstitial ads): requests are logged, no ad is shown.
using UnityEngine;

public class MainosManager : MonoBehaviour
{
    public static MainosManager Instance;
    public int runsPerAd = 3;
    private int runs;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    public void RequestBanner()
    {
        MyDebug.Log("Ads: banner requested");
    }

    public void DestroyBanner()
    {
        MyDebug.Log("Ads: banner destroyed");
    }

    public void RequestInterstitial()
    {
        MyDebug.Log("Ads: interstitial requested");
    }

    public void ShowInterstitial()
    {
        MyDebug.Log("Ads: interstitial shown");
    }

    /// <summary>
    /// Returns true on every runsPerAd-th call and resets the count. With the default of 3, the
    /// first two calls give false and the third gives true. Once AdsRemoved is set, the ||
    /// short-circuits, so the answer is always false and runs stops counting.
    /// </summary>
    public bool MainosKatko()
    {
        if (isAlreadyPurchased() || ++runs < runsPerAd)
            return false;
        runs = 0;
        return true;
    }

    public void RewindAdCounter()
    {
        runs = 0;
    }

    public void MakePurchase()
    {
        // Sets only the flag that isAlreadyPurchased reads; no store call is made.
        PlayerPrefs.SetInt("AdsRemoved", 1);
    }

    public bool isAlreadyPurchased()
    {
        return PlayerPrefs.GetInt("AdsRemoved") > 0;
    }
}
