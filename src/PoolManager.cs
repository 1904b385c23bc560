// Effect pool and item prefab holder: pooled instances keyed by prefab name, kept across loads.
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;

    public GameObject[] prefabs;
    public GameObject amok;
    public GameObject beam;
    public GameObject flamer;
    public GameObject glue;
    public GameObject laser;
    public GameObject laserGrid;
    public GameObject oil;
    public GameObject targetWBomb;
    public GameObject godmodeParticle;
    public GameObject ghostmodeParticle;
    public Material ghostMat;
    public Material origMat;

    /// <summary>
    /// One list per prefab name. A list is created on the first request even when no prefab has
    /// that name.
    /// </summary>
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        // A duplicate PoolManager destroys its own GameObject, leaving the first instance and its
        // pools in place.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Returns an inactive pooled instance, or else a new inactive instance of the first prefab
    /// whose name equals key, or null when none matches. The caller must activate the result.
    /// </summary>
    public GameObject GetPrefab(string key)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(key, pool);
        }
        foreach (GameObject pooled in pool)
        {
            if (pooled != null && !pooled.activeSelf)
                return pooled;
        }
        foreach (GameObject prefab in prefabs)
        {
            // Matches on the prefab asset's name, not on any instance's name.
            if (prefab != null && prefab.name == key)
            {
                GameObject obj = Instantiate(prefab);
                obj.SetActive(false);
                DontDestroyOnLoad(obj);
                pool.Add(obj);
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Keys with no matching prefab are ignored without any message.
    /// </summary>
    public void RespawnPrefab(string key, Vector3 pos)
    {
        GameObject obj = GetPrefab(key);
        if (obj == null)
            return;
        obj.transform.position = pos;
        obj.SetActive(true);
    }

    /// <summary>
    /// Deactivates every pooled instance without destroying any, so each one stays available to
    /// GetPrefab after a reset.
    /// </summary>
    public void Reset()
    {
        foreach (List<GameObject> pool in pools.Values)
        {
            foreach (GameObject pooled in pool)
            {
                if (pooled != null)
                    pooled.SetActive(false);
            }
        }
    }
}
