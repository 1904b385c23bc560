/*
 * Drives an enemy car that heads toward a target Transform, usually the player. Update runs Ctrl,
 * which adjusts grip, the velocity direction and speed, then tilts the visible body and sets the
 * brake lights; FixedUpdate applies the velocity and, unless rattilukko is set, turns the car
 * toward the target. Rotate writes steerAngle and Ctrl reads it one frame later to choose how much
 * the car slides. Sladitus, Hidaste and ExternalModifier start timed changes to grip or speed.
 * Falling below -5 sets bump, which stops both update paths until the next enable.
 */
using UnityEngine;

public class CopAI : MonoBehaviour {
    private Rigidbody rb;
    public Transform target;
    public float rotSpeed = 4.0f;
	[SerializeField] private bool grounded = true;
	private Vector3 curVel = Vector3.zero;
	public float speed = 11.3f;
	public float sideFriction = 0.8f;
	private float friction = 1.9f;
	private float acceleration = 1.1f;
	private float deceleration = 0.14f;
	public float turnSpeed = 4.65f;
	private int angleLimit = 185;
	public bool skid = true;
	private float frictionModifier = 1.0f;
	public float minFriction = 0.5f;
	private bool bump;
	private float tiltSpeed = 2.0f;
	private float tiltAngle = 10.0f;
	private float ratinkaanto = 20.0f;
	private bool smoothTurn;
	private float initFriction;
	private float turnAngle;
	public Transform carBody;
	public Renderer[] brakeLights;
	private int rotModifier = 1;
	public bool useGravity = false;
	private Vector3 wantedEuler;
	private float steer;
	public float steerAngle;
	private float lastTurnValue;
	private float vaisto;
	private int vaistoSuunta = 1;
	private Vector3 vaistoSuuntaVector3 = Vector3.one;
	private bool obstacleAhead;
	private float sladitusEndTime;
	private float sladitusDuration = 0.5f;
	private float stickyEndTime;
	private bool externalEffect;
	private bool triggerEntered;
	public bool rattilukko;

	/// <summary>
	/// Records the starting friction as the value grip recovers to, and caps sideFriction at it so
	/// sliding never gives more grip than normal driving.
	/// </summary>
	void Start () {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = useGravity;
        initFriction = friction;
        if ( sideFriction > friction) {
            sideFriction = friction;
            }
		}
	
	/// <summary>
	/// Resets the car each time it is enabled. The Rigidbody is fetched here too because OnEnable
	/// runs before Start on the first activation. Each enable picks a new slide length between 0.05
	/// and 0.5 seconds.
	/// </summary>
	void OnEnable () {
	    bump = false;
	    sladitusDuration = Random.Range(0.05f, 0.5f);
        if (GameManager.Instance != null && GameManager.Instance.isGameOver()) {
            return;
            }
        if (GameManager.Instance != null) {
            speed = GameManager.Instance.getEnemyInitSpeed();
            }
		if ( GameManager.Instance != null ) {
            target = GameManager.Instance.getPlayerTransform();
			}
		curVel = Vector3.zero;
        if (rb == null) {
            rb = GetComponent<Rigidbody>();
            }
        rb.velocity = curVel;
		}

    public void UpdateTarget(Transform nextTarget) {
        target = nextTarget;
        }
	
	/// <summary>
	/// At game over the configured gravity setting is restored, because Ctrl turns gravity on while
	/// the car is in the air.
	/// </summary>
	void Update () {
        if (GameManager.Instance.isGameOver()) {
            rb.useGravity = useGravity;
            return;
            }
		if ( !GameManager.Instance.isGameStarted() ) {
			return;
			}
		Ctrl();
		Tilting();
		BrakeLights(skid);
		}
	
	/// <summary>
	/// Airborne, bumped or idle cars skip this, so physics alone moves them and their velocity is
	/// not overwritten.
	/// </summary>
	void FixedUpdate () {
		if ( bump || !grounded || GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted()) {
			return;
			}
		Drive();
		if ( !rattilukko ) {
		    Rotate();
            }
		}
	
	/// <summary>
	/// curVel settles near forward times friction, so with friction 1.9 and speed 11.3 the car
	/// moves at about 21.5 units per second.
	/// </summary>
	void Drive () {
		rb.velocity = curVel * speed;
		}
	
