/*
 * Each frame, copies the player's position, and its rotation when followRotation is set, onto this
 * object.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {

	public bool followRotation = false;

	private Transform me;
	private Transform player;

	private void Start () {
		me = transform;
	}

	private void Update () {
		if(GameManager.Instance == null || GameManager.Instance.getPlayerTransform() == null || me == null){
			return;
		}
		// The player transform is fetched once and then cached for later frames.
		if(player == null){
			player = GameManager.Instance.getPlayerTransform();
		}
		me.position = player.position;
		if(followRotation){
			me.rotation = player.rotation;
		}
	}

}
