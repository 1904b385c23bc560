/*
 * Each frame sets the logo's sizeDelta to its inspector size in portrait, and to a size enlarged
 * 1.778 times otherwise.
 */
using UnityEngine;

public class LogoScale : MonoBehaviour {//screen can be short
	public RectTransform me;
	private Vector2 origScale = new Vector2(300f, 300f);
	private Vector2 altScale = new Vector2(500f, 500f);
	
	void Awake() {
		origScale = me.sizeDelta;
		float xd = origScale.x * 1.778f;
		float yd = origScale.y * 1.778f;
		// The sizes are truncated to whole numbers; 300 × 1.778 = 533.4 becomes 533.
		altScale = new Vector2( (int)xd, (int)yd );
	}
	
	// Update is called once per frame
	void Update () {
		if ( !GeneralManager.Instance.isPortrait() ) {
			me.sizeDelta = altScale;
		} else {
			me.sizeDelta = origScale;
		}
	}
}
