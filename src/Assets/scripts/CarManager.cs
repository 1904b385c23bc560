/*
 * Holds the player car's handling values as a singleton that survives scene loads, and eases them
 * every frame: Update pulls speed, frictionModifier and rotModifier toward handbrake or release
 * targets, while other code calls ManualGrip, Sladitus and Pito to move friction between
 * sideFriction and initFriction. Preset copies one of the fixed handling sets into the fields,
 * re-derives the targets initSpeed, minSpeed and initFriction, reports an enemy speed to
 * GameManager and restarts the special tile timer. ExternalModifier scales friction for a limited
 * time through Invoke. CarRecordData pairs a position with a rotation.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class CarManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake.
    /// </summary>
    public static CarManager Instance;
    /// <summary>
    /// Targets captured from the active handling set: speed eases back to initSpeed, the handbrake
    /// eases it down to minSpeed, and friction is restored toward or up to initFriction.
    /// </summary>
    private float initSpeed;
    private float minSpeed;
    private float initFriction;
    public float speed = 11.3f;
    /// <summary>
    /// Lowest friction: Sladitus eases toward it and ManualGrip never clamps below it.
    /// </summary>
    private float sideFriction = 0.95f;
    public float friction = 2f;
    /// <summary>
    /// Used as Lerp rate factors scaled by Time.deltaTime, so larger values move speed and friction
    /// faster toward their targets.
    /// </summary>
    private float acceleration = 1.1f;
    private float deceleration = 0.14f;
    public float turnSpeed = 4.65f;
	public int angleLimit = 160;
	/// <summary>
	/// Eased toward minfrictionModifier while the handbrake is held and back to 1 otherwise.
	/// </summary>
	public float frictionModifier = 1f;
	private float minfrictionModifier = 0.5f;
    /// <summary>
    /// Eased toward minRotModifier while the handbrake is held and back to 1 otherwise.
    /// </summary>
    public float rotModifier = 1f;
	private float minRotModifier = 0.1f;
	public float accel;
	public int rotConstant = 30;
	public float turbo = 1f;
	private float turnAngle;
    public int editorTileTime = 2;
	/// <summary>
	/// Copied into turbo by Turbo and returned by maxTurbo; each handling set gives its own value.
	/// </summary>
	private float carTurbo = 1.3f;
	public float tiltSpeed = 3.65f;
	public float tiltAngle = 19f;
	/// <summary>
	/// Set by EnterDeveloperMode; makes Preset force a special rate of 2 seconds.
	/// </summary>
	private bool useInGameCheat;
	[Header("Play in Editor")]
	public bool useEditorCheat;
	/// <summary>
	/// While externalEffect is set, Sladitus and Pito multiply friction by externalFriction after
	/// each ease; EndExternalEffects puts the factor back to 1.
	/// </summary>
	private bool externalEffect;
    private float externalFriction = 1f;

    /// <summary>
    /// Seconds between special tiles, indexed by the id passed to Preset; ids 0 to 38 have an entry
    /// and any higher id falls back to 20.
    /// </summary>
    private int[] specialRates = new int[] { 17, 17, 12, 17, 16, 12, 17, 14, 17, 15, 16, 10, 13, 16, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 13, 13, 13, 13, 13, 14, 14, 14, 14, 11 };

    /// <summary>
    /// Time.time after which isSpecialAvailable reports true; starts at 20 until SetSpecialRate or
    /// UpdateSpecialTileAt moves it.
    /// </summary>
    private float specialTileAt = 20f;
    public int specialTileRate = 20;
    public float maxFriction() {return initFriction;}
	public float maxTurbo(){return carTurbo;}
    
    /// <summary>
    /// Keeps the first instance as Instance; a later copy destroys its own GameObject.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }	

	private void Start() 
	{		
		// Captures the starting values as targets; a Preset call replaces them with its own set.
		// minSpeed is three quarters of initSpeed, for example 11.3 gives 8.475.
		initFriction = CarManager.Instance.friction;
		initSpeed = speed;
		minSpeed = initSpeed * 0.75f;
		// Clears any external factor and lifts friction to initFriction if it is below.
		EndExternalEffects();
	}	
	
	private void Update()
	{			
		// Lerp moves by the gap times Time.deltaTime times the rate, so at 60 frames per second
		// with the OG set (11.3 toward 8.475, rate 0.14) speed drops by about 0.0066 in the first
		// frame and less as the gap shrinks.
		if(Handbrake())
		{			
			// The rate here is frictionModifier itself, so this ease slows as the modifier falls
			// toward its minimum.
			frictionModifier = Mathf.Lerp(frictionModifier, minfrictionModifier, Time.deltaTime * frictionModifier);
			rotModifier = Mathf.Lerp(rotModifier, minRotModifier, Time.deltaTime * 0.2f);			
			speed = Mathf.Lerp(speed,minSpeed,Time.deltaTime * deceleration);			
		}
		else
		{
			// Release eases both modifiers back to 1 at rate 5, much faster than the handbrake
			// lowers them.
			frictionModifier = Mathf.Lerp(frictionModifier, 1f, Time.deltaTime * 5f);			
			rotModifier = Mathf.Lerp(rotModifier, 1f, Time.deltaTime * 5f);			
			// Below initSpeed, speed eases back up by acceleration; at or above it, for example
			// after a preset lowered initSpeed, it is set to initSpeed at once.
			if(speed < initSpeed)			
				speed = Mathf.Lerp(speed,initSpeed,Time.deltaTime * acceleration);			
			else
				speed = initSpeed;
		}
	}
	
	/// <summary>
	/// Raises friction and frictionModifier linearly by Time.deltaTime per call rather than easing,
	/// and only while each is below its maximum. With initFriction 2, friction 1.5 and a 0.02
	/// second frame, friction becomes 1.52; the clamp keeps it within sideFriction to initFriction.
	/// </summary>
	public void ManualGrip()
	{
		if(friction < initFriction)
		{
			friction += Time.deltaTime;		
			friction = Mathf.Clamp(friction, sideFriction, initFriction);			
		}
		if(frictionModifier < 1f)
		{
			frictionModifier += Time.deltaTime;
			frictionModifier = Mathf.Clamp(frictionModifier, minfrictionModifier, 1f);			
		}
	}

	/// <summary>
	/// Eases friction down toward sideFriction at the deceleration rate. The external factor is
	/// applied after the ease on every call, so with a factor below 1 friction keeps shrinking
	/// frame after frame and can go under sideFriction.
	/// </summary>
	public void Sladitus()
	{
		friction = Mathf.Lerp(friction, sideFriction, Time.deltaTime * deceleration);
		if(externalEffect)
			friction *= externalFriction;
	}

	/// <summary>
	/// Eases friction up toward initFriction at the acceleration rate; the external factor is then
	/// multiplied in on each call, as in Sladitus.
	/// </summary>
	public void Pito()
	{
		friction = Mathf.Lerp(friction, initFriction, Time.deltaTime * acceleration);		
		if(externalEffect)
			friction *= externalFriction;
	}

	/// <summary>
	/// Counts as held when exactly two touches are on screen or the Handbrake input button is down;
	/// three touches do not count.
	/// </summary>
	public bool Handbrake()
	{
		if(Input.touchCount == 2 || Input.GetButton("Handbrake"))
			return true;
		return false;
	}

	/// <summary>
	/// Nothing in this class sets turbo back to 1.
	/// </summary>
	public void Turbo()
	{
		turbo = carTurbo;
	}

    /// <summary>
    /// Loads the handling set for a car id, then its special tile rate. Several ids share one set,
    /// for example 1, 20, 28, 30, 33, 36 and 39 all load PresetMuscle, and any id above 43 loads
    /// PresetOG.
    /// </summary>
    public void Preset(int id)
	{
		MyDebug.Log("Preset " + id);
	    if(id == 0)
		{
			PresetOG();
		}
		else if(id == 1)
		{
			PresetMuscle();
		}
		else if(id == 2)
		{
			PresetHearse();
		}
		else if(id == 3)
		{
			PresetSedan();
		}
		else if(id == 4)
		{
			PresetRickshaw();
		}
		else if(id == 5)
		{
			PresetGroovebus();
		}
		else if(id == 6)
		{
			PresetRally();
		}
		else if(id == 7)
		{
			PresetPickup();
		}
		else if(id == 8)
		{
			PresetCoupe();
		}
		else if(id == 9)
		{
			PresetHeavyVan();
		}
		else if(id == 10)
		{
			PresetMega();
		}
		else if(id == 11)
		{
			PresetRV();
		}
		else if(id == 12)
		{
			PresetScrap();
		}
		else if(id == 13)
		{
			PresetSuper();
		}
		else if(id == 14)
		{
			PresetSuv();
		}
		else if(id == 15)
		{
			PresetTruck();
		}
		else if(id == 16)
		{
			PresetBeast();
		}
		else if(id == 17)
		{
			PresetTruck();
		}
		else if(id == 18)
		{
			PresetMega();
		}
		else if(id == 19)
		{
			PresetMega();
		}
		else if(id == 20)
		{
			PresetMuscle();
		}
		else if(id == 21)
		{
			PresetScrap();
		}
		else if(id == 22)
		{
			PresetOG();
		}
		else if(id == 23)
		{
			PresetHearse();
		}
		else if(id == 24)
		{
			PresetScrap();
		}
		else if(id == 25)
		{
			PresetHeavyVan();
		}
		else if(id == 26)
		{
			PresetHearse();
		}
		else if(id == 27)
		{
			PresetCoupe();
		}
		else if(id == 28)
		{
			PresetMuscle();
		}	
		else if(id == 29)
		{
			PresetHeavyVan();
		}
		else if(id == 30)
		{
			PresetMuscle();
		}
		else if(id == 31)
		{
			PresetHeavyVan();
		}
		else if(id == 32)
		{
			PresetScrap();
		}
		else if(id == 33)
		{
			PresetMuscle();
		}			
		else if(id == 34)
		{
			PresetPickup();
		}
		else if(id == 35)
		{
			PresetSuv();
		}
		else if(id == 36)
		{
			PresetMuscle();
		}
		else if(id == 37)
		{
			PresetGroovebus();
		}
		else if(id == 38)
		{
			PresetTruck();
		}
		else if(id == 39)
		{
			PresetMuscle();
		}
		else if(id == 40)
		{
			PresetScrap();
		}
		else if(id == 41)
		{
			PresetOG();
		}	
		else if(id == 42)
		{
			PresetSuper();
		}	
		else if(id == 43)
		{
			PresetGroovebus();
		}	
		else
		{
			PresetOG();
		}

		// Ids with a table entry use it, for example id 2 gives 12 seconds; others use 20.
		// SetSpecialRate also restarts the timer from the current time.
		if(id < specialRates.Length)
			SetSpecialRate(specialRates[id]);
		else
			SetSpecialRate(20);

		// Developer mode overrides whatever rate was chosen above, so this must stay after it.
		if(useInGameCheat)
			SetSpecialRate(2);		
    }

    public bool isSpecialAvailable()
    {
    	return Time.time > specialTileAt;
    }

    public void EnterDeveloperMode()
    {
    	MyDebug.Log("Enter Developer Mode");
    	useInGameCheat = true;
    }

    /// <summary>
    /// Restarts the wait from now without changing the rate.
    /// </summary>
    public void UpdateSpecialTileAt()
    {
    	specialTileAt = Time.time + specialTileRate;
    }

    /// <summary>
    /// Stores the rate and restarts the wait: at Time.time 5 with rate 17, isSpecialAvailable turns
    /// true after 22.
    /// </summary>
    public void SetSpecialRate(int wantedRate)
    {
        specialTileRate = wantedRate;
        specialTileAt = Time.time + specialTileRate;
    }

    /// <summary>
    /// Each Preset method overwrites the handling values and re-derives initSpeed, minSpeed and
    /// initFriction from them, so Update and the friction methods aim at the new car at once;
    /// frictionModifier, rotModifier and turbo keep their current values. The enemy speed is sent
    /// only when a GameManager instance exists.
    /// </summary>
    public void PresetOG()
    {
        speed = 11.3f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.75f;
        friction = 2f;
        initFriction = friction;
        sideFriction = 0.95f;
        acceleration = 1.1f;
        deceleration = 0.14f;
        turnSpeed = 4.65f;
        angleLimit = 160;
        carTurbo = 1.3f;
		minfrictionModifier = 0.5f;
		minRotModifier = 0.1f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(11.31f);
			
		}		
    }

    public void PresetMuscle()
    {
        speed = 12.9f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.76f;
        friction = 2.2f;
        initFriction = friction;
        sideFriction = 1f;
        acceleration = 5f;
        deceleration = 0.6f;
        turnSpeed = 5f;
        angleLimit = 60;
        carTurbo = 1.3f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.2f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(13f);
			
		}
    }

    /// <summary>
    /// Same values as PresetTruck except carTurbo 1.35 and enemy speed 9.32.
    /// </summary>
    public void PresetHearse()
    {
        speed = 10f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.8f;
        friction = 2.3f;
        initFriction = friction;
        sideFriction = 1.1f;
        acceleration = 1.6f;
        deceleration = 0.25f;
        turnSpeed = 4.15f;
        angleLimit = 90;
        carTurbo = 1.35f;
		minfrictionModifier = 0.7f;
		minRotModifier = 0.3f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(9.32f);
			
		}	
    }

    public void PresetGroovebus()
    {
        speed = 10.5f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;
        initFriction = friction;
        sideFriction = 0.8f;
        acceleration = 3f;
        deceleration = 0.5f;
        turnSpeed = 4.67f;
        angleLimit = 100;
        carTurbo = 1.39f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.5f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(9.8f);
			
		}
    }

    /// <summary>
    /// Deceleration 4 makes Sladitus and the handbrake ease far faster than in the other sets.
    /// </summary>
    public void PresetRickshaw()
    {
        speed = 12f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2f;        
        initFriction = friction;
        sideFriction = 1.8f;
        acceleration = 1.4f;
        deceleration = 4f;
        turnSpeed = 7f;
        angleLimit = 140;
        carTurbo = 1.25f;
		minfrictionModifier = 0.5f;
		minRotModifier = 0.1f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(12.5f);
			
		}
    }

    /// <summary>
    /// Keeps 86 percent of speed under the handbrake, 12.5 times 0.86 giving 10.75, the smallest
    /// slowdown of the sets.
    /// </summary>
    public void PresetSedan()
    {
		speed = 12.5f;
		initSpeed = speed;
		minSpeed = initSpeed * 0.86f;
		friction = 2.2f;        
		initFriction = friction;
		sideFriction = 1.6f;
		acceleration = 5f;
		deceleration = 1.5f;
		turnSpeed = 5f;
		angleLimit = 60;
		carTurbo = 1.3f;
		minfrictionModifier = 0.7f;
		minRotModifier = 0.15f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(12.9f);
			
		}
    }

    public void PresetRally()
    {
	    speed = 13f;
	    initSpeed = speed;
	    minSpeed = initSpeed * 0.85f;
	    friction = 2.8f;
	    initFriction = friction;
	    sideFriction = 1.15f;
	    acceleration = 2f;
	    deceleration = 0.85f;
	    turnSpeed = 4.8f;
	    angleLimit = 100;
	    carTurbo = 1.32f;
		minfrictionModifier = 0.5f;
		minRotModifier = 0.2f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(13f);
			
		}
    }

    /// <summary>
    /// Same values as PresetHeavyVan, PresetRV and PresetSuv.
    /// </summary>
    public void PresetPickup()
    {
        speed = 10.6f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;
        initFriction = friction;
        sideFriction = 0.9f;
        acceleration = 3f;
        deceleration = 0.5f;
        turnSpeed = 4.67f;
        angleLimit = 100;
        carTurbo = 1.39f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.4f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(10f);
			
		}	
    }

    public void PresetCoupe()
    {
        speed = 12.2f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.72f;
        friction = 2.18f;
        initFriction = friction;
        sideFriction = 1f;
        acceleration = 4.8f;
        deceleration = 0.49f;
        turnSpeed = 5f;
        angleLimit = 60;
        carTurbo = 1.3f;        
		minfrictionModifier = 0.6f;
		minRotModifier = 0.2f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(12.9f);
			
		}	
    }

    public void PresetHeavyVan()
    {
        speed = 10.6f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;
        initFriction = friction;
        sideFriction = 0.9f;
        acceleration = 3f;
        deceleration = 0.5f;
        turnSpeed = 4.67f;
        angleLimit = 100;
        carTurbo = 1.39f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.4f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(10f);
			
		}	
    }

    /// <summary>
    /// Matches PresetOG apart from speed 11.31 and carTurbo 1.4.
    /// </summary>
    public void PresetMega()
    {
        speed = 11.31f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.75f;
        friction = 2f;
        initFriction = friction;
        sideFriction = 0.95f;
        acceleration = 1.1f;
        deceleration = 0.14f;
        turnSpeed = 4.65f;
        angleLimit = 160;
        carTurbo = 1.4f;
		minfrictionModifier = 0.5f;
		minRotModifier = 0.1f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(11.31f);
			
		}	
    }

    public void PresetRV()
    {
        speed = 10.6f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;
        initFriction = friction;
        sideFriction = 0.9f;
        acceleration = 3f;
        deceleration = 0.5f;
        turnSpeed = 4.67f;
        angleLimit = 100;
        carTurbo = 1.39f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.4f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(10f);
			
		}
    }

    /// <summary>
    /// Identical to PresetOG.
    /// </summary>
    public void PresetScrap()
    {
        speed = 11.3f; 
        initSpeed = speed;
        minSpeed = initSpeed * 0.75f;
        friction = 2f;
        initFriction = friction;
        sideFriction = 0.95f;
        acceleration = 1.1f;
        deceleration = 0.14f;
        turnSpeed = 4.65f;
        angleLimit = 160;
        carTurbo = 1.3f;
		minfrictionModifier = 0.5f;
		minRotModifier = 0.1f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(11.31f);
			
		}	
    }

    /// <summary>
    /// Identical to PresetMuscle.
    /// </summary>
    public void PresetSuper()
    {
        speed = 12.9f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.76f;
        friction = 2.2f;
        initFriction = friction;
        sideFriction = 1f;
        acceleration = 5f;
        deceleration = 0.6f;
        turnSpeed = 5f;
        angleLimit = 60;
        carTurbo = 1.3f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.2f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(13f);
			
		}
    }

    public void PresetSuv()
    {
        speed = 10.6f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;
        initFriction = friction;
        sideFriction = 0.9f;
        acceleration = 3f;
        deceleration = 0.5f;
        turnSpeed = 4.67f;
        angleLimit = 100;
        carTurbo = 1.39f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.4f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(10f);			
		}
    }

    public void PresetTruck()
    {
        speed = 10f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.8f;
        friction = 2.3f;
        initFriction = friction;
        sideFriction = 1.1f;
        acceleration = 1.6f;
        deceleration = 0.25f;
        turnSpeed = 4.15f;
        angleLimit = 90;
        carTurbo = 1.36f;
		minfrictionModifier = 0.7f;
		minRotModifier = 0.3f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(9.31f);			
		}
    }

    /// <summary>
    /// carTurbo 1.45 is the highest of the sets.
    /// </summary>
    public void PresetBeast()
    {
        speed = 11f;
        initSpeed = speed;
        minSpeed = initSpeed * 0.7f;
        friction = 2.1f;        
        initFriction = friction;
        sideFriction = 0.9f;
        acceleration = 2.9f;
        deceleration = 0.4f;
        turnSpeed = 4.7f;
        angleLimit = 110;
        carTurbo = 1.45f;
		minfrictionModifier = 0.6f;
		minRotModifier = 0.4f;
		if(GameManager.Instance != null)
		{
			GameManager.Instance.setEnemyInitSpeed(10.2f);
			
		}
    }

	/// <summary>
	/// Starts a timed friction factor. CancelInvoke drops every pending Invoke on this component,
	/// so a new call replaces the old end time: calling with 3 seconds, then again after 1 second
	/// with 4 seconds, ends the effect 5 seconds after the first call.
	/// </summary>
	public void ExternalModifier(float modifiedFriction, float endTime)
	{
		externalFriction = modifiedFriction;
		externalEffect = true;
		CancelInvoke();
		Invoke("EndExternalEffects", endTime);
	}

	/// <summary>
	/// Also called from Start. Friction is raised to initFriction when below it; higher friction is
	/// left as is.
	/// </summary>
	private void EndExternalEffects()
	{
		externalFriction = 1.0f;
		externalEffect = false;
		if(friction < initFriction)
		{
			friction = initFriction;
		}
	}

	public bool isExternalEffect()
	{
		return externalEffect;
	}
}

/// <summary>
/// Marked Serializable so its public position and rotation fields can be serialized together.
/// </summary>
[System.Serializable]
public class CarRecordData {
    public Vector3 pos;
    public Quaternion rot;
    public CarRecordData(Vector3 p, Quaternion r) {
        pos = p;
        rot = r;
    }
}
