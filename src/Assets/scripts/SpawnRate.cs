/*
 * Spawns one enemyType instance at a time around the player on a timer, choosing the spawn point
 * by the pattern held in spawnPattern. Start fixes the interval and start delay, then builds and
 * shuffles a square of spawn points. Update calls StartSpawning whenever Time.time passes next,
 * and StartSpawning reschedules next and dispatches to that pattern's spawn method. Spawns are
 * skipped while GameManager reports game over or not started, and after spawnCount spawns the
 * component removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnRate : MonoBehaviour
{

    public GameObject enemyType;
    /// <summary>
    /// Seconds between spawns; with randomizeRate, Start adds 10, 30 or 45 to it.
    /// </summary>
    public float rate = 0.73f;
    public bool randomizeRate = false;

    float next;

    float startTime;

    public Transform player;
    public SpawnPattern spawnPattern;

    public enum SpawnPattern { playerVelocity, randomCircle, randomSquare, fromAbove }

    public bool triggerAtPakocalypse;

    private int[] rateStep = new int[3]{10,30,45};

    public int radius = 80;
    public bool lookAtPlayer = true;
    public int startAt = 75;
    /// <summary>
    /// Zero or below means no limit on spawns.
    /// </summary>
    public int spawnCount = -1;
    private int currentlySpawned;

    List<PosRot> sijainnit = new List<PosRot>();
    private int index;

    /// <summary>
    /// An absolute world height in SquareSpawn, but an offset above the player in DeadlyCloudSpawn.
    /// </summary>
    public float heightPosFix = 1;




    // Use this for initialization
    void Start()
    {
        currentlySpawned = 0;

        if (randomizeRate)
        {
            float result = Random.value;
            
            // Below 0.2 adds 10 (about 20% of starts), below 0.5 adds 30, else 45; e.g. a result
            // of 0.3 turns 0.73 into 30.73 seconds.
            if (result < 0.2f)
            {
                rate += rateStep[0];
            }
            else if (result < 0.5f)
            {
                rate += rateStep[1];
            }
            else
            {
                rate += rateStep[2];
            }
        }

        startTime = Time.time + startAt;
        next = Time.time + rate;

        // Update ignores startTime in this mode and waits for GameManager's isPakocalypse instead.
        if (triggerAtPakocalypse) startTime = 0;
        
        CreateSquare();
        shuffle();
    }

    // Update is called once per frame
    void Update()
    {

        if (triggerAtPakocalypse)
        {
            if (GameManager.Instance.isPakocalypse() && Time.time > next)
            {
                StartSpawning();
            }
        }
        else
        {
            if (Time.time < startTime)
                return;

            if (Time.time > next)
            {
                StartSpawning();
            }
        }
       


        
          
    }

    public void NextPattern()
    {
        if (spawnPattern == SpawnPattern.playerVelocity)
        {
            spawnPattern = SpawnPattern.randomCircle;
        }
        else if (spawnPattern == SpawnPattern.randomCircle)
        {
            spawnPattern = SpawnPattern.randomSquare;
        }else if (spawnPattern == SpawnPattern.randomSquare)
        {
            spawnPattern = SpawnPattern.fromAbove;
        }else if (spawnPattern == SpawnPattern.fromAbove)
        {
            spawnPattern = SpawnPattern.playerVelocity;
        }
        else
        {
            spawnPattern = SpawnPattern.playerVelocity;
        }

    }

    void StartSpawning()
    {
        if (GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted())
        {
            return;
        }

        // Rescheduled only past the game-state check, so until the game starts this runs every
        // frame once next has passed.
        next = Time.time + rate;

        if (!player)
        {
            player = GameManager.Instance.getPlayerTransform();
        }

        switch (spawnPattern)
        {
            case SpawnPattern.randomCircle:
                CircleSpawn();
                break;
            case SpawnPattern.playerVelocity:
                PlayerVeloSpawn();
                break;
            case SpawnPattern.randomSquare:
                SquareSpawn();
                break;
            case SpawnPattern.fromAbove:
                DeadlyCloudSpawn();
                break;
            default:
                // do nothing
                break;
        }
        currentlySpawned++;
        // E.g. spawnCount 3: the third spawn makes currentlySpawned 3, and Destroy removes this
        // component, not its GameObject.
        if (spawnCount > 0 && currentlySpawned >= spawnCount)
        {
            Destroy(this);
        }
    }


    void PlayerVeloSpawn()
    {

        // Normalized before y is cleared, so a velocity of (3,4,0) with radius 80 becomes
        // (48,64,0) and then (48,0,0), only 48 units away.
        var player_vel = GameManager.Instance.getPlayerVelocity().normalized * radius;
        player_vel.y = 0f;
        if (player_vel.sqrMagnitude == 0f) { CircleSpawn(); return; } // standing still: no heading to meet the player from
       

        var fixedPos = player.position + player_vel;

        var myRotation = -player_vel;

        Instantiate(enemyType, fixedPos, Quaternion.LookRotation(myRotation, transform.up));

    }

    void CircleSpawn()
    {

        // Normalizing puts every circle spawn exactly radius away horizontally, at the player's
        // height.
        var circ = Random.insideUnitCircle.normalized * radius;


        var fixedPos = player.position + new Vector3(circ.x, 0f, circ.y);

       var myRotation = player.position - fixedPos;

        Instantiate(enemyType, fixedPos, Quaternion.LookRotation(myRotation, transform.up));


    }

    void DeadlyCloudSpawn()
    {

        // Random.value scales the distance to anywhere from 0 to radius.
        var circ = Random.insideUnitCircle.normalized * radius * Random.value; // inside map

        var fixedPos = player.position + new Vector3(circ.x, heightPosFix, circ.y);
        Quaternion myRotation = Quaternion.identity;
        if (lookAtPlayer)
        {
            var dif = player.position - fixedPos;
            myRotation = Quaternion.LookRotation(dif, transform.up);
        }
        Instantiate(enemyType, fixedPos, myRotation);


    }

    void CreateSquare()
    {
        int size = 4;
        sijainnit = new List<PosRot>();
        for (int i = 0; i < size; i++)
        {
            // Each pass adds one point per side, 16 in all; with radius 80 the front side gets x
            // of -40, -20, 0 and 20 at z 80, each rotated to face the centre.
            sijainnit.Add(new PosRot(Vector3.forward * radius + Vector3.right * radius * i / size - Vector3.right * radius / 2, Quaternion.LookRotation(-Vector3.forward, Vector3.up)));
            sijainnit.Add(new PosRot(-Vector3.forward * radius + Vector3.right * radius * i / size - Vector3.right * radius / 2, Quaternion.LookRotation(Vector3.forward, Vector3.up)));
            sijainnit.Add(new PosRot(Vector3.right * radius + Vector3.forward * radius * i / size - Vector3.forward * radius / 2, Quaternion.LookRotation(-Vector3.right, Vector3.up)));
            sijainnit.Add(new PosRot(-Vector3.right * radius + Vector3.forward * radius * i / size - Vector3.forward * radius / 2, Quaternion.LookRotation(Vector3.right, Vector3.up)));

        }
    }

    void SquareSpawn()
    {

        var pos = player.position + sijainnit[index].pos;
        pos.y = heightPosFix;
        Instantiate(enemyType, pos, sijainnit[index].rot);



        // Wraps after the 16 points, repeating the single shuffled order made in Start.
        index++;
        if (index >= sijainnit.Count)
        {
            index = 0;

        }


    }


    void shuffle()
    {
        for (int i = 0; i < sijainnit.Count; i++)
        {
            PosRot tmp = sijainnit[i];
            // Random.Range with int bounds excludes the upper one, so r runs from i to the last
            // index.
            int r = Random.Range(i, sijainnit.Count);
            sijainnit[i] = sijainnit[r];
            sijainnit[r] = tmp;
        }
    }







}
