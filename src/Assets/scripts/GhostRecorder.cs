using UnityEngine;

public class GhostRecorder : MonoBehaviour {
	private Transform transform;

	private int frame = 0;

	public bool afterDeath;
}
