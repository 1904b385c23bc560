using UnityEngine;

/// <summary>
/// On disable spawns exactly one effect, in this priority: default explosion, then prefab, then the
/// pooled "flash".
/// </summary>
public class SpawnOnDisable : MonoBehaviour
{
    public bool useDefaultExplosion;
    public GameObject prefab;
    public int defaultExplosionSize = 1;

    private void OnDisable() {
        if (GameManager.Instance == null) { return; } // the scene is being torn down: nothing to spawn into

        if (useDefaultExplosion) {
            GameManager.Instance.Explode(defaultExplosionSize, transform.position);
        } else if (prefab) {

            GameObject spawned = Instantiate(prefab, transform.position, Quaternion.identity);
            // The prefab may be saved inactive, so the copy is forced active.
            if (!spawned.activeSelf) { spawned.SetActive(true); }

        } else {
            // some random default better than nothing
            PoolManager.Instance.RespawnPrefab("flash", transform.position);
        }

    }
}
