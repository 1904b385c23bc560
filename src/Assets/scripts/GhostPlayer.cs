/*
 * Replays a saved recording, one recorded frame per physics step. Start replaces maxFrames with
 * the frame count of GeneralManager's saved record.
 */
using UnityEngine;

public class GhostPlayer : MonoBehaviour {
    private Transform transform;
    private Rigidbody rb;
	private CarRecordData frameData;
    private int frame;
    public int maxFrames = 999;

    void Awake()
    {
        transform = GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();
        frame = 0;
    }
    
    void Start() {
		maxFrames = GeneralManager.Instance.getSavedRecordFrameCount();
	}

    void FixedUpdate()//use transform, rb.MovePosition/MoveRotation
    {
		// Plays while the game is started and not over, or over and not started. It stops when
		// frame reaches maxFrames.
		if((GameManager.Instance.isGameStarted() && !GameManager.Instance.isGameOver() || GameManager.Instance.isGameOver() && !GameManager.Instance.isGameStarted()) && frame<maxFrames ) {
			frameData = GeneralManager.Instance.getSavedRecord(frame);
			// Moving through the Rigidbody keeps the ghost inside physics interpolation.
			rb.MovePosition(frameData.pos);     //use rigidbody to move
            rb.MoveRotation(frameData.rot);     //use rigidbody to rotate
            frame++;                            //play next frame
		}
    }
}
