/*
 * Restores normal time scale first, because Invoke's one-second delay runs on scaled time. It then
 * loads the saved "WaitForPurchase" scene, or "shop" when that name is shorter than four
 * characters.
 */
using UnityEngine;

public class Waiting : MonoBehaviour {

	void Awake () {
	 Time.timeScale = 1.0f;
	 Invoke("DelayLoad", 1.0f);
	}//awake
	
	void DelayLoad()
	{
	 string target = PlayerPrefs.GetString("WaitForPurchase");
	 if (target == null || target.Length < 4)
	 {
	  target = "shop";
	 }
	 MySceneLoader.LoadLevelDirectly(target);
	}
}//class
