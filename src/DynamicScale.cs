/*
 * Resizes a RectTransform every frame, using its Awake-time size in portrait and about 1.778 times
 * that size, truncated to whole units, otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicScale : MonoBehaviour {

	public RectTransform me;
	private Vector2 origScale = new Vector2(16f, 16f);
	private Vector2 altScale = new Vector2(28f, 28f);

	private void Awake () {
		origScale = me.sizeDelta;
		float rootScale = origScale.x*1.778f;
		float rootScaleY = origScale.y*1.778f;
		// A 16 by 16 size gives 28.448, which the int cast turns into 28 by 28.
		altScale = new Vector2((int)rootScale, (int)rootScaleY);
	}

	private void Start () {
		me.sizeDelta = origScale;
	}

	private void Update () {
		if(GeneralManager.Instance.isPortrait()){
			me.sizeDelta = origScale;
		} else {
			me.sizeDelta = altScale;
		}
	}

}
