using UnityEngine;

/// <summary>
/// After 3.6 seconds, eases the object's local scale toward (1, 1, 0.01), collapsing its depth.
/// </summary>
public class LaserScaler : MonoBehaviour {
	private bool begin;
	
	private Vector3 cacheScale = Vector3.forward;
	private Vector3 minScale = new Vector3(1f, 1f, 0.01f);
	
	void Start() {
		Invoke("Ignite", 3.6f);
	}
	
	void Ignite() {
		cacheScale = transform.localScale;
		begin = true;
	}
	
	void Update() {
		if ( !begin ) {
			return;
		}
		// Each frame covers deltaTime×10 of the remaining gap, about a sixth at 60 fps.
		cacheScale = Vector3.Lerp( cacheScale, minScale, Time.deltaTime * 10f );
		transform.localScale = cacheScale;
	} 
}
