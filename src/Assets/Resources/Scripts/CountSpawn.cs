/*
 * Spawns copies of enemyType around the player every rate seconds until totalCount have appeared,
 * then removes this component. The spawn place depends on spawnPattern: ahead along the player's
 * velocity, on a circle of the given radius, at the next point of a shuffled 16-point square built
 * in Start, or anywhere inside a disc raised by heightPosFix. Spawning waits for a running game,
 * and the timer only advances once a spawn happens.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountSpawn : MonoBehaviour {
    public GameObject enemyType;
    public int totalCount = 10;
    public float rate = 0.9f;
    public int radius = 80;
    public Transform player;
    public SpawnPattern spawnPattern;
    public bool lookAtPlayer = true;

    public enum SpawnPattern {
        playerVelocity,
        randomCircle,
        randomSquare,
        fromAbove
        }

    private List<PosRot> sijainnit = new List<PosRot>();
    private int currentSpawned;
    private float next;
    private int[] rateStep = new int[3]{10,30,45};
    private int index;

    public float heightPosFix = 1.0f;
	
	void Start () {
		next = Time.time + rate;
        CreateSquare();
        shuffle();
		}
	
	void Update () {
		if ( Time.time > next ) {
			StartSpawning();
			}
		}

    /// <summary>
    /// next only moves forward after the game check passes, so before the game starts this is
    /// retried every frame.
    /// </summary>
    void StartSpawning () {
        if (GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted()) {
            return;
            }
		next = Time.time + rate;
		if ( !player ) {
			player = GameManager.Instance.getPlayerTransform();
			}
        switch (spawnPattern) {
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
            }
		currentSpawned++;
		if ( currentSpawned >= totalCount ) {
			// Destroy(this) removes only this spawner component; the GameObject stays.
			Destroy(this);
			}
		}

    void PlayerVeloSpawn () {
        // Places the enemy radius units ahead of where the player is moving and faces it back
        // toward the player. y is cleared after scaling, so any vertical motion shortens the
        // offset.
        Vector3 wantedPos = GameManager.Instance.getPlayerVelocity().normalized * radius;
        wantedPos.y = 0;
        Vector3 newPos = player.position + wantedPos;
        Vector3 rotDir = -wantedPos;
        Instantiate(enemyType, newPos, Quaternion.LookRotation(rotDir, transform.up));
        }

    void CircleSpawn () {
        // Normalizing the random point puts it on the circle's edge, for example exactly 80 units
        // from the player.
        var randomOffset = Random.insideUnitCircle.normalized * radius;
        Vector3 newPos = player.position + new Vector3(randomOffset.x, 0, randomOffset.y);
        Vector3 rotDir = player.position - newPos;
        Instantiate(enemyType, newPos, Quaternion.LookRotation(rotDir, transform.up));
        }

    void DeadlyCloudSpawn () {
        Vector3 randomOffset;
        // Multiplying by Random.value spreads spawns anywhere from the centre out to radius.
        // Height is relative to the player's y here, unlike SquareSpawn, which sets an absolute y.
        randomOffset = Random.insideUnitCircle.normalized * radius * Random.value;
        Vector3 newPos = player.position + new Vector3(randomOffset.x, heightPosFix , randomOffset.y);
        Quaternion targetRot = Quaternion.identity;
        if ( lookAtPlayer ) {
            Vector3 rotDir = player.position - newPos;
            targetRot = Quaternion.LookRotation(rotDir, transform.up);
            }
        Instantiate(enemyType, newPos, targetRot);
        }

    /// <summary>
    /// Builds four edge points on each of four sides, 16 in all, each turned to face inward. With
    /// radius 80, the front edge sits at z = 80 with x = -40, -20, 0 and 20.
    /// </summary>
    void CreateSquare () {
        int rounds = 4;
        sijainnit = new List<PosRot>();
        for (int i = 0; i < rounds; i++) {
            sijainnit.Add(new PosRot(Vector3.forward * radius + Vector3.right * radius * i / rounds - Vector3.right * radius / 2, Quaternion.LookRotation(-Vector3.forward, Vector3.up)));
            sijainnit.Add(new PosRot(-Vector3.forward * radius + Vector3.right * radius * i / rounds - Vector3.right * radius / 2, Quaternion.LookRotation(Vector3.forward, Vector3.up)));
            sijainnit.Add(new PosRot(Vector3.right * radius + Vector3.forward * radius * i / rounds - Vector3.forward * radius / 2, Quaternion.LookRotation(-Vector3.right, Vector3.up)));
            sijainnit.Add(new PosRot(-Vector3.right * radius + Vector3.forward * radius * i / rounds - Vector3.forward * radius / 2, Quaternion.LookRotation(Vector3.right, Vector3.up)));
            }
        }

    /// <summary>
    /// Steps through the shuffled points in order and wraps back to the first after the last.
    /// </summary>
    void SquareSpawn () {
        Vector3 newPos = player.position + sijainnit[index].pos;
		newPos.y = heightPosFix;
        Instantiate(enemyType, newPos, sijainnit[index].rot);
        index++;
        if (index >= sijainnit.Count) {
            index = 0;
            }
        }

    /// <summary>
    /// Fisher–Yates shuffle. Random.Range with integers excludes the upper bound, so randomIndex
    /// stays within the list.
    /// </summary>
    void shuffle () {
        for (int i = 0; i < sijainnit.Count; i++) {
            PosRot temp = sijainnit[i];
            int randomIndex = Random.Range(i, sijainnit.Count);
            sijainnit [i] = sijainnit[randomIndex];
            sijainnit[randomIndex] = temp;
            }
        }
    }
