using UnityEngine;

public class GhostRecorder : MonoBehaviour {
	private Transform transform;

	private int frame = 0;

	public bool afterDeath;

	void Awake() {
		transform = GetComponent<Transform>();
	}

	void FixedUpdate() {
		if (frame >= 0 && (GameManager.Instance.isGameStarted() || afterDeath && frame > 0)) {
			if (frame == 0)
				GeneralManager.Instance.ResetRecorder();
			GeneralManager.Instance.Recorder(transform.position, transform.rotation);
			frame++;
		} else if (frame > 0) {
			GeneralManager.Instance.SaveRecord();
			frame = -1;
		}
	}

	void OnDisable() {
		if (frame > 0)
			GeneralManager.Instance.SaveRecord();
	}
}
