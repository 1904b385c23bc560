// Skid-mark lifetime: a pooled mark deactivates (never destroyed) a while after it is enabled.
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    private float lifetime = 3f;

    void OnEnable()
    {
        Invoke("Deactivate", lifetime);
    }

    void OnDisable()
    {
        // Drops the pending timer, so a reused mark gets a full lifetime.
        CancelInvoke();
    }

    private void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
