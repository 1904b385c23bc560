/*
 * On start, fills in missing saved defaults, counts boots up to 999, then loads the whereTo scene,
 * which becomes "rate" from the fifth boot while no rating is recorded.
 */
using UnityEngine;

public class FirstBootSettings : MonoBehaviour {

	public bool resetSaveData = false;
	public string whereTo = "game";

	private int gamesPlayed = 0;

	private void Start () {
		if(resetSaveData){
			PlayerPrefs.DeleteAll();
		}

		if(PlayerPrefs.HasKey("FirstBootDone")){
			PlayerPrefs.DeleteKey("FirstBootDone");
		}
		
		if(!PlayerPrefs.HasKey("VideoFX")){
			PlayerPrefs.SetInt("VideoFX", 1);
		}
		
		if(!PlayerPrefs.HasKey("strBestTime")){
			PlayerPrefs.SetString("strBestTime", "0:00:00.00");
		}
		
		PlayerPrefs.SetInt("CarsMenu", 0);//restart cars from the beginning

		// GetInt returns 0 for a missing key, so the first boot stores 1.
		int bootCount = PlayerPrefs.GetInt("BootCount");
		if(bootCount < 999){
			bootCount += 1;
			PlayerPrefs.SetInt("BootCount", bootCount);
		}

		if(GeneralManager.Instance != null){
			gamesPlayed = GeneralManager.Instance.GamesPlayedTotal();
		}

		if(PlayerPrefs.GetInt("BootCount") < 999){
			if(PlayerPrefs.GetInt("RatingDone") < 1){
				if(PlayerPrefs.GetInt("BootCount") >= 5){
					whereTo = "rate";
				}
			}
		}

		// Checked last, so the agreement scene takes priority over the rating scene.
		if(!PlayerPrefs.HasKey("AgreementDone") || PlayerPrefs.GetInt("AgreementDone") < 1){
			whereTo = "agreement";
		}

		MySceneLoader.LoadLevel(whereTo);
	}
}
