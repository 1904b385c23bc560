/*
 * Hides this renderer until the game starts, then shows it and removes this component.
 */
using UnityEngine;

public class HideInSelectionScreen : MonoBehaviour {
	private Renderer myRend;
	
	void Awake() {
		myRend = GetComponent<Renderer>();
		// Without a Renderer the component removes itself.
		if(myRend==null) {
			Destroy(this);
			return;
		}
		Switchi(false);
	}
	
	private void Switchi(bool paalla) {
		myRend.enabled = paalla;	
	}
	
	void Update() {
		if ( GameManager.Instance.isGameStarted() ) {
			Switchi (true);
			Destroy(this);
		}
	}
}
