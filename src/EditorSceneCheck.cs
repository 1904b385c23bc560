/*
 * Sends play back to the splash scene if any required manager singleton is missing.
 */
using UnityEngine;

public class EditorSceneCheck : MonoBehaviour {

	private void Awake () {
		if(GPManager.Instance == null || SoundManager.Instance == null || MainosManager.Instance == null){
			if(GameManager.Instance){
				Destroy(GameManager.Instance);
			}
			MySceneLoader.LoadLevel("splash");
		}
	}

}
