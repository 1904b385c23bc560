/*
 * Streams this car's position and rotation into the general manager's recorder once per physics
 * step, clearing the previous recording on the first step and stopping for good once recording
 * ends.
 */
using UnityEngine;

public class GhostRecorder : MonoBehaviour {
	private Transform transform;

	private int frame = 0;

	public bool afterDeath;

	void Awake() {
		transform = GetComponent<Transform>();
		GeneralManager.Instance.SaveRecord(); // the run recorded last is the ghost of this car's run
	}

	void FixedUpdate() {
		// Recording stops at the game's end unless afterDeath is set, which keeps it going; a
		// frame of -1 blocks any restart.
		if (frame >= 0 && (GameManager.Instance.isGameStarted() || afterDeath && frame > 0)) {
			if (frame == 0)
				GeneralManager.Instance.ResetRecorder();
			GeneralManager.Instance.Recorder(transform.position, transform.rotation);
			frame++;
		} else if (frame > 0) {
			frame = -1;
		}
	}
}
