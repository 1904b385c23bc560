/*
 * Holds the orthographic camera at startOrtho until the game starts, then eases its size toward
 * endOrtho.
 */
using UnityEngine;

public class DebugCameraZoom : MonoBehaviour {
    public Camera myCamera;
    public float startOrtho = 7.0f;
    public float endOrtho = 90.0f;
    public float smoothTime = 5.0f;
    private float yVelocity;

    void Awake () {
        myCamera.orthographicSize = startOrtho;
        }

    void Start () {
        myCamera.orthographicSize = startOrtho;
        }

    void Update () {
        if (!GameManager.Instance.isGameStarted()) {
            return;
            }
        // yVelocity carries SmoothDamp's rate between frames, and smoothTime sets roughly how many
        // seconds the ease takes.
        myCamera.orthographicSize = Mathf.SmoothDamp(myCamera.orthographicSize, endOrtho, ref yVelocity, smoothTime);
	    }
    }
