// Layer-12 prop removal: when hit it shrinks away and deactivates.
using UnityEngine;

public class RemoveAnim : MonoBehaviour
{
    private float duration = 0.3f;
    private float hitAt;
    private bool hit;
    private Vector3 origScale;

    void Awake()
    {
        origScale = transform.localScale;
    }

    void OnEnable()
    {
        hit = false;
        transform.localScale = origScale;
    }

    public void GotHit()
    {
        // Repeat hits while shrinking are ignored, so hitAt is not restarted.
        if (hit)
            return;
        hit = true;
        hitAt = Time.time;
    }

    void Update()
    {
        if (!hit)
            return;
        // t runs from 0 to 1 over duration seconds; 0.15 s after the hit t is 0.5, so the scale is
        // half of origScale, and at t 1 the object is switched off.
        float t = (Time.time - hitAt) / duration;
        if (t >= 1f)
            gameObject.SetActive(false);
        else
            transform.localScale = origScale * (1f - t);
    }
}
