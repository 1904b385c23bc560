/*
 * Keeps a stored VideoFX preference in step with quality. Start forces the preference on when the
 * current quality level is the highest. SetEffects saves the choice, sets quality level 1 for on
 * or 0 for off, and turns the main camera's SleekRender post-process on or off to match.
 */
using UnityEngine;

public class VideoFXSetting : MonoBehaviour {

	[SerializeField] int maxQuality = 2;
	[SerializeField] int currentQuality = 1;
	bool paalla = true;
	
	void Start () {
	    maxQuality = QualitySettings.names.Length-1;
	    currentQuality = QualitySettings.GetQualityLevel();
	   
	    if (currentQuality == maxQuality)
	    PlayerPrefsX.SetBool("VideoFX", true);
	    
	    paalla =  PlayerPrefsX.GetBool("VideoFX");
	}//start
	
	void SetEffects (bool setting)
	{
	  PlayerPrefsX.SetBool("VideoFX", setting);
	  paalla = setting;
	  
	  int target = 0;
	  if (paalla)
	  target = 1;
	  
	  QualitySettings.SetQualityLevel(target, true);
	  currentQuality = QualitySettings.GetQualityLevel();
	  
	  Camera.main.gameObject.GetComponent<SleekRender.SleekRenderPostProcess>().enabled = paalla;
	  
	}
}
