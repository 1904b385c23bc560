using UnityEngine;

public class LoadingDelay : MonoBehaviour {
	public string whereTo = "game";
	public float delay = 3f;
	
	void Start () {
		// Invoke runs on scaled time, so a timeScale of zero would stop the delayed load.
		if ( Time.timeScale != 1f ) {
			Time.timeScale = 1f;
		}
		Invoke("Onwards", delay);
	}
	
    void Onwards() {
		if ( SoundManager.Instance != null ) {
			SoundManager.Instance.MenuClick();
		}
		MySceneLoader.LoadLevel(whereTo);
    }
}
