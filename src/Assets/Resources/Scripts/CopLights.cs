/*
 * Pulses a blue and a red light: both renderers stay hidden until the game manager reports the
 * game has started. After that, each frame both objects' uniform scale ping-pongs between zero and
 * scaling.
 */
using UnityEngine;

public class CopLights : MonoBehaviour {
    public GameObject blue;
    public GameObject red;
    public float scaling = 2;
    public float speed = 10.0f;

    private Renderer blueRend;
    private Renderer redRend;
    private bool lightsOn;

    void Start () {
        // Shifts speed by up to 0.2 either way, so separate instances drift out of step.
        speed += Random.Range(-0.2f, 0.2f);
        if ( blue == null || red == null || blue.GetComponent<Renderer>() == null || red.GetComponent<Renderer>() == null) {
            Destroy(this);
            return;
            }
        blueRend = blue.GetComponent<Renderer>();
        redRend = red.GetComponent<Renderer>();
        Switchi(false);
	    }

    void Switchi (bool paalla) {
        lightsOn = paalla;
        redRend.enabled = paalla;
        blueRend.enabled = paalla;
        }

    void Update () {
        if (!lightsOn) {
            if (GameManager.Instance.isGameStarted()) {
                Switchi(true);
                }
            return;
            }
        blue.transform.localScale = Mathf.PingPong(speed * Time.time, scaling) * Vector3.one;
        // Red runs half the range ahead of blue: with scaling 2, red is at scale 1 when blue is at
        // 0.
        red.transform.localScale = Mathf.PingPong(speed * Time.time + scaling / 2.0f, scaling) * Vector3.one;
	    }
    }
