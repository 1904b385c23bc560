/*
 * Registers this transform as the thunder target while enabled and clears it on disable.
 */
using UnityEngine;

public class ThunderTarget : MonoBehaviour {

    void OnEnable()
    {
        GameManager.Instance.SetThunderTarget(true, transform);
    }

    void OnDisable()
    {
        GameManager.Instance.SetThunderTarget(false, null);
    }
}
