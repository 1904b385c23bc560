/*
 * For lifespan seconds after SetTarget, snaps this object onto a live, active target each frame.
 */
using UnityEngine;

public class SimpleFollower : MonoBehaviour
{
	private Transform me;

	private Transform target;

	private float lifespan = 0.8f;
	private float timer;

	private Vector3 myLastPos;

	public void SetTarget(Transform wantedTarget) {
		target = wantedTarget;
		myLastPos = target.position;

		timer = Time.time + lifespan;
	}

    void Start() {
		me = transform;
	}

    void Update()
    {
        if (target == null || target.gameObject.activeInHierarchy == false || Time.time > timer) {
			return;
		}

		// Compares squared lengths, so this is a five-unit limit; a target that jumps farther is
		// left behind.
		bool closeEnough = (myLastPos - target.position).sqrMagnitude < (5f*5f);

		if (closeEnough) {
			me.position = target.position;
		}

		myLastPos = me.position;
    }
}
