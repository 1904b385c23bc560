/*
 * Jitters the object's local position around its starting point for a time set by a ShakeMe
 * overload, then snaps it back; Update drives this every frame.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{


	Vector3 originalPos;
    public float duration = 0.4f;
	float initDuration = 0.4f;
    public float amplitude = 0.2f;
    float initAmplitude = 0.2f;
    float maxAmplitude = 10f;
    public float decreaseFactor = 2f;

    public bool autoShake;

    void Awake()
    {
        originalPos = transform.localPosition;
        initDuration = duration;
        initAmplitude = amplitude;
        // Zeroing duration after storing it keeps the object still until a ShakeMe call.
        duration = 0f;

        if (autoShake) {
            ShakeMe();
        }
    }


    void Update()
    {
        Shaking();
    }

    public void ShakeMe() {
        amplitude = initAmplitude;
        duration = initDuration;
    }

    public void ShakeMe(int power) {
        // Uses integer division, so power 25 adds 2 and gives an amplitude of 2.2; the result is
        // capped at maxAmplitude.
        amplitude = initAmplitude + (power / 10);
		if (amplitude > maxAmplitude) {
			amplitude = maxAmplitude;
		}
        duration = initDuration;
    }

    public void ShakeMe(float presetPower, float presetDuration) {
        amplitude = presetPower;
		if (amplitude > maxAmplitude) {
			amplitude = maxAmplitude;
		}
        duration = presetDuration;
    }

    void Shaking()
    {
        if (duration > 0) {
            // start
			transform.localPosition = originalPos + Random.insideUnitSphere * amplitude;
            // Counts down in unscaled time, ignoring Time.timeScale; a duration of 0.4 with
            // decreaseFactor 2 lasts 0.2 seconds.
            duration -= Time.unscaledDeltaTime * decreaseFactor;
        } else {
            // reset
            duration = 0f;
			transform.localPosition = originalPos;
        }
    }
}
