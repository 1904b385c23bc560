/*
 * Keeps one snow prefab instance attached to the object named mainCamRoot while enabled, and
 * destroys it when disabled.
 */
using UnityEngine;

public class Snowfall : MonoBehaviour
{
    public GameObject prefab;
    private GameObject instance;

    private void OnEnable() {
        // Creates an instance only when none exists; after OnDisable destroys it, the next enable
        // makes a new one.
        if (instance == null) {
            instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        }

        GameObject camRoot = GameObject.Find("mainCamRoot");

        if (camRoot != null) {
            instance.transform.parent = camRoot.transform;
            instance.transform.localPosition = Vector3.zero;
        } else {
            Debug.Log("mainCamRoot not found");
        }
    }

    private void OnDisable() {
        if (instance != null) {
            Destroy(instance);
        }
    }

}