	void Ctrl () {
		if ( bump ) {
			return;
			}
		// The car counts as grounded only at a height of 1 unit or less.
		grounded = transform.position.y <= 1;
        // While Sladitus is active, grip drifts toward sideFriction at a rate set by this car's
        // random slide length.
        if (isSlippery()) {
            friction = Mathf.Lerp(friction, sideFriction, Time.deltaTime * sladitusDuration * 2);
            }
        else {
            float angle = Vector3.Angle(curVel, transform.forward);
            // steerAngle is the angle between the travel direction and the nose. Above 30 degrees
            // the grip multiplier falls toward minFriction. From 10 to 30 degrees the car skids,
            // unless an external effect is running. At 10 degrees or less grip recovers and
            // skidding stops.
            if (steerAngle > 30.0f) {
                frictionModifier = Mathf.Lerp(frictionModifier, minFriction, Time.deltaTime * 2.0f);
                }
            else if (steerAngle > 10.0f) {
                if (!externalEffect) {
                    skid = true;
                    }
                if (angle < angleLimit && angle > -angleLimit) {
                    friction = Mathf.Lerp(friction, sideFriction, Time.deltaTime * deceleration);
                    }
                else {
                    friction = Mathf.Lerp(friction, initFriction, Time.deltaTime * acceleration);
                    }
                }
            else {
                frictionModifier = Mathf.Lerp(frictionModifier, 1.0f, Time.deltaTime * 2.0f);
                skid = false;
                friction = Mathf.Lerp(friction, initFriction, Time.deltaTime * acceleration);
                }
            }
		if (grounded) {
			// Accelerate when car is grounded:
			Vector3 newVel = transform.forward * friction;
			// The blend factor is friction squared times deltaTime times the modifier. With
			// friction 1.9, modifier 1 and a 0.02 second frame it is about 0.072, so lower grip
			// makes the velocity follow the nose more slowly and the car slides.
			curVel = Vector3.Lerp(curVel, newVel, friction * friction * Time.deltaTime * frictionModifier);
                // Speed target: zero while Hidaste is active; the enemy start speed while
                // skidding; otherwise a slow climb toward the enemy top speed.
                if (isSticky()) {
                    speed = Mathf.Lerp(speed, 0, Time.deltaTime * 3);
                    }
                else if (skid) {
				    speed = Mathf.Lerp(speed, GameManager.Instance.getEnemyInitSpeed(), Time.deltaTime * acceleration);
				    }
                else {
                    speed = Mathf.Lerp(speed, GameManager.Instance.getEnemyTopSpeed(), Time.deltaTime * 0.25f);
                    }
			}
		else {
			// Decelerate when car is in the air:
			speed = Mathf.Lerp (speed, 0, Time.deltaTime * deceleration);
			// Turns gravity on so an airborne car falls; Update resets it at game over and
			// OnEnable does not.
			rb.useGravity = true;
			}
        // bump stays set until OnEnable clears it, so a car that falls off is frozen from then on.
        if (transform.position.y < -5) {
			Bump();
			}
		}

    bool isSticky() {
        if (Time.time < stickyEndTime) {
            return true;
            }
        else {
            return false;
            }
        }

    bool isSlippery() {
        if (Time.time < sladitusEndTime) {
            return true;
            }
        else {
            return false;
            }
        }

    /// <summary>
    /// Each call restarts the slippery window at the current time, so calls in a row extend it
    /// rather than stack.
    /// </summary>
    public void Sladitus() {
        sladitusEndTime = Time.time + sladitusDuration;
        }

    /// <summary>
    /// Each call sets a one-second sticky window that starts at the current time.
    /// </summary>
    public void Hidaste() {
        stickyEndTime = Time.time + 1;
        }

	/// <summary>
	/// Turns only around the vertical axis toward the target, so target must be set. steer eases
	/// toward +1 or -1 depending on whether the yaw went up or down since the last step, and toward
	/// 0 when it is unchanged.
	/// </summary>
	void Rotate () {
        Quaternion targetRot = Quaternion.LookRotation(target.position - transform.position);
        wantedEuler = targetRot.eulerAngles;
        wantedEuler.x = 0.0f;
        wantedEuler.z = 0.0f;
        targetRot = Quaternion.Euler(wantedEuler);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * rotSpeed);
        if ( transform.localEulerAngles.y > lastTurnValue ) {
            steer = Mathf.Lerp(steer, 1.0f, Time.deltaTime);
            }
        else if ( transform.localEulerAngles.y < lastTurnValue ) {
            steer = Mathf.Lerp(steer, -1.0f, Time.deltaTime);
            }
        else {
            steer = Mathf.Lerp(steer, 0.0f, Time.deltaTime * 5.0f);
            }
        steerAngle = Vector3.Angle(curVel, transform.forward);
        lastTurnValue = transform.localEulerAngles.y;
        // Clears pitch and roll on the root so contacts cannot tip it; the visible lean is applied
        // only to carBody.
        transform.localEulerAngles = new Vector3(0, lastTurnValue, 0);
        }

	/// <summary>
	/// The body leans by steer times tiltAngle, so a steer of 0.5 gives 5 degrees. At game over the
	/// lean eases back to level.
	/// </summary>
	public void Tilting () {
		float tiltAroundX = 0.0f;
		float tiltAroundZ = steer * tiltAngle;
		if (GameManager.Instance.isGameOver()) {
            tiltAroundZ = 0;
            }
		Quaternion finalRotation = Quaternion.Euler (tiltAroundX, 0, tiltAroundZ);
		if ( carBody ) {
			carBody.localRotation = Quaternion.Slerp(carBody.localRotation, finalRotation, Time.deltaTime * 2.5f * tiltSpeed);
			}
		}

	void Bump () {
		bump = true;
		}
	
	/// <summary>
	/// Every renderer in brakeLights is shown while the car is skidding and hidden otherwise.
	/// </summary>
	void BrakeLights (bool status) {
		for ( int i = 0; i < brakeLights.Length; i++) {
			brakeLights[i].enabled = status;
			}
		}

    /// <summary>
    /// CancelInvoke drops any pending restore, so only the latest call's timer resets friction.
    /// Ctrl keeps blending friction each frame, so the value set here is a starting point rather
    /// than a fixed hold.
    /// </summary>
    public void ExternalModifier(float modifiedFriction, float endTime) {
        friction = modifiedFriction;
        externalEffect = true;
        CancelInvoke();
        Invoke("EndExternalEffects", endTime);
        }

    void EndExternalEffects() {
        friction = initFriction;
        externalEffect = false;
        }
	}
