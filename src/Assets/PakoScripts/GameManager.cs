/*
 * Runs a chase round in a Unity scene, and the menus around it, from one persistent singleton.
 * Awake reads saved preferences to pick the title menu, the car panel, the reward panel or an
 * immediate GameStart. GameStart resets round state and spawns the spawners, the item pool and a
 * delayed beach ball. Each Update handles Cancel and Submit input, camera zoom, the item timer,
 * bullet time, distance, milestones and the HUD, gated by the gameStarted and gameOver flags.
 * Other components feed events in through public methods such as CarCrash, ItemPicked, SpawnItem
 * and AddEnemy. GameOver stores records and reports scores, achievements and analytics, and
 * Restart or ChangeScene loads a scene and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Both static fields point at the first GameManager that reaches Awake with the general managers
/// loaded, and Time.timeScale is written by the menu panels, bullet time, item activation and
/// GameOver.
/// </summary>
public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake when empty; a later GameManager that finds another one here destroys its own
	/// game object.
	/// </summary>
	public static GameManager Instance;
	public bool devMode = false;//dev settings
	
	/// <summary>
	/// menuPhase selects what the Cancel button does in CancelButton; the panel methods keep it
	/// current through ChangeMenu.
	/// </summary>
	public enum MenuPhase {Title, Options, Car, Stage, Game, Paused}
	public MenuPhase menuPhase;
	
	/// <summary>
	/// Only records and logs the phase; the callers, such as PauseMenu and OptionsMenu, show and
	/// hide the panels.
	/// </summary>
	public void ChangeMenu(MenuPhase to) {
		
		menuPhase = to;
		Debug.Log("<color=#ff6600>Menu navigated to:</color> "+to.ToString());
		
	}
	
	public CarsSubMenu carsSubMenu;
	
	/// <summary>
	/// Assigned in Awake only while still empty, separately from Instance.
	/// </summary>
	public static GameManager gmInstance;//fallback if something is not working in awake
	public GameObject spawners;
	/// <summary>
	/// Guards CreateItems so the item list is built and shuffled once per GameManager, even though
	/// GameStart calls it each round.
	/// </summary>
	private bool itemsCreated = false;
	private bool gameStarted = false;
	private bool gameOver = false;
	public bool useEnemies = true;
	public bool useItems = true;
	/// <summary>
	/// Scene loaded by Awake when the general managers are not yet present.
	/// </summary>
	public string splashscreen = "splash";


	public Transform respawn;
	public GameObject[] playerCars;
	public GameObject[] enemyCars;
	public Transform player;
	private Rigidbody playerRb;
	private MyCollision playerCol;
	
	public GameObject mainMenu;
	public GameObject gameMenu;
	public GameObject pauseMenu;
	public GameObject optionsMenu;
	public GameObject guideMenu;
	public GameObject rewardMenu;
	public GameObject carsMenu;
	public GameObject carsSmoke;
	public GameObject carsCamera;
	public Transform skidSmokePrefab;
	
	public Transform itemBar;
	public Image itemPickedIcon;
	public Text itemPickedName;
    public Text itemNameTitle;
    public Text specialNameTitle;
    public Text timeStepTitle;
	public Text itemGuide;
    public Text chosenItemNameText;
    public Text comboText;
    public RectTransform comboTransform;
    private Image itemBarRenderer;

    public Image bg;
    public Text[] topLeftTitleRows;
    public RectTransform[] rowPos;
    public RectTransform[] titlePos;
    public Text[] topLeftRows;
    public Text topLeft;
    public Text topCenter;
    public Text rank;
    public Text bustedTitle;
    public Text bustedTime;
    public Text bustedDist;
    public Image[] stars;
	private int carCrashes = 0;
	private float myTime;
	
	public GameObject item;
	public GameObject pickup;
	public GameObject debris;
	public GameObject itemWearOff;
	
	public DroneCtrl drone;
	public GameObject wreckingBall;
	
	public GameObject beachBall;
    private GameObject bBall;
	
    public Follower cameraRig;
	public Camera mainCam;
	public SleekUserSettings cameraPostProcess;
	public Shake cameraShake;
	/// <summary>
	/// Time.time after which the game-over screen accepts restart input; GameOver sets it two
	/// seconds ahead.
	/// </summary>
	private float gameOverDone;
	private int itemsPickedThisRound = 0;
	private bool firstBootDone = false;
	public GameObject pauseButton;
	
	
	private bool newRecord = false;
	private bool awakeDone = false;
	private bool specialEncounterFound = false;
	
	private int icicleSurvived = 0;

	/// <summary>
	/// Special location ids seen this round; GameStart replaces the list, and the ghost and UFO
	/// unlocks check it through playerHasVisited.
	/// </summary>
	private List<string> specialsFound = new List<string>();
	private bool useRadar;
	public List<GameObject> activeEnemies = new List<GameObject>();

	private bool inProgress = false;

	/// <summary>
	/// Star tints for unearned and earned stars in ColorStars.
	/// </summary>
	private Color inactiveCol = new Color(0.05f, 0.05f, 0.05f, 0.7f);
	private Color activeCol = new Color(1.0f, 0.7f, 0.0f, 1.0f);
	
	public Material naMat;

	private float playerDist = 0;
	private float playerTopDist = 0;
	/// <summary>
	/// CallSwat returns true only once carCrashes exceeds this; ScheduleNextSwat moves it to the
	/// current crash count plus swatWave, so starting from 0 crashes the 11th crash triggers it.
	/// </summary>
	private int nextSwatWhenCarsCrashed = 10;
	private int swatWave = 10;
	
	private int adType;

	/// <summary>
	/// Read by enemies through getEnemyTopSpeed; only Developer clamps it, to 11..20.
	/// </summary>
	private float enemyTopSpeed = 16.0f;
	private float enemyInitSpeed = 11.31f;

	/// <summary>
	/// Replaced in Awake by the index of the last quality level, so the VideoFX setting switches
	/// between level 0 and the highest level.
	/// </summary>
	private int maxQuality = 2;
	private int currentQuality = 1;
	private bool paalla = true;

	private bool mainMenuPhase = false;
	private bool levelSelectPhase = false;
	private bool paused = false;
	private bool options = false;
	private bool carsPanel = false;

	private float previousRecord = 0;
	private float previousDistRecord = 0;
	private int previousCrashRecord = 0;

	private bool submitPressed;
	private bool hudDisabled;
	/// <summary>
	/// Flicker state shared by every caller of flickerColor: the color changes at most once every
	/// flickerRate seconds of game time, cycling through flickerColors.
	/// </summary>
	private float nextFlicker = 0;
	private float flickerRate = 0.065f;
	private Color fadeColor = Color.clear;
	private int currCol = 0;
	private Color[] flickerColors = new Color[]
	{
		Color.cyan,
		Color.magenta,
		Color.yellow
	};
	private bool enemyIsClose;
	private float yVelocity = 0;
	private float fovVelocity = 0;
	private float smoothTime = 0.3f;
	/// <summary>
	/// Camera targets recomputed every frame by ScreenOrientation from the general manager's base
	/// values.
	/// </summary>
	private float wantedOrtho = 22;
	private float wantedFov = 23.625f;

	private bool itemActive = false;
	private bool itemPicked = false;
	private float durationMax = 0;
	private float durationLeft = 0;
	private int currentItem = 0;
	/// <summary>
	/// Shuffled bonus items; currentItem indexes into this list, while each BonusItem's own index
	/// picks its effect in ItemSettings.
	/// </summary>
	private List<BonusItem> itemList = new List<BonusItem>();
	private Renderer[] playerRends;
	private Vector2 playerStartPos = new Vector2(0f,0f);
	private Vector2 playerCurPos = new Vector2 (0f,0f);
	private float comboTextHideAt = 0;
	private float itemNameHideAt = 0;	
	private float specialNameHideAt = 0;
	private float timeStepHideAt = 0;
	private string formattedTime = string.Empty;
	/// <summary>
	/// Seconds of tutorial bullet time requested by ItemPicked, before BulletTime scales it.
	/// </summary>
	private float defaultDuration = 3f;

	private bool bulletTime;
	private float bulletTimeEnd;
	/// <summary>
	/// Time scale while bullet time runs; it also shortens bullet time durations in BulletTime and
	/// the slow-motion item's bar in CreateItems.
	/// </summary>
	private float bulletTimeScale = 0.3f;
	/// <summary>
	/// Physics step restored when bullet time ends; UpdateBulletTime scales it down while bullet
	/// time runs.
	/// </summary>
	private float origFixedDeltaTime = 0.02f;
	private float currentTimeScale = 1f;
	private float regularTimeScale = 1f;
	
	private bool pakocalypseMode;
	/// <summary>
	/// Time.time at which the speed boost ends; isSpeedBoost compares against it.
	/// </summary>
	private float speedBoostEnds;
	/// <summary>
	/// BonusItem index of the running timed item, or -1 when none; isItemActive checks it together
	/// with itemActive.
	/// </summary>
	private int currentActiveItem = -1;
	
	public LayerMask weakExplosionMask = ~0;
	public LayerMask strongExplosionMask = ~0;
	
	/// <summary>
	/// With one pooled object, GetPooledItem finds at most one free item, so at most one spawned
	/// item is out at a time.
	/// </summary>
	private int pooledAmount = 1;
	private List<GameObject> pooledItems;
	private bool busy;
	/// <summary>
	/// SpawnItem does nothing before this time; picking, spawning and activating an item each push
	/// it five seconds ahead.
	/// </summary>
	private float nextItemPossibleAt = 0;
	
	private bool amok = false;
	
	/// <summary>
	/// Combo state for CarCrash: crashes chain while each comes within comboTimeWindow seconds of
	/// the last and within sqrt(comboSpace) = 8 units of it on the ground plane.
	/// </summary>
	private float comboTime = 0;
	private float comboTimeWindow = 0.9f;
	private float comboSpace = 64f;//8*8
	private Vector2 previousDeathPos2D = Vector2.zero; 
	private int comboCount = 1;
	private int highestCombo = 1;
	private int totalBallHits = 0;
	private bool wreckingBallHitting = false;
	
	public Material godMat;
	private bool removeEnemies = false;
	
	public Texture2D[] maalit;
	
	/// <summary>
	/// One flag per time milestone (30, 60, 90, 120, 150, 180 seconds) so SubGoals fires each only
	/// once.
	/// </summary>
	private bool[] notifiers = new bool[6];
	
	private List<Transform> enemiesUnderAttack = new List<Transform>();
	private int crashedUfos = 0;
	private int releasedGhosts = 0;
	
	/// <summary>
	/// Set by SetThunderTarget; getThunderTarget falls back to Vector3.zero when none is available.
	/// </summary>
	private Transform thunderTarget;
	private bool thunderTargetAvailable = false;
	
	
	
	public void Awake () {//without this, the game would never load if you're starting from game-scene
		// When this scene starts without the general managers, the splash scene is loaded and this
		// component disabled before anything below reads GeneralManager.Instance.
		if (GeneralManager.Instance == null) {
			MySceneLoader.LoadLevel(splashscreen);
			enabled = false;//no Start or Update without the managers, the splash brings them
            return;
        }
     
        if (gmInstance == null)
            gmInstance = this;

        if (Instance == null) {
			Instance = this;
		}
		else if (Instance != this) {
			
			MyDebug.Log("<color=#ff8800>Removing extra GM</color>");
			Destroy(gameObject);
			
		}
		
		// Survives scene loads; Restart and ChangeScene destroy it explicitly when leaving.
		DontDestroyOnLoad(gameObject);
		
		// ClosePanels runs first so every panel starts hidden before a branch below opens one.
		ClosePanels();
		ScreenOrientation();
		GeneralManager.Instance.CheckCurrentCarUnlockStatus();
		// An out-of-range saved car index falls back to the first car, e.g. index 7 with five cars
		// selects car 0.
		int playerIndex = GeneralManager.Instance.getCurrentCarIndex();
		if ((playerIndex < 0) || (playerIndex >= playerCars.Length))
			playerIndex = 0;
		CreatePlayer(playerCars[playerIndex]);
		CarManager.Instance.Preset(playerIndex);
		
		if (useEnemies)
			CreateFirstEnemy(enemyCars[0]);
			
		// Starting screen, in priority order: a pending unlock opens the car panel on the unlocked
		// entry; a missing FirstBootDone (or one below 1) opens the title menu; a pending reward
		// opens the reward panel; otherwise play starts at once. Each branch deletes the key it
		// used so the next load can take another path.
		if (PlayerPrefs.HasKey("UnlockedSomething")) {
			// MainMenu(true) must come first because CarsMenu returns early unless mainMenuPhase
			// is set.
			MainMenu(true);
			GeneralManager.Instance.selectCar(PlayerPrefs.GetString("UnlockedSomething"));
			HotSwapToSelected();
			CarsMenu(true);
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.StopMusic();
                SoundManager.Instance.ChangeTrack();
                SoundManager.Instance.PlayMenuMusic();
            }
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		else {
			if(!PlayerPrefs.HasKey("FirstBootDone") || (PlayerPrefs.GetInt("FirstBootDone") < 1)){
			
				if (SoundManager.Instance != null) {
					SoundManager.Instance.StopMusic();
					SoundManager.Instance.PlayMenuMusic();
				}
				
				if (PlayerPrefs.HasKey("UnlockedSomething")) {
					PlayerPrefs.DeleteKey("UnlockedSomething");
				}
				
				MainMenu(true);
			}
			else {
				if (PlayerPrefs.HasKey("UseReward")) {
					PlayerPrefs.DeleteKey("UseReward");
					RewardMenu(true);
				}
				else {
					if (PlayerPrefs.HasKey("UnlockedSomething")) {
						PlayerPrefs.DeleteKey("UnlockedSomething");
					}
						
					GameStart();
				}
			}
		
		}
		
		
		
		
		
		
		// Once awakeDone is set, ScreenOrientation may ease the camera; before that it snaps.
		awakeDone = true;
        // The start point is kept on the ground plane (world x and z) for TrackPlayer.
        playerStartPos.x = respawn.position.x;
        playerStartPos.y = respawn.position.z;

		// Example: with three quality names maxQuality is 2, so VideoFX on selects level 2 and off
		// selects level 0.
		maxQuality = QualitySettings.names.Length-1;
		currentQuality = QualitySettings.GetQualityLevel();
		
		if (PlayerPrefsX.GetBool("VideoFX"))
			QualitySettings.SetQualityLevel(maxQuality, true);
		else
			QualitySettings.SetQualityLevel(0, true);
		
		paalla = PlayerPrefsX.GetBool("VideoFX");
		mainCam.gameObject.GetComponent<SleekRender.SleekRenderPostProcess>().enabled = paalla;
		
		
		// GameStart already set the Game phase and the car panel keeps its own, so only the
		// remaining cases fall back to Title.
		if (!gameStarted && !carsPanel) {
			ChangeMenu(MenuPhase.Title);
		}
	}
	
	public void SetBasicSpawners(bool status) {
		useEnemies = status;
	}
	
	/// <summary>
	/// Spawns the chosen car at the respawn point and caches the components that the health,
	/// velocity and item methods read later.
	/// </summary>
	private void CreatePlayer(GameObject playerTemp) {
		GameObject newPlayer = Instantiate(playerTemp, respawn.position, respawn.rotation);
		player = newPlayer.transform;
		playerCol = newPlayer.GetComponent<MyCollision>();
		playerRb = newPlayer.GetComponent<Rigidbody>();
		drone.SetMaster(player);
	}
	
	public bool isInProgress(){
		return inProgress;
	}
	
	/// <summary>
	/// Replaces the current car in place, keeping its position, rotation and velocity; inProgress
	/// is true during the swap so isInProgress callers can tell. Cars not yet unlocked get naMat on
	/// every child renderer, and enemies and the camera rig are retargeted to the new transform.
	/// </summary>
	private void HotSwapPlayer(GameObject playerTemp, Vector3 pos, Quaternion rot) {
		
		inProgress = true;
		Vector3 velocity = player.gameObject.GetComponent<Rigidbody>().velocity;
		player.gameObject.GetComponent<PlayerDeath>().DisableMe();
		Destroy(player.gameObject);
		GameObject newPlayer = Instantiate(playerTemp, pos, rot);
		
		if (!GeneralManager.Instance.isCurrentUnlocked()) {
			foreach (Renderer rend in newPlayer.transform.GetComponentsInChildren<Renderer>()) {				
					rend.material = naMat;	
			}
		}
		
		
		player = newPlayer.transform;
		playerCol = newPlayer.GetComponent<MyCollision>();
		playerRb = newPlayer.GetComponent<Rigidbody>();
		UpdateEnemyTarget(player);
		newPlayer.GetComponent<Rigidbody>().velocity = velocity;
		
		cameraRig.SetTarget(player);
		inProgress = false;
	}
	
	/// <summary>
	/// Places one enemy at a fixed world offset from the respawn point and names it FirstEnemy.
	/// </summary>
	private void CreateFirstEnemy(GameObject enemyTemp) {
		GameObject newEnemy = Instantiate(enemyTemp, 
			respawn.position - new Vector3(3.5086f,0.2f,16.3f), respawn.rotation);
			newEnemy.name = "FirstEnemy";
	}
	
	/// <summary>
	/// Resets every panel and the paused, options and car-panel flags. MainMenu(false) turns
	/// optionsMenu and carsCamera on and sets Time.timeScale to 1, so the SetActive(false) calls
	/// must come after it to leave those hidden.
	/// </summary>
	public void ClosePanels() {
		
		HideItemInfo();
		MainMenu(false);
		pauseMenu.SetActive(false);
		optionsMenu.SetActive(false);
		carsMenu.SetActive(false);
		carsCamera.SetActive(false);
		rewardMenu.SetActive(false);
		paused = false;
		options = false;
		carsPanel = false;
	}
	
	/// <summary>
	/// Only stores the UseReward flag; Awake on the next load reads it to open the reward panel
	/// instead of starting play.
	/// </summary>
	public void OpenRewardPanel() {
		
		MyDebug.Log("OpenRewardPanel");
		PlayerPrefs.SetInt("UseReward", 1);
		
	}
	
	/// <summary>
	/// Distance is the straight line on the ground plane from the start point, not the path driven.
	/// The best value is rounded to two decimals, e.g. 123.456 becomes 123.46.
	/// </summary>
	private void TrackPlayer() {
		
		playerCurPos.x = player.transform.position.x;
		playerCurPos.y = player.transform.position.z;
		playerDist = Vector2.Distance(playerStartPos, playerCurPos);
		
		if (playerDist > playerTopDist) {
			playerTopDist = Mathf.Round(playerDist*100f)/100f;
		}
		
	}
	
	/// <summary>
	/// Records the location once per round, but reports the achievement and the analytics event
	/// (whole seconds since load and the car name) on every call.
	/// </summary>
	public void SpecialEncounter(string spessuID) {
		
		MyDebug.Log("Player found: "+spessuID);
		
		if (!specialsFound.Contains(spessuID)) {
			specialsFound.Add(spessuID);
		}
		
		specialEncounterFound = true;
		ReportAchievement("ACHIEVEMENT_ID_SPECIAL_LOCATION");
		
		string eventName = "SpecialLocation";
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("Location", spessuID);
		parameters.Add("Time", Mathf.Floor(Time.timeSinceLevelLoad));
		parameters.Add("Car", GeneralManager.Instance.getCurrentCarName());
		Analytics.CustomEvent(eventName, parameters);
		
	}
	
	public bool playerHasVisited (string spessuID) {
		return specialsFound.Contains(spessuID);
	}
	
	/// <summary>
	/// Prepares and starts a round; Awake, CarSelectionDone and StartWithItem lead here.
	/// </summary>
	public void GameStart() {
			
		// When the sign-in manager exists but the user is not signed in, the CancelAutomaticLogin
		// preference is set to 1.
		if (GPManager.Instance != null && !GPManager.Instance.IsUserAuthenticated()) {
			PlayerPrefs.SetInt("CancelAutomaticLogin", 1);
		}
		
		// Award compares these snapshots: when the medal total reaches the stored NextLockedStage
		// value, a stage unlock is flagged for the next load.
		PlayerPrefs.SetInt("PreviousStarCount", TableManager.Instance.getTotalCount());
		PlayerPrefs.SetInt("NextLockedStage", TableManager.Instance.getNextMedalLock());
		
		topLeftRows[3].text = string.Empty;
		// Stores the car's material in PoolManager.origMat so ItemWearOffSilent can restore it
		// after ghost mode.
		SaveCurrentMat();
		PlayerPrefs.SetInt("CarsMenu", 0);
		if (PoolManager.Instance != null)
			PoolManager.Instance.Reset();
		if (SoundManager.Instance != null)
			SoundManager.Instance.PitchAll(1f);
		
		if (useEnemies)
			Instantiate(spawners, Vector3.zero, Quaternion.identity);
		
		icicleSurvived = 0;
		
		specialsFound = new List<string>();
		currentActiveItem = -1;
		crashedUfos = 0;
		releasedGhosts = 0;
		
		
		
		pakocalypseMode = false;
		specialEncounterFound = false;
		GeneralManager.Instance.CheckCurrentCarUnlockStatus();
		int playerIndex = GeneralManager.Instance.getCurrentCarIndex();
		CarManager.Instance.Preset(playerIndex);
		itemsPickedThisRound = 0;
		
		playerStartPos.x = respawn.position.x;
        playerStartPos.y = respawn.position.z;
		
		
		cameraRig.SetTarget(player);
		cameraRig.ReleaseMovement();
		
		drone.SetMaster(player);
		drone.Reset();
		
		
		if (PlayerPrefs.HasKey("UseReward")) {
			PlayerPrefs.DeleteKey("UseReward");
		}
		
		CreatePool();
		
		CreateItems();
		newRecord = false;
		topLeft.color = Color.white;
		
		previousRecord = PlayerPrefs.GetFloat("BestTime");
		previousDistRecord = PlayerPrefs.GetFloat("BestDist");
		previousCrashRecord = PlayerPrefs.GetInt("BestCrashCount");
		// A missing or short best time counts as 10 seconds, so the HUD timer turns yellow only
		// after 10 seconds, e.g. a stored 0 becomes 10.
		if (previousRecord < 10) {
			previousRecord = 10;
		}
		
		// ClosePanels also calls MainMenu(false), which sets Time.timeScale back to 1.
		ClosePanels();
		if (SoundManager.Instance != null)
			SoundManager.Instance.PlayMusic();
		playerCol = player.gameObject.GetComponent<MyCollision>();
		playerRb = player.gameObject.GetComponent<Rigidbody>();
		
		
		itemBarRenderer = itemBar.gameObject.GetComponent<Image>();
		itemBarRenderer.enabled = false;
		// StartWithItem sets itemPicked before calling GameStart, so the item guide shows for a
		// starting item.
		if (itemPicked)
			ShowItemInfo();
		
		
		// The beach ball is created inactive and parked 888 units below the origin until
		// DropBeachBall moves it.
		bBall = Instantiate(beachBall);
        bBall.SetActive(false);
        bBall.transform.position = -Vector3.up * 888f;
        
		// Integer Random.Range excludes its maximum, so the drop comes 30 to 89 seconds later.
		int scheduleBeachBall = UnityEngine.Random.Range(30, 90);
		
		
		gameStarted = true;
		ChangeMenu(MenuPhase.Game);
		Invoke("DropBeachBall", scheduleBeachBall);
		
		
		
	}
	
	/// <summary>
	/// Drops the ball 20 units ahead of and 40 above the car with a random rotation; does nothing
	/// once the round is over or the ball is gone.
	/// </summary>
	private void DropBeachBall() {
		
		if (gameOver || !gameStarted || !bBall)
            return;
            
        bBall.transform.position = player.position + player.forward * 20f + Vector3.up * 40f;
        bBall.transform.rotation = UnityEngine.Random.rotation;
        bBall.SetActive(true);
        
	}
	
	/// <summary>
	/// Builds the 17 bonus items as (effect index, display name, seconds); a duration of 0 marks an
	/// instant effect with no timer bar. The slow-motion entry gets 4 × 0.3 = 1.2 seconds, counted
	/// on the slowed clock it runs under.
	/// </summary>
	private void CreateItems() {

		if (itemsCreated)
			return;
		
		itemsCreated = true;
		itemList = new List<BonusItem>();
		itemList.Add(new BonusItem(0, "巨人", 4.65f));
		itemList.Add(new BonusItem(1, "空袭", 0));
		itemList.Add(new BonusItem(2, "冻结!", 0));
		itemList.Add(new BonusItem(3, "懒惰者", 0));
		itemList.Add(new BonusItem(4, "收缩他们！", 0));
		itemList.Add(new BonusItem(5, "破碎球", 0));
		itemList.Add(new BonusItem(6, "炸弹", 0));
		itemList.Add(new BonusItem(7, "油", 0));
		itemList.Add(new BonusItem(8, "慢动作", 4.0f*bulletTimeScale));
		itemList.Add(new BonusItem(9, "激光", 4f));
		itemList.Add(new BonusItem(10, "狂乱", 3f));
		itemList.Add(new BonusItem(11, "幽灵", 3f));
		itemList.Add(new BonusItem(12, "格子", 2.6f));
		itemList.Add(new BonusItem(13, "火焰喷射器", 3.9f));
		itemList.Add(new BonusItem(14, "雷达", 4.9f));
		itemList.Add(new BonusItem(15, "束起来", 0));
		itemList.Add(new BonusItem(16, "粘合", 0));

		// Fisher–Yates shuffle: each position swaps with a random position from itself to the end,
		// so every order is equally likely and each effect index stays with its name.
		for(int i=0; i < itemList.Count; i++) {
			BonusItem temp = itemList[i];
			int randomIndex = UnityEngine.Random.Range(i, itemList.Count);
			itemList[i] = itemList[randomIndex];
			itemList[randomIndex] = temp;
		}
		// currentItem starts at 0, so the first build shows the first item of the shuffled order.
		chosenItemNameText.text = itemList[currentItem].nickname;
		
	}
	
	/// <summary>
	/// Maps the Cancel button to the action for the current menuPhase; Game and Paused both toggle
	/// pause.
	/// </summary>
	private void CancelButton() {
		
		if (Input.GetButtonDown("Cancel")) {
            switch (menuPhase)
            {
                case MenuPhase.Title:
                    Debug.Log("cancel was pressed to QUIT");
                    ChangeScene("exit");
                    break;
                case MenuPhase.Options:
                    OptionsToggle();
                    break;
                case MenuPhase.Car:
                    CarPanelToggle();
                    break;
                case MenuPhase.Stage:
                    carsSubMenu.SwitchMenu();
                    break;
                case MenuPhase.Game:
                    PauseToggle();
                    break;
                case MenuPhase.Paused:
                    PauseToggle();
                    break;
                default:
                    Debug.Log("cancel was pressed with no consequenses");
                    break;
            }
			
		}
		
	}
	
	public bool isMainMenuPhase() {
		return mainMenuPhase;
	}
	
	/// <summary>
	/// Shows or hides the car panel with its camera and smoke; does nothing outside the main menu
	/// phase. Opening also closes options; closing returns the phase to Title.
	/// </summary>
	private void CarsMenu(bool status) {
		
		if(!mainMenuPhase)
			return;
		
		mainMenu.SetActive(!status);
		if (status) {
			optionsMenu.SetActive(false);
			options = false;
		}
		
		carsMenu.SetActive(status);
		
		carsCamera.SetActive(status);
		carsSmoke.SetActive(status);
		carsPanel = status;
		if (!status)
			ChangeMenu(MenuPhase.Title);
	}
	
	/// <summary>
	/// Swaps the main menu for the options panel and back; ignored outside the main menu phase.
	/// </summary>
	private void OptionsMenu(bool status) {
		
		if(!mainMenuPhase)
			return;
		
		mainMenu.SetActive(!status);
		optionsMenu.SetActive(status);
		options = status;
		
		if (status)
			ChangeMenu(MenuPhase.Options);
		else
			ChangeMenu(MenuPhase.Title);
	}
	
	/// <summary>
	/// Opening the reward panel freezes game time and hides the HUD; closing restores time scale 1.
	/// </summary>
	private void RewardMenu(bool status) {
		int TimeScale;
		if(status) {
			TimeScale = 0;
		}
		else{
			TimeScale = 1;
		}
			
		Time.timeScale = TimeScale;		
		gameMenu.SetActive(!status);
		rewardMenu.SetActive(status);
		
	}
	
	/// <summary>
	/// Entering the title menu freezes time and hides the HUD, guide and car camera; leaving
	/// restores time scale 1 and shows them, with the guide kept hidden in devMode. mainMenuPhase
	/// gates CarsMenu, OptionsMenu, Pause and the camera framing.
	/// </summary>
	private void MainMenu(bool status) {
		int TimeScale;
		if(status) {
			TimeScale = 0;
		}
		else{
			TimeScale = 1;
		}
			
		Time.timeScale = TimeScale;
		mainMenuPhase = status;
		
		mainMenu.SetActive(status);
		optionsMenu.SetActive(!status);
		carsMenu.SetActive(false);
		carsCamera.SetActive(!status);
		guideMenu.SetActive(!status);
        if (devMode)
        {

            guideMenu.SetActive(false);
        }
		gameMenu.SetActive(!status);
	}
	
	/// <summary>
	/// Freezes or resumes time, swaps the HUD and the pause panel and sets the matching phase; the
	/// guide is hidden either way.
	/// </summary>
	private void PauseMenu(bool status) {
		int TimeScale;
		
		if(status)
			TimeScale = 0;
		else
			TimeScale = 1;
			
		Time.timeScale = TimeScale;
		
		
		gameMenu.SetActive(!status);
		guideMenu.SetActive(false);
		paused = status;
		pauseMenu.SetActive(status);
		
		if (status)
			ChangeMenu(MenuPhase.Paused);
		else
			ChangeMenu(MenuPhase.Game);
	}
	
	/// <summary>
	/// Runs after Awake, so the round reset here happens whichever screen Awake opened.
	/// </summary>
	private void Start () {
		
		
		
		// MainosManager.MakePurchase is called when the general manager records ad removal as
		// bought and MainosManager does not yet.
		if (GeneralManager.Instance.isRemoveAdsPurchased() && !MainosManager.Instance.isAlreadyPurchased()) {
			MainosManager.Instance.MakePurchase();
		}
		
		if (cameraPostProcess != null)
			cameraPostProcess.SetVignette (false);
		
		
		bg.enabled = false;
		
		bustedTitle.gameObject.SetActive(false);
		bustedTime.gameObject.SetActive(false);
		bustedDist.gameObject.SetActive(false);
		rank.gameObject.SetActive(false);
		// A negative score hides all stars.
		ColorStars(-1f);
		
		myTime = 0;
		carCrashes = 0;
		// With carCrashes just set to 0, the first SWAT threshold equals swatWave.
		ScheduleNextSwat();
		gameOver = false;
		TopLeftVisibility(true);
		if (GPManager.Instance != null && GPManager.Instance.IsUserAuthenticated()) {
			topCenter.text = "记录" + "\n"+OldStyleFormattedTime(PlayerPrefs.GetFloat("BestTime"))+" ("+PlayerPrefs.GetString("pakoforever_best_time_rank")+")";	
		}
		else {
			topCenter.text = "记录" + "\n"+OldStyleFormattedTime(PlayerPrefs.GetFloat("BestTime"));
		}
		
		// The stored ad type alternates on each Start: a positive value becomes 0 and anything
		// else becomes 1, e.g. 0, 1, 0 over three loads.
		adType = PlayerPrefs.GetInt("adType");
			if (adType > 0) adType = 0;
			else if (adType <= 0) adType = 1;
		
			PlayerPrefs.SetInt("adType", adType);
			
		if (MainosManager.Instance!= null)
			MainosManager.Instance.RequestInterstitial();
		
		pauseButton.SetActive(true);
		
		// ChangeScene stores CarsMenu as 1 when it left with the car panel open, so the panel
		// reopens after the new load.
		if (PlayerPrefs.GetInt("CarsMenu") > 0) {
			CarPanelToggle();
		}
	}
	
	/// <summary>
	/// Per frame, menu input and layout always run; the item timer, bullet time, tracking and HUD
	/// run only during a round or after game over.
	/// </summary>
	private void Update () {
		
		CancelButton();
		UITweaks();
		
		
		if (!devMode) {
			// Camera framing follows the device orientation each frame except in devMode.
			ScreenOrientation();
		}
		
		// In the title menu, Submit opens the car panel while the main menu is showing.
		if (mainMenuPhase && !submitPressed) {
			if (Input.GetButtonDown("Submit")) {
				
				submitPressed = true;
				
				if (mainMenu.activeSelf) {
					CarPanelToggle();
				}
				
				submitPressed = false;
			}
		}
		
		
		// Returns while busy is set and in menus, where neither gameStarted nor gameOver is set.
		if (busy || (!gameStarted && !gameOver))
			return;
			
		// While a timed item lasts, its bar shrinks (and the radar pulses if active); once the
		// time is spent the item wears off with its effect.
		if (durationLeft > 0) {
			SpendItem();
			if (useRadar) {
				RadarEnemies();
			}
		}
		else {
			ItemWearOff();
		}
		
		// KillEnemies raises this flag; clearing it here means enemiesBeingRemoved reports it only
		// until this object's next Update.
		removeEnemies = false;
		
		UpdateBulletTime();
		
		if (!gameOver) {
			ManualTrackChange();
			TrackPlayer();
			
			// Round time is seconds since the scene loaded on the scaled clock, so pauses and
			// bullet time slow it.
			myTime = Time.timeSinceLevelLoad;
			formattedTime = FormattedTime(myTime);
			ComboTimer();
			SubGoals();
			
			
			
			
			
		}
		else {
			// Two seconds after GameOver, RestartPhase starts building the busted screen and
			// waiting for a touch or Submit.
			if (Time.time > gameOverDone) {
				RestartPhase();
			}
			// DelayFetchRank stores a placeholder first, so the rank shows that until a new value
			// is saved.
			rank.text = PlayerPrefs.GetString("pakoforever_best_time_rank");
		}
		
		
		
		topLeftRows[0].text = formattedTime;
		topLeftRows[1].text = playerTopDist.ToString();
		topLeftRows[2].text = carCrashes.ToString();
		if (itemPicked) {
			// The fourth HUD row names the held item until it is activated.
			topLeftRows[3].text = "<color=#FFEE00FF>*"+itemList[currentItem].nickname+"*</color>";
			
		}
		else
			topLeftRows[3].text = string.Empty;

		// Red warns of a nearby enemy and overrides the record colors; otherwise each value turns
		// yellow once it beats the record loaded at GameStart, e.g. time 46 against a best of
		// 45.2.
		if (enemyIsClose && !gameOver) {
			topLeftRows[0].color = Color.red;	
		}
		else {
			if (myTime > previousRecord)
				topLeftRows[0].color = Color.yellow;
			else
				topLeftRows[0].color = Color.white;
			
			if (playerTopDist > previousDistRecord) {
				topLeftRows[1].color = Color.yellow;
			}
			else {
				topLeftRows[1].color = Color.white;
			}
			
			if (carCrashes > previousCrashRecord) {
				topLeftRows[2].color = Color.yellow;
			}
			else {
				topLeftRows[2].color = Color.white;
			}
		}
		
		// Outside a round all timed titles are cleared; in play each clears once its hide time
		// passes and flickers until then.
		if (gameOver || !gameStarted) {
			itemNameTitle.text = string.Empty;
            specialNameTitle.text = string.Empty;
			comboText.text = string.Empty;
			timeStepTitle.text = string.Empty;
		}
		else {
			if (Time.time > itemNameHideAt) {
				itemNameTitle.text = string.Empty;
			}
			
			if (Time.time > specialNameHideAt) {
				specialNameTitle.text = string.Empty;
			}
			else {
				specialNameTitle.color = flickerColor();
			}
			
			// When the combo text expires the wrecking-ball flag is cleared, so UITweaks returns
			// to the normal combo font size.
			if (Time.time > comboTextHideAt) {
				comboText.text = string.Empty;
				wreckingBallHitting = false;
			}
			else {
				
				if (wreckingBallHitting)
					comboText.color = Color.white;
				else
					comboText.color = flickerColor();
			}
			
			if (Time.time > timeStepHideAt) {
				timeStepTitle.text = string.Empty;
			}
			else {
				timeStepTitle.color = flickerColor();
			}
		}	
			
	}
	
	/// <summary>
	/// Picks HUD font sizes for portrait (16, combo 24 during wrecking-ball hits) or landscape (28,
	/// combo 42).
	/// </summary>
	private void UITweaks () {
        
		if (GeneralManager.Instance != null) {
            
			if (GeneralManager.Instance.isPortrait()) {
				TopLeftFontSize(16);
				bustedDist.fontSize = 16;
				topCenter.fontSize = 16;
				if (wreckingBallHitting)
					comboText.fontSize = 24;
				else
					comboText.fontSize = 16;
			}
			else {
				TopLeftFontSize(28);
				bustedDist.fontSize = 28;
				topCenter.fontSize = 28;
				if (wreckingBallHitting)
					comboText.fontSize = 42;
				else
					comboText.fontSize = 28;
			}
		}
	}
	
	
	/// <summary>
	/// Stacks the HUD rows and titles under row 0, one wantedSize apart. With size 16 and row 0 at
	/// y, row 1 sits at y-16 and row 2 at y-32, both at x 48 (x 78 for sizes 22 and up); title i
	/// sits at y-(i+1)*16.
	/// </summary>
	private void TopLeftRowSpacing(int wantedSize){
		Vector2 pos = rowPos[0].anchoredPosition;
		
		
		for (int i = 1; i < rowPos.Length; i++) {
			Vector2 pos2 = rowPos[i].anchoredPosition;
			pos2.y = pos.y-(i*wantedSize);
			if (i<3) {
				if (wantedSize < 22) {
					pos2.x = 48;
				}
				else {
					pos2.x = 78;
				}
			}
			rowPos[i].anchoredPosition = pos2;
		}
		
		for (int i = 0; i < titlePos.Length; i++) {
			Vector2 pos3 = titlePos[i].anchoredPosition;
			pos3.y = pos.y-((i+1)*wantedSize);
			titlePos[i].anchoredPosition = pos3;
		}
	}
	
	/// <summary>
	/// Applies one font size to every HUD row and title, then respaces them to match.
	/// </summary>
	private void TopLeftFontSize(int wantedSize){
		for (int i = 0; i < topLeftRows.Length; i++) {
			topLeftRows[i].fontSize = wantedSize;
		}
		
		for (int i = 0; i < topLeftTitleRows.Length; i++) {
			topLeftTitleRows[i].fontSize = wantedSize;
		}
		
		TopLeftRowSpacing(wantedSize);
	}
	
	/// <summary>
	/// Shows or hides the top-left rows, their titles and the record line together.
	/// </summary>
	private void TopLeftVisibility(bool status) {
		
		for (int i = 0; i < topLeftRows.Length; i++) {
			topLeftRows[i].enabled = status;
		}
		
		for (int i = 0; i < topLeftTitleRows.Length; i++) {
			topLeftTitleRows[i].enabled = status;
		}
		
		topCenter.enabled = status;
		
		
	}
	
	/// <summary>
	/// Works only during a round; hides or restores the HUD and the combo text together.
	/// </summary>
	public void ToggleHUD() {
		
		if (gameStarted) {
			hudDisabled = !hudDisabled;
			gameMenu.SetActive(!hudDisabled);
			comboText.gameObject.SetActive(!hudDisabled);
		}
		
	}
	
	/// <summary>
	/// Every caller in the same frame gets the same color, because the index only advances once the
	/// 0.065 second interval has passed.
	/// </summary>
	private Color flickerColor() {//blink effect for text
		
		if (Time.time > nextFlicker) {
			fadeColor = flickerColors[currCol];
			currCol++;
			if (currCol >= flickerColors.Length)
				currCol = 0;
			
			nextFlicker = Time.time + flickerRate;
		}
		
		return fadeColor;
		
	}
	
	public void EnemyClose(bool isClose) {
		
		enemyIsClose = isClose;
		
	}
	
	/// <summary>
	/// A fourth finger touching the screen skips to the next music track.
	/// </summary>
	public void ManualTrackChange() {
		if (Input.touchCount > 3) {
			if (Input.GetTouch(3).phase == TouchPhase.Began) {
				if (SoundManager.Instance != null) {
					SoundManager.Instance.NextTrack();
				}
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Runs every frame after the game-over delay: any touch or Submit restarts, and the busted
	/// screen (record line, hidden HUD, background, title, time, distance and stars for myTime) is
	/// rebuilt each frame.
	/// </summary>
	private void RestartPhase () {
		if (Input.touchCount > 0 || Input.GetButtonDown("Submit")) {
			Restart();
		}
		
		if (GPManager.Instance != null && GPManager.Instance.IsUserAuthenticated()) {
			topCenter.text = "记录" + "\n"+OldStyleFormattedTime(PlayerPrefs.GetFloat("BestTime"))+" ("+PlayerPrefs.GetString("pakoforever_best_time_rank")+")";
			
		}
		else {
			topCenter.text = "记录" + "\n"+OldStyleFormattedTime(PlayerPrefs.GetFloat("BestTime"));
		}
		
		
		
		HideItemInfo();
		itemBarRenderer.enabled = false;
		
		TopLeftVisibility(false);
		
		bg.enabled = true;
		
		bustedTitle.text = string.Empty;
		bustedTitle.gameObject.SetActive(true);
		bustedTitle.text = "爆炸";
		bustedTime.gameObject.SetActive(true);
		bustedDist.gameObject.SetActive(true);
		ColorStars(myTime);
	}
	
	/// <summary>
	/// During a round the phase stays Game; in the menus it selects the stage or car phase.
	/// </summary>
	public void SetLevelSelectPhase(bool status) {
		
		levelSelectPhase = status;
		
		if (gameStarted) {
			ChangeMenu(MenuPhase.Game);
		}
		else {
			if (status) {
				ChangeMenu(MenuPhase.Stage);
			}
			else {
				ChangeMenu(MenuPhase.Car);
			}
		}
	}
	
	/// <summary>
	/// Keyboard shortcuts for testing item effects, car browsing, god mode and returning to the
	/// title.
	/// </summary>
	private void Developer() {
		
		if (Input.GetKeyDown(KeyCode.B)) {

			LaserGrid();
			
		}
		if (Input.GetKeyDown(KeyCode.Y)) {

			BrowseCars(1);
			
		}
		if (Input.GetKeyDown(KeyCode.G)) {
		    // toggle GodMode:
		    if (player.gameObject.layer == 9) { // If Layer is normal
				MyDebug.Log("PLAYER GODMODE CHEAT ACTIVATED");
				player.gameObject.layer = 17; // set GodMode
				
			}		
			
			else {
				MyDebug.Log("Player de-activated godmode cheat.");
				player.gameObject.layer = 9; // Set Normal
			}
			
		}	
		
		if (Input.GetKeyDown(KeyCode.J)) {

			KillEnemies();
			
		}
		
		if (Input.GetKeyDown(KeyCode.Q)) {

			BackToTitle();
			
		}
		
		
		
		if (Input.GetKeyDown(KeyCode.U)) {
		    Godmode(true);
		}
		if (Input.GetKeyDown(KeyCode.H)) {
		    CreateWreckingBall();
		}
		if (Input.GetKeyDown(KeyCode.O)) {
		    StartCoroutine(Oil(6));
		}
		if (Input.GetKeyDown(KeyCode.N)) {
		    StrongBomb(player.position);
		}
		
		enemyTopSpeed = Mathf.Clamp(enemyTopSpeed, 11f, 20f);
		
	}
	
	/// <summary>
	/// Computes the camera's orthographic size and field of view targets from the general manager's
	/// base values, scaled for the current view. Example with base ortho 22: level select 33, car
	/// view 12.1, bullet time 27.5, normal play 22.
	/// </summary>
	private void ScreenOrientation() {
		
		if (GeneralManager.Instance != null) {
			wantedOrtho = GeneralManager.Instance.currentOrtho();
			wantedFov = GeneralManager.Instance.currentPerspective();
		}
		
		if(mainMenuPhase) {
			if (levelSelectPhase) {
				smoothTime = 0.3f;
				wantedOrtho = wantedOrtho*1.5f;
				wantedFov = wantedFov*1.5f;
				
			}
			else {
				smoothTime = 0.3f;
				wantedOrtho = wantedOrtho*0.55f;
				wantedFov = wantedFov*0.55f;
			}
				
			
		}
		else {
			
			if (bulletTime) {
				
				smoothTime = 0.3f;
				wantedOrtho = wantedOrtho*1.25f;
				wantedFov = wantedFov*1.25f;
			}
			
			else
				smoothTime = 0.3f;
		}
		
		
		// The camera eases toward the target only in play with time running, a gap above 0.2, no
		// restart pending and Awake finished; otherwise it snaps and clears the restart flag, so
		// the first frame after a restart starts at the exact framing.
		float diff = wantedOrtho - mainCam.orthographicSize;
		
		if (!mainMenuPhase && Time.timeScale != 0f && (diff > 0.2f || diff < -0.2f) && GeneralManager.Instance.RestartInProgress() == false && awakeDone) {
			mainCam.orthographicSize = Mathf.SmoothDamp(mainCam.orthographicSize, wantedOrtho, ref yVelocity, smoothTime);
			mainCam.fieldOfView = Mathf.SmoothDamp(mainCam.fieldOfView, wantedFov, ref fovVelocity, smoothTime);
		}
		else {
			mainCam.orthographicSize = wantedOrtho;
			mainCam.fieldOfView = wantedFov;
			GeneralManager.Instance.DoRestart(false);
			
		}	
		
	}
	
	public bool isGameOver () {
		
		return gameOver;
		
	}
	
	/// <summary>
	/// Ends the round: the first part runs whenever gameStarted is set, while the record keeping
	/// after the gameOver check runs only on the first call.
	/// </summary>
	public void GameOver () {
		
		
		if (!gameStarted)
			return;
		
		AMenu.mInstance.showRateAd(2);
		AMenu.isRunning = false;
		
		
		gameStarted = false;
		bulletTime = false;
		// Bullet time may have slowed the clock; restoring it keeps the two-second game-over delay
		// and the rank fetch at real-time speed.
		if (Time.timeScale < 1f)
			Time.timeScale = 1f;
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PitchAll(1f);
		}
		if(pauseButton)
			pauseButton.SetActive(false);
		
		TopLeftVisibility(false);
		if (MainosManager.Instance != null)
			MainosManager.Instance.RequestBanner();
		
		// With FirstBootDone stored, later loads skip the title menu until BackToTitle,
		// ChangeScene or ResetAllPrefs removes it.
		firstBootDone = true;
		PlayerPrefs.SetInt("FirstBootDone", 1);
		
		if (gameOver)
			return;
		
			gameOver = true;
			
		
		// Rounds to milliseconds before saving, e.g. 63.45678 becomes 63.457.
		myTime = ((Mathf.Round(myTime*1000f))/1000f);
		formattedTime = FormattedTime(myTime);
		gameOverDone = Time.time+2f;
		if (myTime > PlayerPrefs.GetFloat("BestTime")) {
			PlayerPrefs.SetFloat("BestTime", myTime);
			
		}
		
		// Besides the overall best, the time is saved under the key for the current StageIndex; 1
		// to 5 have their own keys and every other index uses the mall key.
		if (PlayerPrefs.GetInt("StageIndex") == 1) {
			if (myTime > PlayerPrefs.GetFloat("BestTime_winter")) {
				PlayerPrefs.SetFloat("BestTime_winter", myTime);
			}
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 2) {
			if (myTime > PlayerPrefs.GetFloat("BestTime_woods")) {
				PlayerPrefs.SetFloat("BestTime_woods", myTime);
			}
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 3) {
			if (myTime > PlayerPrefs.GetFloat("BestTime_desert")) {
				PlayerPrefs.SetFloat("BestTime_desert", myTime);
			}
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 4) {
			if (myTime > PlayerPrefs.GetFloat("BestTime_carshop")) {
				PlayerPrefs.SetFloat("BestTime_carshop", myTime);
			}
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 5) {
			if (myTime > PlayerPrefs.GetFloat("BestTime_ruins")) {
				PlayerPrefs.SetFloat("BestTime_ruins", myTime);
			}
		}
		else {
			if (myTime > PlayerPrefs.GetFloat("BestTime_mall")) {
				PlayerPrefs.SetFloat("BestTime_mall", myTime);
			}
		}
		
		if (playerTopDist > PlayerPrefs.GetFloat("BestDist")) {
			PlayerPrefs.SetFloat("BestDist", playerTopDist);
			
		}
		
		if (carCrashes > PlayerPrefs.GetInt("BestCrashCount")) {
			PlayerPrefs.SetInt("BestCrashCount", carCrashes);
		}
		
		
		
		if (itemsPickedThisRound > PlayerPrefs.GetInt("BestItemCount")) {
			PlayerPrefs.SetInt("BestItemCount", itemsPickedThisRound);
			
		}
		
		
		if (GPManager.Instance != null) {
			// Leaderboard score in whole milliseconds, e.g. 63.5 seconds becomes 63500.
			long bestTime = long.Parse(((int)(myTime*1000f)).ToString());
			
			if (TableManager.Instance != null) {
				int hsIndex = PlayerPrefs.GetInt("StageIndex");
				// An out-of-range stage index records the table entry under map name 0.
				if(hsIndex < 0 || hsIndex >= PFData.mapNames.Length) {
					hsIndex = 0;
				}
				
				TableManager.Instance.AddEntry(PFData.mapNames[hsIndex], GeneralManager.Instance.getCurrentCarName(), myTime);
			}
			
			if (PlayerPrefs.GetInt("StageIndex") == 1) {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_WINTER", bestTime);
			}
			else if (PlayerPrefs.GetInt("StageIndex") == 2) {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_WOODS", bestTime);
			}
			else if (PlayerPrefs.GetInt("StageIndex") == 3) {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_DESERT", bestTime);
			}
			else if (PlayerPrefs.GetInt("StageIndex") == 4) {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_CARSHOP", bestTime);
			}
			else if (PlayerPrefs.GetInt("StageIndex") == 5) {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_RUINS", bestTime);
			}
			else {
				GPManager.Instance.ReportScore("LEADERBOARD_ID_DEFAULT", bestTime);
			}
		}
				
				
		
			string viewString = "LANDSCAPE";
			if (GeneralManager.Instance.isPortrait())
				viewString = "PORTRAIT";
			else
				viewString = "LANDSCAPE";
				
			string eventName = "GameOver";
			Dictionary<string,object> parameters = new Dictionary<string, object>();
			parameters.Add("Time", Mathf.Floor(myTime));
			parameters.Add("Car", GeneralManager.Instance.getCurrentCarName());
			parameters.Add("View", viewString);
			Analytics.CustomEvent(eventName, parameters);
			
			// Achievement for surviving 30 seconds or more while staying under 50 units from the
			// start.
			if (playerTopDist < 50 && myTime >= 30f) {
				ReportAchievement("ACHIEVEMENT_ID_SHORT_DISTANCE");
			}
		
			// Only the highest time tier reached is reported, e.g. 125 seconds reports the
			// 120-second achievement alone.
			if (myTime >= 180f) {
				ReportAchievement("ACHIEVEMENT_ID_180_SECONDS");
			}
			else if (myTime >= 150f) {
				ReportAchievement("ACHIEVEMENT_ID_150_SECONDS");
			}
			else if (myTime >= 120f) {
				ReportAchievement("ACHIEVEMENT_ID_120_SECONDS");
			}
			else if (myTime >= 90f) {
				ReportAchievement("ACHIEVEMENT_ID_90_SECONDS");
			}
			else if (myTime >= 60f) {
				ReportAchievement("ACHIEVEMENT_ID_60_SECONDS");
			}
			else if (myTime >= 30f) {
				ReportAchievement("ACHIEVEMENT_ID_30_SECONDS");
			}
			
			if (playerTopDist >= 1000) {
				ReportAchievement("ACHIEVEMENT_ID_1000_DISTANCE");
			}
			
			if (carCrashes >= 100) {
				ReportAchievement("ACHIEVEMENT_ID_100_CRASHES");
			}
			
			if (bustedTitle != null) {
				bustedTitle.gameObject.SetActive(false);
			}
			
			if (bustedTime != null) {
				bustedTime.text = string.Empty;
				bustedTime.text = OldStyleFormattedTime(myTime);
				
			}
			
			ColorStars(-1f);
			
			// The records were written above, so a value equal to the stored best is this round's
			// new or tied record and shows in yellow.
			string distColor = "<color=#FFFFFFFF>";
			string scoreColor = "<color=#FFFFFFFF>";
			
			if (playerTopDist >= PlayerPrefs.GetFloat("BestDist")) {
				distColor = "<color=#FFEE00FF>";
			}
			if (carCrashes >= PlayerPrefs.GetInt("BestCrashCount")) {
				scoreColor = "<color=#FFEE00FF>";
			}
			
			if (bustedDist != null) {
				if (carCrashes < 2) {
					bustedDist.text = 
					distColor+"最远距离 "+playerTopDist+" / 记录 "+PlayerPrefs.GetFloat("BestDist")+"</color>"
					+"\n"+scoreColor+carCrashes+" 汽车爆炸 / 记录 "+PlayerPrefs.GetInt("BestCrashCount")+"</color>";
				}
				else {
					bustedDist.text = 
					distColor+"最远距离 "+playerTopDist+" / 记录 "+PlayerPrefs.GetFloat("BestDist")+"</color>"
					+"\n"+scoreColor+carCrashes+" 汽车爆炸 / 记录 "+PlayerPrefs.GetInt("BestCrashCount")+"</color>";
				}
				
			}
			
			if (rank != null) {
				rank.text = string.Empty;
			}
		
			
					
		// The general manager gets the round results for car stats and unlock checks, then saves.
		GeneralManager.Instance.UpdateCarSpecs(myTime, carCrashes, playerTopDist, itemsPickedThisRound, specialEncounterFound);
		
		GeneralManager.Instance.UnlockQuery(myTime, carCrashes, playerTopDist, itemsPickedThisRound, specialEncounterFound);
		
		GeneralManager.Instance.Save();
		
		StartCoroutine(DelayFetchRank());
		
		
	
	}
	
	/// <summary>
	/// Lights stars by score against the table's thresholds: bronze gives 1, silver 2, gold 3,
	/// below bronze 0, and a negative score hides them all. Example: a score between the silver and
	/// gold limits lights stars 0 and 1.
	/// </summary>
	private void ColorStars(float score) {
		
		int starCount = -1;
		if (score < 0) {
			for (int i = 0; i < stars.Length; i++) {
				
				stars[i].color = inactiveCol;
				stars[i].enabled = false;
			}	
			return;
		}
		float minimumLimit = score;
		float diamondLimit = TableEntry.diamondLimit;
		float platinumLimit = score;
		float goldLimit = TableEntry.goldLimit;
		float bronzeLimit = TableEntry.bronzeLimit;
		//star score generator
		if (score >= goldLimit) {
			starCount = 3;
			
		}
		else if (score >= TableEntry.silverLimit) {
			starCount = 2;
		}
		else if (score >= bronzeLimit) {
			starCount = 1;
		}
		else {
			starCount = 0;
		}
		
		
		
		// Clamped so a shorter stars array still gets valid indexes.
		starCount = Mathf.Clamp(starCount, 0, stars.Length);
			
		for (int i = 0; i < stars.Length; i++) {
			
			stars[i].color = inactiveCol;
			stars[i].enabled = true;
		}
		
		for (int i = 0; i < starCount; i++) {
			
			stars[i].color = activeCol;
		}	
		
		
	}
	
	/// <summary>
	/// Chooses the leaderboard for the current stage, shows a placeholder rank, then asks for the
	/// real rank after 1.2 seconds.
	/// </summary>
	private IEnumerator DelayFetchRank () {
		string board = "LEADERBOARD_ID_DEFAULT";
		if (PlayerPrefs.GetInt("StageIndex") == 1) {
			board = "LEADERBOARD_ID_WINTER";
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 2) {
			board = "LEADERBOARD_ID_WOODS";
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 3) {
			board = "LEADERBOARD_ID_DESERT";
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 4) {
			board = "LEADERBOARD_ID_CARSHOP";
		}
		else if (PlayerPrefs.GetInt("StageIndex") == 5) {
			board = "LEADERBOARD_ID_RUINS";
		}
		
		PlayerPrefs.SetString("pakoforever_best_time_rank","...");
		yield return new WaitForSeconds(1.2f);
		
		if (GPManager.Instance != null) {
			GPManager.Instance.LoadRank(board);
		}
	}
	
	/// <summary>
	/// Moves the car selection in the given direction and swaps the visible car to it.
	/// </summary>
	public void BrowseCars(int suunta) {
		
		GeneralManager.Instance.browseCars(suunta);
		SoundManager.Instance.MenuClick();
		HotSwapToSelected();
		
	}
	
	/// <summary>
	/// Out-of-range indexes fall back to car 0, as in Awake.
	/// </summary>
	private void HotSwapToSelected() {
		
		int playerIndex = GeneralManager.Instance.getCurrentCarIndex();
		
		if ((playerIndex < 0) || (playerIndex >= playerCars.Length))
			playerIndex = 0;
		
		HotSwapPlayer(playerCars[playerIndex], player.position, player.rotation);
		
		CarManager.Instance.Preset(playerIndex);
		
	}
	
	/// <summary>
	/// Fraction of the timed item left, 0 when nothing is running, e.g. 1.5 of 3 seconds gives 0.5.
	/// </summary>
	private float getDurationPercent() {
		
		if (durationLeft > 0 && durationMax > 0)
			return (durationLeft/durationMax);
		else
			return 0;
		
	}
	
	/// <summary>
	/// Steps through the shuffled list, treating 0 as +1 and wrapping at both ends: with 17 items,
	/// +1 from 16 gives 0 and -1 from 0 gives 16. The list is built first if it is empty.
	/// </summary>
	public void BrowseItems(int suunta) {
		
		if (suunta == 0) 
			suunta = 1;
		
		if (itemList.Count <= 0)
			CreateItems();
		
		currentItem += suunta;
		
		if (currentItem < 0)
			currentItem = itemList.Count-1;
		else if (currentItem >= itemList.Count)
			currentItem = 0;
		
		chosenItemNameText.text = itemList[currentItem].nickname;
		
	}
	
	/// <summary>
	/// Starts the round already holding an item; the guide shows only while TutorialCount is below
	/// 3.
	/// </summary>
	public void StartWithItem() {

		if (PlayerPrefs.GetInt("TutorialCount") < 3)
			itemGuide.gameObject.SetActive(true);
		
		itemPicked = true;
		GameStart();
		
	}
	
	/// <summary>
	/// Gives the player the next item in the shuffled list (wrapping to 0), shows its name for two
	/// seconds and counts it for the round.
	/// </summary>
	public void ItemPicked(Vector3 pos) {
		
		nextItemPossibleAt = Time.time+5f;
		
		// Until three activations have been counted, a pickup also shows the guide and slows time
		// for 3 × 0.3 = 0.9 seconds of game time.
		if (PlayerPrefs.GetInt("TutorialCount") < 3 && !isGameOver()) {
			itemGuide.gameObject.SetActive(true);
			BulletTime(defaultDuration);
			
		}
		
		itemNameTitle.text = string.Empty;
		itemPicked = true;
		currentItem++;
		
		if (currentItem >= itemList.Count)
			currentItem = 0;
		
		itemPickedName.text = itemList[currentItem].nickname;
		
		Instantiate(pickup, pos, Quaternion.identity);
		
		NameTimer(itemList[currentItem].nickname, 2f);
		itemsPickedThisRound++;
		
		topLeftRows[3].text = itemList[currentItem].nickname;
		
	}
	
	/// <summary>
	/// Stores the renderers that ChangePlayerMat recolors for ghost mode and wear-off.
	/// </summary>
	public void AssignRenderers(Renderer[] rends) {
		
		playerRends = new Renderer[rends.Length];
		playerRends = rends;
		
	}
	
	public int getPlayerHp() {
		return playerCol.getHealth();
	}
	
	/// <summary>
	/// Adds one health, spawns the pickup and god-mode particles and increments the saved
	/// MedkitsFound total.
	/// </summary>
	public void MedkitPicked(Vector3 pos) {
		
		Instantiate(pickup, pos, Quaternion.identity);
		
		NameTimer("HP +1", 2f);
		playerCol.GainHealth(1);
		
		Instantiate(PoolManager.Instance.godmodeParticle, player.transform.position, Quaternion.identity);
		
		int amount = PlayerPrefs.GetInt("MedkitsFound");
		amount++;
		PlayerPrefs.SetInt("MedkitsFound", amount);
	}
	
	/// <summary>
	/// This and the two timers below set a title and the time after which Update clears it.
	/// </summary>
	public void TimeStepTimer(string teksti, float kesto) {
		
		timeStepTitle.text = string.Empty;
		timeStepTitle.text = teksti;
		timeStepHideAt = Time.time+kesto;
		
	}
	
	public void NameTimer(string teksti, float kesto) {
		
		itemNameTitle.text = string.Empty;
		itemNameTitle.text = teksti;
		itemNameHideAt = Time.time+kesto;
		
	}
	
	/// <summary>
	/// Skipped in devMode; otherwise it also plays the special-nearby sound.
	/// </summary>
	public void SpecialNameTimer(string teksti, float kesto) {
		
		if (devMode)
			return;
			
		SoundManager.Instance.SpecialNearby();
		specialNameTitle.text = string.Empty;
		specialNameTitle.text = teksti;
		specialNameHideAt = Time.time+kesto;
		
	}

	/// <summary>
	/// Uses the held item. TutorialCount rises and the time scale is set to 1 even when nothing is
	/// held; UpdateBulletTime sets the scale again on the next frame if bullet time is still on.
	/// </summary>
	public void ItemActivated() {
		Time.timeScale = 1;
		
		nextItemPossibleAt = Time.time+5f;
		
		int tutCount = PlayerPrefs.GetInt("TutorialCount");
		tutCount++;
		PlayerPrefs.SetInt("TutorialCount", tutCount);
		
		float secs = itemList[currentItem].duration;
		
		// With no item held, or after game over, only a honk plays.
		if (!itemPicked || gameOver) {
			
			SoundManager.Instance.Honk();
			return;
		}
		
		itemPicked = false;
		
		HideItemInfo();
		
		// A timed item still running ends without its wear-off effect before the new one starts.
		if (itemActive) {
			ItemWearOffSilent();
		}
		
		cameraShake.ShakeMe(0.8f, 0.5f);
		
		// Timed items start the bar and the vignette; instant ones (duration 0) only apply their
		// effect.
		if (secs> 0) {
			
			durationMax = secs;
			durationLeft = durationMax;
			itemActive = true;
			
			if (cameraPostProcess != null)
				cameraPostProcess.SetVignette (true);
			
		}
			
			SoundManager.Instance.AnnounceItemName(itemList[currentItem].index);
		
		// The effect is chosen by the BonusItem's own index, not by its shuffled list position.
		ItemSettings(itemList[currentItem].index);
		
		
		string eventName = "ItemActivated";
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("Item", itemList[currentItem].nickname);
		parameters.Add("Car", GeneralManager.Instance.getCurrentCarName());
		Analytics.CustomEvent(eventName, parameters);
		
		topLeftRows[3].text = string.Empty;
	
	}
	
	/// <summary>
	/// Maps the BonusItem index (0 to 16) to its effect; the radar entry only sets useRadar, which
	/// Update uses to call RadarEnemies while the timer runs.
	/// </summary>
	private void ItemSettings(int index) {
		
		currentActiveItem = index;
		if (index == 0) {
			Godmode(true); //defaultGod
		}
		
		if (index == 1) {
			KillEnemies(); //smite
		}
		
		if (index == 2) {
			FreezeEnemies(); //EiC
		}

		if (index == 3) {
			CallDrone();
		}
		
		if (index == 4) {
			ShrinkEnemies(); //shrinkeroo
		}
		
		if (index == 5) {
			CreateWreckingBall(); //wreckingball
		}
		
		if (index == 6) {
			StrongBomb(player.position); //kaaaboooom
		}
		
		if (index == 7) {
			StartCoroutine(Oil(6));
		}
		
		if (index == 8) {
			BulletTime(4);
		}
		
		if (index == 9) {
		
			Laser(); //BIGLASER!
		}
		
		if (index == 10) {
		
			Amok();
		}
		
		if (index == 11) {
		
			Ghost();
		}
		
		if (index == 12) {
		
			LaserGrid();
		}
		
		if (index == 13) {
		
			Flamer();
		}
		
		if (index == 14) {
		
			useRadar = true;
		}
		
		if (index == 15) {
		
			BeamEnemies();
		}
		
		if (index == 16) {
		
			StartCoroutine(Glue(5)); 
		}
	}
	
	/// <summary>
	/// Applies the bullet or regular time scale each frame unless paused, and keeps
	/// Time.fixedDeltaTime proportional so physics steps per real second stay the same: 0.3 × 0.02
	/// = 0.006 during bullet time.
	/// </summary>
	private void UpdateBulletTime() {
		
		if (!paused) {
			
			if (bulletTime) {
				
				
				currentTimeScale = bulletTimeScale;
				Time.fixedDeltaTime =
					Time.timeScale*origFixedDeltaTime;
				
				
				
				// bulletTimeEnd is on the scaled clock that bullet time itself slows.
				if (Time.time > bulletTimeEnd) {
					bulletTime = false;
					if(SoundManager.Instance != null){SoundManager.Instance.PitchAll(1);}
				}
			}
			else {
				
				
				currentTimeScale = regularTimeScale;
				Time.fixedDeltaTime = origFixedDeltaTime;
				
				
			}
			
			Time.timeScale = currentTimeScale;
		}
		
	}
	
	/// <summary>
	/// Durations shrink by the time scale because Time.time runs slowly during bullet time:
	/// BulletTime(4) ends after 1.2 seconds of game time, about 4 real seconds.
	/// </summary>
	public void BulletTime(float duration) {
		duration *= bulletTimeScale;
		bulletTimeEnd = Time.time+duration;
		
		bulletTime = true;
		if(SoundManager.Instance != null){SoundManager.Instance.PitchAll(0.8f);}
		
	}
	
	/// <summary>
	/// Spawns a ghost explosion at the car and sets its god state; ItemWearOffSilent calls this
	/// with false.
	/// </summary>
	private void Godmode(bool status) {
		
		PoolManager.Instance.RespawnPrefab("ghostExplosion", playerPos());
		playerCol.SetGod(status);
		
	}
	
	public void HideItemInfo() {
		
		itemGuide.gameObject.SetActive(false);
		itemPickedName.text = string.Empty;
		
	}
	
	public void ShowItemInfo() {
		itemGuide.gameObject.SetActive(true);
		itemPickedName.text = itemList[currentItem].nickname;
	}
	
		
	/// <summary>
	/// Turns the mode on and schedules its end after duration seconds of scaled time; an end during
	/// play unlocks HEAVY VAN.
	/// </summary>
	public void PerformPakocalypse(int duration) {
		
		setPakocalypse(true);
		Invoke("EndPakocalypse", duration);
		
	}
	
	private void EndPakocalypse() {
		setPakocalypse(false);
		if (!gameOver) {
			GeneralManager.Instance.Unlock("HEAVY VAN");
			NameTimer("HEAVY VAN UNLOCKED", 1.4f);
		}
	}
	
	public void setPakocalypse(bool status) {
		
		pakocalypseMode = status;
		
	}
	
	public bool isPakocalypse() {
		
		return pakocalypseMode;
		
	}
	
	public bool isAmok() {
		
		return amok;
		
	}
	
	public void GiveSpeedBoost(float speedBoostDur) {
		
		speedBoostEnds = Time.time+speedBoostDur;
		PoolManager.Instance.RespawnPrefab("turbolane", playerPos());
	}
	
	public bool isSpeedBoost() {
		
		return (speedBoostEnds > Time.time);
		
	}
	
	public bool isItemPicked() {
		
		return itemPicked;
		
	}
	
	public bool isItemActive(int itemIndex) {
		
		return (itemIndex == currentActiveItem) && itemActive;
		
	}
	
	/// <summary>
	/// Undoes every timed effect (radar, god, amok, ghost layer and material, pitch, vignette) and
	/// clears the timer; does nothing when no timed item is active.
	/// </summary>
	private void ItemWearOffSilent() {
		
		if (!itemActive) return;
		
		useRadar = false;
		
		currentActiveItem = -1;
		itemActive = false;
		durationMax = 0;
		durationLeft = 0;
		itemBarRenderer.enabled = false;
		Godmode(false);
		amok = false;
		player.gameObject.layer = 9;
		ChangePlayerMat(PoolManager.Instance.origMat);
		if(SoundManager.Instance != null){SoundManager.Instance.PitchAll(1);}
		
		if (cameraPostProcess != null)
			cameraPostProcess.SetVignette (false);
		
	}
	
	private void ItemWearOff() {
		
		if (!itemActive) return;
		
		ItemWearOffSilent();
		
		Instantiate(itemWearOff, player.position, Quaternion.identity);
		
	}
	
	/// <summary>
	/// Counts the timer down on the scaled clock and scales the bar's width to the fraction left.
	/// </summary>
	private void SpendItem() {
		
		durationLeft -= Time.deltaTime;
		Vector3 temp = Vector3.one;
		temp.x = getDurationPercent();
		itemBar.localScale = temp;
		if (getDurationPercent() > 0)
			itemBarRenderer.enabled = true;
		else
			itemBarRenderer.enabled = false;
		
	}
	
	/// <summary>
	/// Drops count oil patches at ground level under the car, 0.46 seconds apart, e.g. six patches
	/// over about 2.3 seconds.
	/// </summary>
	private IEnumerator Oil (int count) {
		int i = 0;
		while (i < count) {

			Vector3 adjustedPlayerPos = player.position;
			adjustedPlayerPos.y = 0f;
			
			if (PoolManager.Instance != null)
				Instantiate(PoolManager.Instance.oil, adjustedPlayerPos, Quaternion.identity);
			
			yield return new WaitForSeconds(0.46f);
			i++;
		}
	}
	
	/// <summary>
	/// Same pattern as Oil with glue, 0.39 seconds apart.
	/// </summary>
	private IEnumerator Glue (int count) {
		int i = 0;
		while (i < count) {

			Vector3 adjustedPlayerPos = player.position;
			adjustedPlayerPos.y = 0f;
			
			if (PoolManager.Instance != null)
				Instantiate(PoolManager.Instance.glue, adjustedPlayerPos, Quaternion.identity);
			
			yield return new WaitForSeconds(0.39f);
			i++;
		}
	}
	
	/// <summary>
	/// The last direct child of the car that has a renderer decides which material is saved.
	/// </summary>
	private void SaveCurrentMat() {
		
		foreach (Transform child in player) {
		
			if (child.GetComponent<Renderer>()) {
				
				PoolManager.Instance.origMat = child.GetComponent<Renderer>().material;
				
			}
			
		}
		
	}
	
	/// <summary>
	/// A null material is ignored, and renderers already destroyed are skipped.
	/// </summary>
	private void ChangePlayerMat(Material toMat) {
		
		if (toMat == null)
			return;
		
		foreach (Renderer rend in playerRends) {
			if (rend != null) {
				rend.material = toMat;
				
			}
		}
	}
	
	/// <summary>
	/// ItemWearOffSilent puts the car back on layer 9 and restores its saved material.
	/// </summary>
	private void Ghost() {
		
		MyDebug.Log("GHOST MODE ACTIVATED");
		ChangePlayerMat(PoolManager.Instance.ghostMat);
		
		player.gameObject.layer = 17; // set GodMode
		Instantiate(PoolManager.Instance.ghostmodeParticle, player.transform.position, Quaternion.identity);
	}
	
	/// <summary>
	/// Spawns the particle and the amok object at the car and raises the state that isAmok reports
	/// until the item wears off.
	/// </summary>
	private void Amok() {

		
		Instantiate(
			PoolManager.Instance.godmodeParticle, player.transform.position, Quaternion.identity);
		
		playerCol.SetAmok(true);
		GameObject amokObject = Instantiate(PoolManager.Instance.amok);
		if(amokObject != null){
			amokObject.transform.position = player.position;
			amokObject.transform.rotation = Quaternion.identity;
			amokObject.SetActive(true);		
		}
		amok = true;
		
	}
	
	/// <summary>
	/// Flamer, LaserGrid and Laser each place a new copy of their pool prefab at the car and
	/// activate it.
	/// </summary>
	private void Flamer() {
		
		GameObject flamerObject = Instantiate(PoolManager.Instance.flamer);
		if(flamerObject != null){
			flamerObject.transform.position = player.position;
			flamerObject.transform.rotation = Quaternion.identity;
			flamerObject.SetActive(true);		
		}
		
	}
	
	private void LaserGrid() {
		
		GameObject laserGridObject = Instantiate(PoolManager.Instance.laserGrid);
		if(laserGridObject != null){
			laserGridObject.transform.position = player.position;
			laserGridObject.transform.rotation = Quaternion.identity;
			laserGridObject.SetActive(true);		
		}
		
	}
	
	private void Laser() {
		
		GameObject laserObject = Instantiate(PoolManager.Instance.laser);
		if(laserObject != null){
			laserObject.transform.position = player.position;
			laserObject.transform.rotation = Quaternion.identity;
			laserObject.SetActive(true);		
		}
		
	}
	
	/// <summary>
	/// A size below 1 gives a medium explosion, otherwise a large one; within 30 units of the car
	/// (squared distance 900) it also plays the sound, and large ones shake the camera.
	/// </summary>
	public void Explode(int size, Vector3 pos){
		
		if (size < 1)
			PoolManager.Instance.RespawnPrefab("explosionMedium", pos);
		else {
			PoolManager.Instance.RespawnPrefab("explosionLarge", pos);
		}
		
		if ((playerPos()-pos).sqrMagnitude < 900) {//30*30
			SoundManager.Instance.sfxExplosion();
			if (size > 0)
				cameraShake.ShakeMe(0.8f, 0.5f);
			
		}
	}
	
	/// <summary>
	/// The weak and strong bombs differ only in radius (20 or 24) and layer mask; both use a large
	/// explosion and a push of 25.
	/// </summary>
	public void WeakBomb(Vector3 pos) {
	
			Explode(1, pos);
			KillSurroundings(pos, 20f, "Enemy", weakExplosionMask);
			ExplosionForce(pos, 20f, 25f, weakExplosionMask);
	}
	
	public void StrongBomb(Vector3 pos) {
	
			Explode(1, pos);
			KillSurroundings(pos, 24f, "Enemy", strongExplosionMask);
			ExplosionForce(pos, 24f, 25f, strongExplosionMask);
	}
	
	/// <summary>
	/// Pushes every non-kinematic body in the radius; the center is lowered by one unit, the upward
	/// modifier 3 lifts bodies, and VelocityChange makes the push ignore mass.
	/// </summary>
	public void ExplosionForce(Vector3 explosionPos, float radius, float power, LayerMask killMask)
	{
		Collider[] hits = Physics.OverlapSphere(explosionPos, radius, killMask);
		foreach (Collider hit in hits) {
			Rigidbody rb = hit.GetComponent<Rigidbody> ();
			if (rb != null && !rb.isKinematic) 
				{
				rb.AddExplosionForce(power, explosionPos-Vector3.up, radius, 3.0f, ForceMode.VelocityChange);
				}
		}
	}
	
	/// <summary>
	/// Kills cars on layers 9 and 10 through MyCollision and calls RemoveAnim.GotHit on layer 12
	/// objects within the radius, measured from one unit below pos.
	/// </summary>
	public void KillSurroundings(Vector3 pos, float radius, string tagi, LayerMask killMask) {
		
		Collider[] hit = Physics.OverlapSphere (pos-Vector3.up, radius, killMask);
		for (int i = 0; i < hit.Length; i++) {
			
			if(hit[i].gameObject.layer == 9 || hit[i].gameObject.layer == 10) {
				
				MyCollision mc = hit[i].gameObject.GetComponent<MyCollision>();
				if (mc != null) {
					mc.KillByExplosion();
				}
			}
			
			else if (hit[i].gameObject.layer == 12) {
				
				hit[i].gameObject.GetComponent<RemoveAnim>().GotHit();
				
			}
		}
	}
	
	/// <summary>
	/// Fills the pool with pooledAmount inactive items; does nothing when items are turned off.
	/// </summary>
	private void CreatePool() {
		
		if (!useItems)
			return;
		
		busy = true;
		pooledItems = new List<GameObject>();
		
		for(int i = 0; i < pooledAmount; i++) {
			GameObject obj = Instantiate(item);
			obj.SetActive(false);
			pooledItems.Add(obj);
		}
		busy = false;
		
	}
	
	/// <summary>
	/// Returns the first inactive pooled item, or null when every one is in use or items are turned
	/// off.
	/// </summary>
	public GameObject GetPooledItem() {
		
		if (!useItems)
			return null;
		
		for (int i = 0; i < pooledItems.Count; i++) {
			if (!pooledItems[i].activeInHierarchy) {
				return pooledItems[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Puts a pooled item at pos on the ground unless the cooldown is running or pos lies within 8
	/// units of the car, e.g. 5 units away gives 25 &lt; 64 and no spawn.
	/// </summary>
	public void SpawnItem(Vector3 pos) {
		
		if (Time.time < nextItemPossibleAt || !useItems)
			return;
		
		float distanceToPlayer = (playerPos()-pos).sqrMagnitude;
		if (distanceToPlayer < 64) {//8*8
			return;
		}
		
		pos.y = 0f;
		
		GameObject spawnedItem = GetPooledItem();
		
		if (spawnedItem != null) {
			spawnedItem.transform.position = pos;
		
			spawnedItem.SetActive(true);
			nextItemPossibleAt = Time.time+5f;
		}
		
	}
	
	/// <summary>
	/// Surviving 10 icicles in one round unlocks the SNOWCAT once.
	/// </summary>
	public void IcicleSurvived() {
		
		if (!gameOver) {
			icicleSurvived++;
		
			if (!GeneralManager.Instance.isUnlocked("SNOWCAT") && icicleSurvived >= 10) {
				GeneralManager.Instance.Unlock("SNOWCAT");
				NameTimer("SNOWCAT UNLOCKED", 1.4f);
			}
		}
	}
	
	/// <summary>
	/// The total is kept in preferences across rounds.
	/// </summary>
	public void SnowmanHit() {
		
		if (!gameOver) {
			int hits = PlayerPrefs.GetInt("SnowmanCount");
			hits++;
			PlayerPrefs.SetInt("SnowmanCount", hits);
		}	
	}
	
	public void CarCrash () {
		
		if (!gameOver) {
			
			carCrashes++;
			
		}
		
		
	}
	
	/// <summary>
	/// Fires each time milestone once, with a strong bomb at the car and a flashing title; the
	/// else-if chain handles at most one milestone per frame.
	/// </summary>
	private void SubGoals() {
		if (myTime >= 180f && !notifiers[5]) {
			notifiers[5] = true;
			StrongBomb(player.position);
			TimeStepTimer("180 SEC!", 1.4f);
		}
		else if (myTime >= 150f && !notifiers[4]) {
			notifiers[4] = true;
			StrongBomb(player.position);
			TimeStepTimer("150 SEC!", 1.4f);
		}
		else if (myTime >= 120f && !notifiers[3]) {
			notifiers[3] = true;
			StrongBomb(player.position);
			TimeStepTimer("120 SEC!", 1.4f);
		}
		else if (myTime >= 90f && !notifiers[2]) {
			notifiers[2] = true;
			StrongBomb(player.position);
			TimeStepTimer("90 SEC!", 1.4f);
		}
		else if (myTime >= 60f && !notifiers[1]) {
			notifiers[1] = true;
			StrongBomb(player.position);
			TimeStepTimer("60 SEC!", 1.4f);
		}
		else if (myTime >= 30f && !notifiers[0]) {
			notifiers[0] = true;
			StrongBomb(player.position);
			TimeStepTimer("30 SEC!", 1.4f);
		}
		
	}
	
	/// <summary>
	/// Ends a combo when its window has passed; the zero position marks that there is no previous
	/// crash.
	/// </summary>
	private void ComboTimer() {
		
		if (Time.time > comboTime) {
			comboCount = 1;
			previousDeathPos2D = Vector2.zero;
		}
		
	}
	
	/// <summary>
	/// Shows the hit count at the hit's screen position; 5 or more hits from one ball unlock the TV
	/// VAN.
	/// </summary>
	public void WreckingBallHit(Vector3 hitPos, int hitsPerBall) {
		
		wreckingBallHitting = true;
		totalBallHits++;
		
		Vector3 tempScreenPos = mainCam.WorldToScreenPoint(hitPos);
		comboTransform.position = tempScreenPos;
		
		ComboTextTimer(""+hitsPerBall, 0.8f);
		
		if (hitsPerBall >= 5) {
		GeneralManager.Instance.Unlock("TV VAN");
		
		}
	}
	
	/// <summary>
	/// Chains crashes into combos; crashes farther than about 17.3 units (squared 300) from the car
	/// are ignored. Example: during a round with more than one crash counted, three crashes 0.5
	/// seconds apart and 5 units from each other raise comboCount 1, 2, 3, and the third flashes
	/// and shows the combo text.
	/// </summary>
	public void CarCrash (Vector3 deathPos) {
		
		
		if ((deathPos - playerPos()).sqrMagnitude > 300)
			return;
			
		Vector2 currentPos2D = new Vector2(deathPos.x, deathPos.z);
		
		// Counting also needs more than one crash this round and a recorded previous position.
		if (!gameOver && Time.time < comboTime && carCrashes > 1) {
			if ((currentPos2D - previousDeathPos2D).sqrMagnitude < comboSpace && previousDeathPos2D != Vector2.zero) {
				comboCount++;
				
				if (comboCount > 2) {	
				
					
					PoolManager.Instance.RespawnPrefab("flashLarge", deathPos);
					
					Vector3 tempScreenPos = mainCam.WorldToScreenPoint(deathPos);
					comboTransform.position = tempScreenPos;
					
					
					ComboTextTimer(comboCount+"X 连击!", 0.79f);
					
					if (comboCount > highestCombo) {
						highestCombo = comboCount;
					}
					
				}
				
			}
			
		}
		
		// Every accepted crash, chained or not, becomes the reference for the next one and reopens
		// the 0.9 second window.
		previousDeathPos2D = currentPos2D;
		
		comboTime = Time.time+comboTimeWindow;
		
		
		
	}
	
	private void ComboTextTimer(string teksti, float kesto) {
		
		comboText.text = teksti;
		comboTextHideAt = Time.time+kesto;
		
	}
	
	/// <summary>
	/// Removing FirstBootDone makes the next load open the title menu. A cloud save runs when both
	/// managers exist, unlockedCount is above 1 and it is not below the saved LastSavedUnlockCount.
	/// </summary>
	public void BackToTitle() {

		if (PlayerPrefs.HasKey("FirstBootDone"))
			PlayerPrefs.DeleteKey("FirstBootDone");
		
		if (SoundManager.Instance != null) {
			
			SoundManager.Instance.ChangeTrack();
			SoundManager.Instance.MenuClick();
		}
		
		if (GeneralManager.Instance != null && GPManager.Instance != null &&
		GeneralManager.Instance.unlockedCount() > 1 && GeneralManager.Instance.unlockedCount() >= PlayerPrefs.GetInt("LastSavedUnlockCount")) {
			GPManager.Instance.SaveToCloud();
		}
		
		Restart();
	}
	
	/// <summary>
	/// Starts a round only when the selected car is unlocked and TableManager reports its selection
	/// unlocked; otherwise it honks and passes the locked click to the general manager.
	/// </summary>
	public void CarSelectionDone() {
		
		AMenu.mInstance.showRateAd(1);
		
		if (!GeneralManager.Instance.isCurrentUnlocked()) {
			
			if (SoundManager.Instance != null) {
				SoundManager.Instance.Honk();
			}
			GeneralManager.Instance.ClickLocked();
			return;
		}
		
		if (!TableManager.Instance.isUnlocked()) {
			if (SoundManager.Instance != null) {
				SoundManager.Instance.Honk();
			}
			GeneralManager.Instance.ClickLocked();
			return;
		}
			
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		
		HotSwapToSelected();
		
		GameStart();
	}
	
	/// <summary>
	/// Remembers whether the car panel was open, so Start on the next load can reopen it, then
	/// loads the scene and destroys this object.
	/// </summary>
	public void ChangeScene(string toScene) {
		
		AMenu.mInstance.showRateAd(1);
		
		if (PlayerPrefs.HasKey("FirstBootDone"))
			PlayerPrefs.DeleteKey("FirstBootDone");
		
		if (SoundManager.Instance != null) {
			SoundManager.Instance.ChangeTrack();
			SoundManager.Instance.MenuClick();
		}
		
		if (MainosManager.Instance != null) {
			MainosManager.Instance.DestroyBanner();
		}
		
		GeneralManager.Instance.CheckCurrentCarUnlockStatus();
		
		if (carsPanel) {
			PlayerPrefs.SetInt("CarsMenu", 1);
		}
		else {
			PlayerPrefs.SetInt("CarsMenu", 0);
		}
		
		MySceneLoader.LoadLevel(toScene);
		Destroy(gameObject);
		
	}
	
	/// <summary>
	/// Reloads the current scene; DoRestart(true) is read by ScreenOrientation after the load,
	/// which snaps the camera and clears it.
	/// </summary>
	public void Restart () {
		
		if (MainosManager.Instance != null) {
			MainosManager.Instance.DestroyBanner();
			
			if (MainosManager.Instance.MainosKatko()) {
				MainosManager.Instance.ShowInterstitial();
			}
		}
		
		if (PoolManager.Instance != null)
			PoolManager.Instance.Reset();
		
		GeneralManager.Instance.CheckCurrentCarUnlockStatus();
		
		GeneralManager.Instance.DoRestart(true);
		
		MySceneLoader.Reload();
		Destroy(gameObject);
		
	}
	
	public void setEnemyInitSpeed(float initialSpeed) {
		
		enemyInitSpeed = initialSpeed;
		
	}
	
	public float getEnemyInitSpeed() {
		
		return enemyInitSpeed;
		
	}
	
	public float getEnemyTopSpeed() {
		
		return enemyTopSpeed;
		
	}
	
	/// <summary>
	/// Vector3.zero when no car exists.
	/// </summary>
	public Vector3 playerPos() {
		if (player != null)
			return player.position;
		
		return Vector3.zero;
	}

    public bool isFirstBootDone()
    {

        return firstBootDone;
    }

	/// <summary>
	/// Formats as mm:ss.hh from hundredths. Example 75.456: 7546 hundredths, seconds 75 give
	/// 01:15.46. Example 0.05: 5 becomes 05, the seconds part is empty, fails to parse and stays 0,
	/// giving 00:00.05.
	/// </summary>
	public string OldStyleFormattedTime(float justfloat) {

            string stime = ((int)Mathf.Round(justfloat*100)).ToString("F0");
            // Padding to two digits keeps both substrings in range.
            if(stime.Length <= 1)
                stime = "0" + stime;

			string sec = stime.Substring(0, stime.Length - 2);
			int secC;
        if (int.TryParse(sec, out secC))
        {
            secC = int.Parse(sec);
        }


        int min = ((int)Mathf.Floor(secC / 60));
        secC = secC % 60;
        sec = string.Empty + secC;
        if (secC < 10)
        {
            sec = "0" + secC;
        }
        string start = string.Empty + min;
        if (min < 10)
        {
            start = "0" + min;
        }
        string tten = stime.Substring(stime.Length - 2);
        string timetrans = start + ":" + sec + "." + tten;

        return timetrans;
        }

    /// <summary>
    /// Formats as m:s.mmm with unpadded minutes and seconds, e.g. 65.25 gives 1:5.250;
    /// TimeSpan.Minutes drops whole hours.
    /// </summary>
    public string FormattedTime(float justfloat) {
		TimeSpan t = TimeSpan.FromSeconds(justfloat);
		StringBuilder time = new StringBuilder(string.Empty, 8);
		time.AppendFormat("{0}:{1}.{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
		return time.ToString();
	}

	public void OptionsToggle() {
		AMenu.mInstance.showRateAd(1);
		SoundManager.Instance.MenuClick();
		OptionsMenu(!options);
	}

	public void CarPanelToggle() {
		AMenu.mInstance.showRateAd(1);
		SoundManager.Instance.MenuClick();
		CarsMenu(!carsPanel);
	}

	public void SignIn() {

		if (GPManager.Instance != null) {

			SoundManager.Instance.MenuClick();
			GPManager.Instance.SignIn();
		}
	}

	public void SignOut() {

		if (GPManager.Instance != null) {

			SoundManager.Instance.MenuClick();
			GPManager.Instance.SignOut();
		}
		
	}


	public void ShowLeaderboards() {

		if (GPManager.Instance != null)
		{
			SoundManager.Instance.MenuClick();
			GPManager.Instance.ShowScores("LEADERBOARD_ID_DEFAULT");
			
		}
	}

	private void ReportScore(string leaderboardName) {

		MyDebug.Log("ReportScore to "+leaderboardName);
	}

	public void ReportAchievement(string nimi) {
		
		MyDebug.Log("ReportAchievement "+nimi);
		
		if (GPManager.Instance != null)
		GPManager.Instance.ReportAchievementProgress(nimi, 100f);

	}
	
	/// <summary>
	/// Sets a specific pause state; ignored in the main menu or when already in that state, and
	/// pauses or resumes audio to match.
	/// </summary>
	public void Pause(bool status) {

		if (mainMenuPhase)
			return;
		
		if (paused == status)
			return;

		PauseMenu(status);

		if (SoundManager.Instance != null) {
			if (status)
				SoundManager.Instance.PauseAudio();
			else
				SoundManager.Instance.UnPauseAudio();
		}
	}

	/// <summary>
	/// Flips pause and audio from any state outside the main menu, with a click sound.
	/// </summary>
	public void PauseToggle() {

		if (mainMenuPhase)
			return;
		
		AMenu.mInstance.showRateAd(1);
		PauseMenu(!paused);

		if (SoundManager.Instance != null) {
			if (paused)
				SoundManager.Instance.PauseAudio();
			else
				SoundManager.Instance.UnPauseAudio();

			SoundManager.Instance.MenuClick();
		}
	}

	public void RateApp() {

		string url = string.Empty;
		url = "market://details?id=com.example.pakoforever";
		OpenURL(url);
	}

	public void OpenURL(string destination) {
		
		SoundManager.Instance.MenuClick();
		Application.OpenURL(destination);

	}

	public void SFXVol() {
		if (SoundManager.Instance != null) {

			SoundManager.Instance.SFXVolume(1);
		}
	}

	public void MusicVol() {

		if (SoundManager.Instance != null) {

			SoundManager.Instance.MusicVolume(1);
		}
	}

	public bool isGameStarted() {

		return gameStarted;

	}
	
	public bool isPaused() {

		return paused;

	}
	
	////SWAT
	
	public void ScheduleNextSwat() {
		
		nextSwatWhenCarsCrashed = carCrashes+swatWave;
		
	}
	
	/// <summary>
	/// True once crashes exceed the threshold from ScheduleNextSwat, e.g. threshold 10 needs 11
	/// crashes.
	/// </summary>
	public bool CallSwat() {

		return carCrashes > nextSwatWhenCarsCrashed;
	}
	
	public Material getGodMat() {
		return godMat;
	}
	
	public Transform getPlayerTransform() {
		
		return player;
		
	}
	
	public Vector3 getPlayerVelocity() {
		return playerRb.velocity;
	}
	
	/// <summary>
	/// Enemies register and unregister here, and duplicates are ignored; the effect methods below
	/// walk copies of this list.
	/// </summary>
	public void AddEnemy(GameObject copGO) {
		
		if (!activeEnemies.Contains(copGO))
			activeEnemies.Add(copGO);
		
	}
	
	public void RemoveEnemy(GameObject copGO) {
		
		if (activeEnemies.Contains(copGO))
			activeEnemies.Remove(copGO);
		
	}
	
	/// <summary>
	/// Each frame spawns one pooled radar marker per enemy at the car, turned to face that enemy.
	/// </summary>
	private void RadarEnemies() {
		
		
		List<GameObject> tempEnemies = new List<GameObject>(activeEnemies);
		
		foreach (GameObject curRadarTarget in tempEnemies) {
		
			GameObject radarPref = PoolManager.Instance.GetPrefab("radar");
			
			if (radarPref != null) {
				
				Vector3 toTarget = curRadarTarget.transform.position - player.position;
				radarPref.transform.position = player.position;
				radarPref.transform.rotation = Quaternion.LookRotation(toTarget, Vector3.up);
				radarPref.SetActive(true);
				
			}
			
		}			
				
		
	}
	
	/// <summary>
	/// Beams up every registered enemy, with a beam effect at each one.
	/// </summary>
	public void BeamEnemies() {
		
		
		List<GameObject> tempEnemies = new List<GameObject>(activeEnemies);
		
		foreach (GameObject curBeamTarget in tempEnemies) {
				Instantiate(PoolManager.Instance.beam, curBeamTarget.transform.position, Quaternion.identity);
				
				curBeamTarget.GetComponent<BeamUp>().BeamMeUp();
			}
		
	}
	
	/// <summary>
	/// The loop runs over a copy, so changes to activeEnemies during ClearKill do not disturb it.
	/// </summary>
	public void KillEnemies() {
		
		List<GameObject> tempEnemies = new List<GameObject>(activeEnemies);
		
		foreach (GameObject curTarget in tempEnemies) {
		
			curTarget.GetComponent<MyCollision>().ClearKill(true);
		}
		
		removeEnemies = true;
		
	}
	
	public bool enemiesBeingRemoved() {
		
		return removeEnemies;
		
	}

	/// <summary>
	/// Resets the drone and brings it in 10 units above and 13 units to the world right of the car.
	/// </summary>
	public void CallDrone() {
		
		drone.Reset();
		drone.transform.position = player.position + (Vector3.up*10f) + (Vector3.right*13f);
		drone.gameObject.SetActive(true);
		drone.SetMaster(player);
	}
	
	/// <summary>
	/// Spawns the wrecking ball 10 units behind the car.
	/// </summary>
	private void CreateWreckingBall() {
		
		Instantiate(wreckingBall, player.position + (player.forward*-10f), Quaternion.identity);
		
	}
	
	public void FreezeEnemies() {
		
		List<GameObject> tempEnemies = new List<GameObject>(activeEnemies);
		
		foreach (GameObject curTarget in tempEnemies) {
		
			curTarget.GetComponent<MyCollision>().FreezeKill();
		}
	}
	
	public void ShrinkEnemies() {
		
		List<GameObject> tempEnemies = new List<GameObject>(activeEnemies);
		
		foreach (GameObject curTarget in tempEnemies) {
		
			curTarget.GetComponent<MyCollision>().ShrinkMe();
		}
	}
	
	public void UpdateEnemyTarget(Transform nextTarget) {
		foreach (GameObject curEnemy in new List<GameObject>(activeEnemies)) {
			if (curEnemy.GetComponent<CopAI>() != null) {
				curEnemy.GetComponent<CopAI>().UpdateTarget(nextTarget);
			}
		}
	}
	
	public float getTimeScore() {
		return myTime;
	}
	
	
	/// <summary>
	/// Integer Random.Range excludes its maximum, so any paint in maalit can be returned.
	/// </summary>
	public Texture2D getRandomPaint() {
		int rnd = UnityEngine.Random.Range(0, maalit.Length);
		return maalit[rnd];
	}
	
	
	/// <summary>
	/// Enemies currently being attacked; duplicates are ignored.
	/// </summary>
	public void AttackEnemy(Transform trgt) {
		
		if (!enemiesUnderAttack.Contains(trgt)) 
			enemiesUnderAttack.Add(trgt);
		
	}
	
	public void ReleaseEnemy(Transform trgt) {
		
		if (enemiesUnderAttack.Contains(trgt)) 
			enemiesUnderAttack.Remove(trgt);
	}
	
	public bool isEnemyUnderAttack(Transform trgt) {

		return enemiesUnderAttack.Contains(trgt);
	}
	
	/// <summary>
	/// Releasing six ghosts after visiting CEMETERY unlocks the RV once.
	/// </summary>
	public void GhostBirth() {
		releasedGhosts++;
		MyDebug.Log("ghosts released: "+releasedGhosts);
		if (!GeneralManager.Instance.isUnlocked("RV") && playerHasVisited("CEMETERY") && releasedGhosts >= 6) {
			GeneralManager.Instance.Unlock("RV");
			NameTimer("RV UNLOCKED", 1.4f);
		}
	}
	
	/// <summary>
	/// Destroying two UFOs after visiting UFO ZONE unlocks the SUV once.
	/// </summary>
	public void UfoCrash() {
		crashedUfos++;
		MyDebug.Log("ufos destroyed: "+crashedUfos);
		if (!GeneralManager.Instance.isUnlocked("SUV") && playerHasVisited("UFO ZONE") && crashedUfos >= 2) {
			GeneralManager.Instance.Unlock("SUV");
			NameTimer("SUV UNLOCKED", 1.4f);
		}
		
	}
	
	/// <summary>
	/// Flips the saved VideoFX setting and applies it: the highest quality level with camera
	/// post-processing on, or level 0 with it off.
	/// </summary>
	public void SetEffects() {
		
		SoundManager.Instance.MenuClick();
		bool status = !PlayerPrefsX.GetBool("VideoFX");
		PlayerPrefsX.SetBool("VideoFX", status);
		paalla = status;
		int qualityIndex = 0;
		if (paalla)
			qualityIndex = maxQuality;
		QualitySettings.SetQualityLevel(qualityIndex, true);
		currentQuality = QualitySettings.GetQualityLevel();
		mainCam.gameObject.GetComponent<SleekRender.SleekRenderPostProcess>().enabled = paalla;
		
		
	}
	
	public void showUI() {
		
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		
		if (GPManager.Instance != null) {
			GPManager.Instance.showUI();
		}
		
	}
	
	/// <summary>
	/// Erases all preferences plus the general manager's and the table's saved data.
	/// </summary>
	public void ResetAllPrefs() {
		
		PlayerPrefs.DeleteAll();
		GeneralManager.Instance.Delete();
		TableManager.Instance.myTable.Clear();
		
	}
	
	public void SaveToCloud() {
		
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		
		if (GPManager.Instance != null) {
			GPManager.Instance.SaveToCloud();
		}
		
	}
	
	public void LoadFromCloud() {
		
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		
		if (GPManager.Instance != null) {
			GPManager.Instance.LoadFromCloud();
		}
		
	}
	
	public string getIAPPrice(string iapID) {
		
		
		return GeneralManager.Instance.getPriceString(iapID);
		
	}
	
	public void ResetNewCars() {
		
		GeneralManager.Instance.DebugResetLastCarPack();
		SoundManager.Instance.MenuClick();
	}
	public void UnlockNewCars() {
		
		GeneralManager.Instance.DebugUnlockLastCarPack();
		SoundManager.Instance.MenuClick();
		
	}
	
	/// <summary>
	/// Waits 2.6 seconds, then starts the bombing run.
	/// </summary>
	public IEnumerator PrepareBombing() {
		
		yield return new WaitForSeconds(2.6f);
		StartCoroutine(StartBombing());
		
	}
	
	/// <summary>
	/// Places four bomb targets 0.3 seconds apart, 25 units ahead of the car at ground level and
	/// -10 to 9 units to its side.
	/// </summary>
	public IEnumerator StartBombing() {
		
		if (PoolManager.Instance != null) {
			
			int count = 4;
			int i = 0;
			while (i < count) {
				yield return new WaitForSeconds(0.3f);
				
				Vector3 targetPos = player.position + player.right*UnityEngine.Random.Range(-10,10) + player.forward*25;
				targetPos.y = 0;
				Instantiate(PoolManager.Instance.targetWBomb, targetPos, Quaternion.identity);
				
				i++;
			}
		}	
	}
	
	public void SetThunderTarget(bool status, Transform tTarget) {
		
		thunderTargetAvailable = status;
		thunderTarget = tTarget;
		
	}
	
	/// <summary>
	/// Vector3.zero when no target is set.
	/// </summary>
	public Vector3 getThunderTarget() {
		
		if (thunderTargetAvailable)
			return thunderTarget.position;
		
		return Vector3.zero;
	}
	
	public bool isThunderTarget() {
		
		return thunderTargetAvailable;
		
	}
	
	/// <summary>
	/// When id is positive, unlock-everything is not purchased and the medal total has reached the
	/// NextLockedStage value saved at GameStart, a stage unlock and the highest unlocked stage are
	/// stored for Awake on the next load.
	/// </summary>
	public void Award(int id) {
		
		string[] medalNames = {"zero", "bronze", "silver", "gold", "platinum", "diamond"};
		
		if (id > 0 && !GeneralManager.Instance.isUnlockEverythingPurchased() && TableManager.Instance.getTotalCount() >= PlayerPrefs.GetInt("NextLockedStage")) {
			PlayerPrefs.SetString("UnlockedSomething", "STAGE");
			PlayerPrefs.SetInt("UnlockedStage", TableManager.Instance.getHighestStageUnlocked());
		}
		
		
	}
	
}
