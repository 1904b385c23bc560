/*
 * Keeps a fixed pool of maxCops inactive enemyPrefab instances and tries once a second to activate
 * one near the player, but only while GameManager.CallSwat allows it and the game is not over. A
 * spawn goes radius units ahead of the player's horizontal heading and is shifted 5 units
 * sideways. When the player is not moving, it goes to a random point on the circle's edge instead.
 * Each successful spawn calls ScheduleNextSwat. When every pooled instance is active nothing
 * spawns and no next swat is scheduled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnSwat : MonoBehaviour
{
    public GameObject enemyPrefab;

    Transform player;

    [SerializeField]
    List<GameObject> swatList;

    public int maxCops = 1;

    float delay = 1f;

    public bool lookAtPlayer = true;


    int radius = 90;

    // Use this for initialization
    void Start()
    {
        if (!GameManager.Instance.useEnemies)
        {
            // Destroy takes effect after the current frame, so the rest of Start still runs.
            Destroy(this);
        }
        
        swatList = new List<GameObject>();
        for (int i = 0; i < maxCops; i++)
        {
            GameObject swatCop = Instantiate(enemyPrefab);
            swatCop.SetActive(false);
            swatCop.name = "SWAT_" + i;
            swatList.Add(swatCop);
        }

        InvokeRepeating("StartSpawning", delay, delay);
    }

    void StartSpawning()
    {

        if (GameManager.Instance.isGameOver() || !GameManager.Instance.CallSwat())
        {
            return;
        }

        if (!player)
        {
            player = GameManager.Instance.getPlayerTransform();
        }

        PlayerVeloSpawn();
    }

    void CircleSpawn()
    {
        var circ = Random.insideUnitCircle.normalized * radius;

        var spawnPosition = player.position + new Vector3(circ.x, 0f, circ.y);

        Vector3 myRotation = player.position - spawnPosition;
        GameObject swatCop = GetPooledObject();
        if (swatCop == null) return;
        swatCop.transform.position = spawnPosition;
        if (lookAtPlayer)
        {
            swatCop.transform.rotation = Quaternion.LookRotation(myRotation, Vector3.up);
        }
        swatCop.SetActive(true);
        GameManager.Instance.ScheduleNextSwat();
    }

   void PlayerVeloSpawn()
    {

        var player_vel = GameManager.Instance.getPlayerVelocity();

        // Normalized before y is cleared, so a heading with a vertical part lands closer than 90
        // units.
        var fixedPos = player_vel.normalized * radius;
        fixedPos.y = 0;
        if (fixedPos.sqrMagnitude == 0f) { CircleSpawn(); return; } // standing still: no heading to meet the player from
        var worldPos = player.position + fixedPos;

        var myRotation = -fixedPos;
        GameObject swatCop = GetPooledObject();
        if (swatCop == null) return;
        swatCop.transform.position = worldPos;
        if (lookAtPlayer)
        {
            swatCop.transform.rotation = Quaternion.LookRotation(myRotation, Vector3.up);
        }
        if (Random.value < 0.5f)
        {
            // Translate with Space.World moves the cop 5 units along its own right axis, left or
            // right with equal chance, after the rotation above is set.
            swatCop.transform.Translate( swatCop.transform.right * 5, Space.World);
        }else
        {
            swatCop.transform.Translate(swatCop.transform.right * -5, Space.World);
        }
       
        swatCop.SetActive(true);
        GameManager.Instance.ScheduleNextSwat();
    }




    public GameObject GetPooledObject()
    {
        // Returns the first inactive instance in list order, or null when all are in use.
        for (int i = 0; i < swatList.Count; i++)
        {
            if (!swatList[i].activeInHierarchy)
            {
                if (swatList[i].GetComponent<Rigidbody>())
                {
                    Rigidbody rb = swatList[i].GetComponent<Rigidbody>();
                    // Toggled on and off, so the body is left non-kinematic before reuse.
                    rb.isKinematic = true;
                    rb.isKinematic = false;

                }
                return swatList[i];
            }

        }
        return null;
    }

}
