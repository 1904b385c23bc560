/*
 * Keeps a pool of maxCops copies of the first enemyType and, every half second, activates one on a
 * 90-unit circle around the player, facing it when lookAtPlayer is set. How many may be active at
 * once grows with time since the level loaded. Spawning stops while the game is over or not yet
 * started.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerCS : MonoBehaviour {
    public GameObject[] enemyType;
    public Transform player;  
    [SerializeField]
    List<GameObject> mediumCops;
    public int maxCops = 15;
    public bool lookAtPlayer = true;
    int mostEnemies;

    

    float delay = 0.5f;
    int currentCopsAllowed = 2;
	
    // Use this for initialization
    void Start()
    {
        if (!GameManager.Instance.useEnemies)
        {
            Destroy(this);
        }

        mediumCops = new List<GameObject>();
        for (int i = 0; i < maxCops; i++)
        {
            GameObject enemy = Instantiate(enemyType[0]);
            enemy.SetActive(false);
            enemy.name = "ENEMY_" + i;
            mediumCops.Add(enemy);
        }
		
        // Fisher–Yates shuffle done once, so GetPooledObject, which takes the first inactive
        // entry, reuses instances in a random but fixed order.
        for (int i = 0; i < mediumCops.Count; i++)
        {
            GameObject tmp = mediumCops[i];
            int r = Random.Range(i, mediumCops.Count);
            mediumCops[i] = mediumCops[r];
            mediumCops[r] = tmp;
        }

        InvokeRepeating("StartSpawning", delay, delay);
    }

    void StartSpawning()
    {
        float time = Time.timeSinceLevelLoad;
        // Cap by level time: under 6 s gives 3, under 10 s gives 5, under 15 s gives 8, later
        // maxCops; e.g. at 12 s at most 8 may be active. A cap above maxCops is never reached, as
        // only pooled instances count.
        if (time < 6)
        {
            currentCopsAllowed = 3;
        }else if (time < 10)
        {
            currentCopsAllowed = 5;
        }else if (time < 15)
        {
            currentCopsAllowed = 8;
        } else
        {
            currentCopsAllowed = maxCops;
        }
        // The cap is checked before the game state, so activeEnemyCount still runs on every tick.
        if (activeEnemyCount() >= currentCopsAllowed)
        {
            return;
        }
        if (GameManager.Instance.isGameOver () || !GameManager.Instance.isGameStarted ()) {
            return;
		}

        if (!player)
        {
            player = GameManager.Instance.getPlayerTransform();
        }

        CircleSpawn();
    }

    void CircleSpawn()
    {
        var circ = Random.insideUnitCircle.normalized * 90;


      
        var pos = player.position + new Vector3(circ.x, 0f, circ.y);

        Vector3 myRotation = player.position - pos;




        GameObject copjeep = GetPooledObject();
        if (copjeep == null) return;
        copjeep.transform.position = pos;
        if (lookAtPlayer)
        {
            copjeep.transform.rotation = Quaternion.LookRotation(myRotation, transform.up);
        }
        copjeep.SetActive(true);


    }


    public GameObject GetPooledObject()
    {
        for (int i = 0; i < mediumCops.Count; i++)
        {
            if (!mediumCops[i].activeInHierarchy)
            {
                if (mediumCops[i].GetComponent<Rigidbody>())
                {
                    Rigidbody rb = mediumCops[i].GetComponent<Rigidbody>();
                    rb.isKinematic = true;
                    rb.isKinematic = false;

                }
                return mediumCops[i];
            }

        }
        return null;
    }

    int activeEnemyCount()
    {
        int active = 0;
        for (int i = 0; i < mediumCops.Count; i++)
        {
            if (mediumCops[i].activeInHierarchy)
            {
                active++;
            }
        }

        // Records the highest active count seen; mostEnemies is written only here.
        if (active > mostEnemies)
        {
            mostEnemies = active;
        }
        return active;

    }


}
