// Flame projectile pool and fire effects for Flamethrower and Flamer.
using System.Collections.Generic;
using UnityEngine;

public class FireManager : MonoBehaviour
{
    public static FireManager Instance;

    public GameObject projectile;
    public GameObject fire;

    private List<GameObject> projectiles = new List<GameObject>();
    private List<GameObject> fires = new List<GameObject>();

    void Awake()
    {
        // A second instance destroys its own GameObject and leaves the first one, with its pools,
        // in place.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reuses the first inactive pool member, skipping destroyed ones, which compare as null.
    /// Otherwise it creates a prefab instance that starts inactive and is kept across scene loads,
    /// so the caller positions it before activating it.
    /// </summary>
    private GameObject Pooled(List<GameObject> pool, GameObject prefab)
    {
        foreach (GameObject pooled in pool)
        {
            if (pooled != null && !pooled.activeSelf)
                return pooled;
        }
        GameObject obj = Instantiate(prefab);
        obj.SetActive(false);
        DontDestroyOnLoad(obj);
        pool.Add(obj);
        return obj;
    }

    public GameObject GetPooledProjectile()
    {
        return Pooled(projectiles, projectile);
    }

    public void SetObjectAfire(GameObject target)
    {
        // Returns before any pool work, so these targets get no flames at all.
        if (target.layer == 9 || target.layer == 17 || target.GetComponent<Flamer>() != null)
            return;
        // The flames are placed and shown before the target is killed through MyCollision. A
        // target without that component only gets the effect.
        GameObject flames = Pooled(fires, fire);
        flames.transform.position = target.transform.position;
        flames.SetActive(true);
        MyCollision col = target.GetComponent<MyCollision>();
        if (col != null)
            col.KillByExplosion();
    }
}
