/*
 * Keeps one persistent manager that owns the car roster and save data, and serves camera sizing,
 * ghost-run recording and purchase flags to the rest of the game. Awake enforces a single
 * surviving instance; Start then loads the cars dictionary from the binary file, from the
 * PlayerPrefs copy or from scratch, and UpdateCarDataDictionary tops it up and saves it. After
 * each round, callers feed results through UpdateCarSpecs and UnlockQuery, which compare totals
 * across all cars against fixed thresholds and call Unlock. Save writes the same SaveData both to
 * PlayerPrefs and to the file, and Load reads the file first and falls back to the prefs copy.
 * Purchase restores unlock fixed groups of five cars and set in-memory flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;	

public class GeneralManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake to run; any later copy destroys its own GameObject, so other code
	/// reaches the manager through this field.
	/// </summary>
	public static GeneralManager Instance;
	/// <summary>
	/// Keyed by car name, and every table here uses the same string as the key and as myName. Many
	/// methods loop over it without a null check, so they need Load or CreateCarDataDictionary to
	/// have run first.
	/// </summary>
	public Dictionary<string, CarData> cars;
	/// <summary>
	/// Frames of the run being recorded now; savedRecordData holds the last copy taken by
	/// SaveRecord, which getSavedRecord plays back.
	/// </summary>
	public List<CarRecordData> recordData = new List<CarRecordData>();
	public List<CarRecordData> savedRecordData = new List<CarRecordData>();

	/// <summary>
	/// Current camera sizes. They equal the orig values in landscape and are multiplied by
	/// aspectRatio in portrait.
	/// </summary>
	private float perspective = 23.625f;
	private float origPerspective = 23.625f;
	private float ortho = 22;
	public float origOrtho = 22;
	/// <summary>
	/// Always long side over short side once Start runs, so it is at least 1 whatever the
	/// orientation; 1.778 is the 16:9 value used before then.
	/// </summary>
	private float aspectRatio =  1.778f;

	/// <summary>
	/// Matches CarData.index, not a position in the dictionary; getCurrentCarName finds the car by
	/// scanning for this value.
	/// </summary>
	private int currentVehicleIndex;
	private bool portraitMode;

	public bool deleteSavedata;
	/// <summary>
	/// Last frame asked of getSavedRecord; -1 means nothing has been played back since
	/// ResetRecorder.
	/// </summary>
	public int frameindex = -1;

	private bool restarting = false;

	private bool lockedWasClicked = false;
	/// <summary>
	/// Time.realtimeSinceStartup value after which Update clears lockedWasClicked.
	/// </summary>
	private float clickEndTime;

	//Purchases
	private bool[] stagesPurchased = {true, false, false, false, false, false}; //JUNGLE, WOODS, DESERT, FALL, RUINS, SHOP
	private bool removeAdsPurchased = false;
	private bool carPackOnePurchased = false;
	private bool carPackTwoPurchased = false;
	private bool carPackThreePurchased = false;
	private bool carPackFourPurchased = false;
	private bool carPackFivePurchased = false;
	private bool unlockEverythingPurchased = false;
	public Purchaser myPurchase;

	public void Awake (){
		// If a copy already exists, this instance destroys itself and returns early, so it neither
		// calls DontDestroyOnLoad nor runs the delete step.
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Debug.Log("<color=#ff8800>Removing extra GM</color>");
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);

		// Delete recreates the dictionary in memory but writes no file, so the Load in Start then
		// finds no file, builds the dictionary again and saves it.
		if (deleteSavedata) {
			Debug.Log("DELETING DATA");
			PlayerPrefs.DeleteAll();
			Delete ();
		}
	}

	// Use this for initialization
	void Start () {
		// Load must come first: UpdateCarDataDictionary does nothing when cars is still null.
		Load ();
		UpdateCarDataDictionary ();

		//PLATFORM DEPENDANT CAMERA STUFF
		var h = Screen.width;
		var v = Screen.height;
		
		// Dividing the larger side by the smaller gives the same ratio in both orientations, e.g.
		// 1080x1920 and 1920x1080 both give 1.778.
		if (v> h){
			aspectRatio = (float)v/h;
		} else {
			aspectRatio = (float)h/v;
		}
		// Applies portrait sizes right away; the first Update switches back to landscape if the
		// screen is wider than tall.
		PortraitMode ();
	}

	public void ResetRecorder(){
		// A new list is assigned rather than cleared, so a list handed out earlier is left as it
		// was.
		recordData = new List<CarRecordData>();
		frameindex = -1;
	}

	public void Recorder(Vector3 p, Quaternion r){
		// Appends one frame per call; the frame count is the number of calls since ResetRecorder.
		recordData.Add(new CarRecordData(p, r));
	}

	public void SaveRecord(){
		// Copies into a new list, so later Recorder calls add to recordData only and leave the
		// saved run unchanged.
		savedRecordData = new List<CarRecordData>(recordData);
	}

	public int getSavedRecordFrameCount(){
		if (savedRecordData != null && savedRecordData.Count > 0){
			return savedRecordData.Count;
		}
		return 0;
	}

	/// <summary>
	/// Frames past the end return the last frame, so playback holds the final pose: with 100
	/// frames, frame 150 gives frame 99. With no frames it returns a pose 999 units below the
	/// origin.
	/// </summary>
	public CarRecordData getSavedRecord(int frame){
		frameindex = frame;
		if (frameindex < savedRecordData.Count){
			return savedRecordData[frameindex];
		} else {
			if (savedRecordData!=null && savedRecordData.Count>0){
				return savedRecordData[savedRecordData.Count-1];
			}
		}

		return new CarRecordData(-Vector3.up*999f, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so the camera sizes follow a device rotation without any call from the
		// camera code.
		ScreenOrientation ();

		// Clears the locked-click flag once the short window set by ClickLocked has passed.
		if (lockedWasClicked){
			if (Time.realtimeSinceStartup > clickEndTime){
				lockedWasClicked= false;
			}
		}
	}

	private void Developer(){
		if (Input.GetKeyDown(KeyCode.P)){
			UnlockEverything ();
		}
	}



	/// <summary>
	/// Unlock goes by dictionary key, so this only works because each key equals its car's myName.
	/// Cars already unlocked are skipped inside Unlock.
	/// </summary>
	public void UnlockEverything(){

		foreach (string key in cars.Keys) {
			Unlock(cars[key].myName);
		}
	}

	/// <summary>
	/// Only stores the flag; RestartInProgress hands it back to whoever checks it.
	/// </summary>
	public void DoRestart(bool status){
		restarting = status;
	}

	public bool RestartInProgress(){
		return restarting;
	}

	private void ScreenOrientation(){
		// A square screen counts as portrait, since only a strictly wider screen selects
		// landscape.
		if (Screen.width > Screen.height){
			LandscapeMode();
		} else {
			PortraitMode();
		}
	}

	private void LandscapeMode(){
		// DestroyBanner is called only when the mode actually changes from portrait, not on every
		// frame that stays in landscape.
		if (portraitMode){
			if (MainosManager.Instance != null)MainosManager.Instance.DestroyBanner();
		}
		portraitMode = false;
		ortho = origOrtho;
		perspective = origPerspective;
	}

	private void PortraitMode(){
		// Same guard as LandscapeMode: the banner call happens only on a switch into portrait, and
		// also on the first call from Start, since portraitMode starts false.
		if (!portraitMode){
			if (MainosManager.Instance != null)MainosManager.Instance.DestroyBanner();
		}
		portraitMode = true;
		// With aspectRatio 1.778, ortho becomes 22 × 1.778 ≈ 39.1 and perspective 23.625 × 1.778 ≈
		// 42.0, widening the view to fit the narrow screen.
		ortho = origOrtho * aspectRatio;
		perspective = origPerspective * aspectRatio;
	}

	public bool isPortrait(){
		return portraitMode;
	}

	public float getAspectRatio(){
		return aspectRatio;
	}

	public float currentOrtho(){
		return ortho;
	}

	public float currentPerspective(){
		return perspective;
	}

	public void UpdateCarSpecs(float timeScore, int crashCount, float traveledDistance, int itemsThisRound, bool specialFound){
		// Credits the round to whichever car is current now, so the selection must not change
		// between the round and this call.
		string wCarName = getCurrentCarName ();

		if (cars != null && cars.ContainsKey(wCarName)){
			cars[wCarName].UpdateData(timeScore, crashCount, traveledDistance, itemsThisRound, specialFound);
		}
	}

	/// <summary>
	/// Every test reads stored per-car records, so a round's results count only if UpdateCarSpecs
	/// has already stored them. Unlock returns at once for cars already unlocked, so running this
	/// after every round is harmless.
	/// </summary>
	public void UnlockQuery(float timeScore, int crashCount, float traveledDistance, int itemsThisRound, bool specialFound){
		MyDebug.Log ("<color=#FFFFFFFF>Check unlocks for</color> carID: " + currentVehicleIndex + ", timeScore: " + timeScore + " crashCount: " + crashCount + ", traveledDistance: " + traveledDistance );

		//OG do nothing
		//MUSCLE
		if (CarCountTimeRecord(20f)>=1)Unlock("MUSCLE");
		//HEARSE
		if (CarCountTimeRecord(30f)>=2)Unlock("HEARSE");
		//GROOVEBUS
		if (CarCountDistRecord(1000f)>=1)Unlock("GROOVEBUS");
		//RICKSHAW (yhteensä 90s)
		if (CarCountTimeRecord(90f)>=1)Unlock("RICKSHAW");
		//SEDAN
		if (TimeRecord("HEARSE")>=45f)Unlock("SEDAN");
		//RALLY (150 törmäystä yhdessä pelissä)
		if (crashCount>=150)Unlock("RALLY");
		//PICKUP (10 powerupia yhdessä pelissä)
		if (itemsThisRound>=10)Unlock("PICKUP");
		//COUPE (45 sek kolmen auton kanssa)
		if (CarCountTimeRecord(45f)>=5)Unlock("COUPE");
		//BEAST (1000 pelikertaa)
		if (GamesPlayedTotal()>=1000)Unlock("BEAST");
		//SUPER (60 sek ja 10 autoa)
		if (CarCountTimeRecord(60f)>=10)Unlock("SUPER");
		//TRUCK -> 2000 metrin perään
		if (CarCountDistRecord(2000f)>=1)Unlock("TRUCK");
		//TAXI (60 sek, 15 autoa)
		if (CarCountTimeRecord(60f)>=15)Unlock("TAXI");
		//POLICE (90 sek, 3 autoa)
		if (CarCountTimeRecord(90f)>=3)Unlock("POLICE");
		//BULLDOZER (1500 pelikertaa)
		if (GamesPlayedTotal()>=1500)Unlock("BULLDOZER");
		//AMBULANCE (10 lääkintäpakkausta)
		if (PlayerPrefs.GetInt("MedkitsFound")>=10)Unlock("AMBULANCE");
		//FROG (45sek 20 autoa)
		if (CarCountTimeRecord(45f)>=20)Unlock("FROG");
		//CLASSIC (kilometrejä 1000km / 1000 000 metriä)
		if (TotalOdometer()>=1000000)Unlock("CLASSIC");
		//SAFARI (30 lumiukkoa hajotettu)
		if(PlayerPrefs.GetInt("SnowmanCount")>=30)Unlock("SAFARI");

		//STAGE 2
		if (PlayerPrefs.GetInt("StageIndex")==2){
			//COUNTRYMAN
			if (itemsThisRound>=10)Unlock("COUNTRYMAN");
			//LOWRIDER (90 sek)
			if (timeScore>=90f)Unlock("LOWRIDER");
		}
		//ROD (60 sek LOWRIDER)
		if (TimeRecord("LOWRIDER")>=60f)Unlock("ROD");
		//BUGSIE (50 ohjusta)
		if (PlayerPrefs.GetInt("MissilesLaunched")>=50)Unlock("BUGSIE");
		//GATO (90 sek BULLDOZER)
		if (TimeRecord("BULLDOZER")>=90f)Unlock("GATO");
		//TYYNE (60 sek ja 30 autoa)
		if (CarCountTimeRecord(60f)>=30)Unlock("TYYNE");

		//CONDITIONED UNLOCKS
		//LOWRIDER (90s WOODS World)
		if (PlayerPrefs.GetFloat("BestTime_woods")>=90f)Unlock("LOWRIDER");
		//OTO (90s DESERT World)
		if (PlayerPrefs.GetFloat("BestTime_desert")>=90f)Unlock("OTO");
		//SCREAM (90s CAR SHOP World)
		if (PlayerPrefs.GetFloat("BestTime_carshop")>=90f)Unlock("SCREAM");
		//EXPLORER (90s RUINS World)
		if (PlayerPrefs.GetFloat("BestTime_ruins")>=90f)Unlock("EXPLORER");

		// These are separate ifs: 25 unlocked reports both OVER_DELTA and STRATO, 12 reports
		// STRATO only, 7 reports STRATUS only, and 4 reports nothing.
		if (unlockedCount ()>=20)
		{
			GameManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_UNVEIL_OVER_DELTA");
		}
		if (unlockedCount ()>=10)
		{
			GameManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_UNVEIL_STRATO");
		}
		else if (unlockedCount ()>=5)
		{
			GameManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_UNVEIL_STRATUS");
		}
	}



	/// <summary>
	/// Adds up itemsPicked over every car; it returns 0 when cars is null.
	/// </summary>
	private int TotalItemsPicked(){
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				a += cars[key].itemsPicked;
			}
		}
		return a;
	}

	/// <summary>
	/// Counts cars, not items: with itemsPicked of 12, 3 and 10 and rajaArvo 10 it returns 2.
	/// </summary>
	private int CarPickedItemsRecord(int rajaArvo){ //Koska minkä verran esineitä kerättiin se arvo tallennettu per auto.
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].itemsPicked>=rajaArvo)a++;
			}
		}
		return a;
	}

	private int CarOdometerRecord(int rajaArvo){
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].odometer>=rajaArvo)a++;
			}
		}
		return a;
	}

	/// <summary>
	/// Counts how many cars have a timeRecord of at least rajaArvo. With records 25, 35 and 10 and
	/// rajaArvo 30 it returns 1, so HEARSE, which needs 2 at 30, would stay locked.
	/// </summary>
	private int CarCountTimeRecord(float rajaArvo){ //Kuinka monta autoa overall highscore ylitti annetun rajan
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].timeRecord >= rajaArvo)a++;
			}
		}
		return a;
	}

	/// <summary>
	/// Same counting as CarCountTimeRecord, applied to distanceRecord; the GROOVEBUS and TRUCK
	/// rules need just one car past the distance.
	/// </summary>
	private int CarCountDistRecord(float rajaArvo){ //Kuinka monta autoa overall highscore ylitti annetun rajan
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].distanceRecord >= rajaArvo)a++;
			}
		}
		return a;
	}

	/// <summary>
	/// Highest timeRecord of any car, starting from 0, so it never returns a negative value. Used
	/// only for progress text.
	/// </summary>
	private float TimeRecord(){ //Overall BEST TIME RECORD
		float a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].timeRecord > a)a = cars[key].timeRecord;
			}
		}
		return a;
	}

	private float DistRecord(){ //Overall BEST DIST RECORD
		float a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].distanceRecord > a)a = cars[key].distanceRecord;
			}
		}
		return a;
	}

	private int CarCountSpecial(int rajaArvo){ 
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				if (cars[key].specialsFound >= rajaArvo)a++;
			}
		}
		return a;
	}

	/// <summary>
	/// Sums games over every car. BEAST and BULLDOZER compare this total against 1000 and 1500.
	/// </summary>
	public int GamesPlayedTotal(){
		int a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				a += cars[key].games;
			}
		}
		return a;
	}

	/// <summary>
	/// Same sum over a dictionary given by the caller instead of the cars field.
	/// </summary>
	public int GamesPlayedTotal(Dictionary<string, CarData> carSelection){
		int a = 0;
		if (carSelection != null){
			foreach (string key in carSelection.Keys) {
				a += carSelection[key].games;
			}
		}
		return a;
	}

	public int UnlockCount(Dictionary<string, CarData> carSelection){ //HOW MANY CARS ARE UNLOCKED IN SELECTED GAME MODE
		int a = 0;
		if (carSelection != null){
			foreach (string key in carSelection.Keys) {
				if (carSelection[key].unlocked)a++;
			}
		}
		return a;
	}

	/// <summary>
	/// Best time of one named car; an unknown name or a null dictionary gives 0, which fails every
	/// threshold.
	/// </summary>
	public float TimeRecord(string wCar){
		float a = 0f;
		if (cars != null && cars.ContainsKey(wCar)){
			a = cars[wCar].timeRecord;
		}
		return a;
	}

	public float TimePlayedTotal(){
		float a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				a += cars[key].totalTime;
			}
		}
		return a;
	}

	/// <summary>
	/// Sums odometer over every car; CLASSIC needs 1,000,000, a total that several cars can reach
	/// together.
	/// </summary>
	private float TotalOdometer(){
		float a = 0;
		if (cars != null){
			foreach (string key in cars.Keys) {
				a += cars[key].odometer;
			}
		}
		return a;
	}

	/// <summary>
	/// An unknown name leaves currentVehicleIndex unchanged. If several cars shared the name, the
	/// last one visited would win.
	/// </summary>
	public void selectCar(string selection){
		foreach (string key in cars.Keys) {
			if (cars[key].myName == selection){
				currentVehicleIndex = cars[key].index;
			}
		}
	}

	/// <summary>
	/// Wraps at both ends, which only works while the indexes run 0 to Count-1 with no gaps. With
	/// 44 cars, 43 + 1 becomes 0 and 0 - 1 becomes 43.
	/// </summary>
	public void browseCars(int suunta){
		currentVehicleIndex += suunta;

		if (currentVehicleIndex >= cars.Count){
			currentVehicleIndex = 0;
		} else if (currentVehicleIndex < 0){
			currentVehicleIndex = cars.Count - 1;
		}

		// Stores the browsed name and drops ManualBrowseIndex, so only the latest browse is kept
		// in prefs.
		PlayerPrefs.SetString("LastBrowsedCar",getCurrentCarName());

		if (PlayerPrefs.HasKey("ManualBrowseIndex")){
			PlayerPrefs.DeleteKey("ManualBrowseIndex");
		}

		Debug.LogError ("GeneralManager - browseCars - " + getCurrentCarName () + " - " + isUnlocked(getCurrentCarName()).ToString() );
		// The video is hidden on every step and shown again only for a locked car. The Save just
		// before it writes the new index to both save copies.
		AMenu.mInstance.hideVideo ();
		if (!isUnlocked (getCurrentCarName ())) {
			Save ();
			AMenu.mInstance.showVideo (getCurrentCarName ());
		}
	}

	/// <summary>
	/// Falls back to index 0, the OG car, which both dictionary builders create unlocked.
	/// </summary>
	public void CheckCurrentCarUnlockStatus(){
		if (!isUnlocked(getCurrentCarName())){
			currentVehicleIndex = 0;
		}
	}

	public void setCurrentCarIndex(int id){
		// Any out-of-range id, negative ones included, selects index 0 instead of throwing.
		if (id >= 0 && id < cars.Count){
			currentVehicleIndex = id;
		} else {
			currentVehicleIndex = 0;
		}
	}

	public int getCurrentCarIndex(){
		return currentVehicleIndex;
	}

	public int getTotalCarCount(){
		if (cars != null){
			return cars.Count;
		}
		return 0;
	}

	public string getCurrentCarName(){
		// Stays "???" when no car carries currentVehicleIndex. Methods that look this name up in
		// cars then find nothing and do nothing.
		string a = "???";
		foreach (string key in cars.Keys) {
			if (cars[key].index == currentVehicleIndex){
				a = cars[key].myName;
			}
		}
		return a;
	}

	public string getCurrentCarSpecs(){
		string a = string.Empty;
		foreach (string key in cars.Keys) {
			if (cars[key].index == currentVehicleIndex){
				a = cars[key].Specs();

				// Progress text is added only for cars still locked and not temporarily unlocked
				// through AMenu.
				if (!cars[key].unlocked && !AMenu.mInstance.isTemporaryUnlocked(cars[key].myName)){
					a += DynamicUnlockInfo();
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Picks a progress line from the current car's name. Cars without a branch, such as OG, HEAVY
	/// VAN or COUNTRYMAN, get an empty string. Each value is read live when the specs text is
	/// built, so it shows the latest totals.
	/// </summary>
	private string DynamicUnlockInfo(){
		string b = string.Empty;

		//OG do nothing
		//MUSCLE
		if (getCurrentCarName() == "MUSCLE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最佳时间: "+TimeRecord()+ " 秒</color>";
		}
		//HEARSE
		else if (getCurrentCarName() == "HEARSE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(30f)+(CarCountTimeRecord(30f)!=1?" 车":" 车")+"已经生存了 30 秒</color>";
		}
		//GROOVEBUS
		else if (getCurrentCarName() == "GROOVEBUS")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最远距离: "+DistRecord()+ " 米</color>";
		}
		//RICKSHAW (yhteensä 90s)
		else if (getCurrentCarName() == "RICKSHAW")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最佳时间: "+TimeRecord()+ " 秒</color>";
		}
		//SEDAN
		else if (getCurrentCarName() == "SEDAN")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n听说已经生存了: "+TimeRecord("HEARSE")+ " 秒</color>";
		}
		//RALLY (150 törmäystä yhdessä pelissä)
		else if (getCurrentCarName() == "RALLY")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最大损坏次数: "+PlayerPrefs.GetInt("BestCrashCount")+"</color>";
		}
		//PICKUP (10 powerupia yhdessä pelissä)
		else if (getCurrentCarName() == "PICKUP")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最大能源: "+PlayerPrefs.GetInt("BestItemCount")+"</color>";
		}
		//COUPE (45 sek kolmen auton kanssa)
		else if (getCurrentCarName() == "COUPE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(45f)+ (CarCountTimeRecord(45f)!=1?" 车":" 车")+"已经生存了 45 秒</color>";
		}
		//BEAST (1000 pelikertaa)
		else if (getCurrentCarName() == "BEAST")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+GamesPlayedTotal()+ " 游戏次数</color>";
		}
		//SUPER (60 sek ja 10 autoa)
		else if (getCurrentCarName() == "SUPER")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(60f)+(CarCountTimeRecord(60f)!=1?" 车":" 车")+"已经生存了 60 秒</color>";
		}
		//TRUCK -> 2000 metrin perään
		else if (getCurrentCarName() == "TRUCK")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n最远距离: "+DistRecord()+ " 米</color>";
		}
		//TAXI (60 sek, 15 autoa)
		else if (getCurrentCarName() == "TAXI")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(60f)+(CarCountTimeRecord(60f)!=1?" 车":" 车")+"已经生存了 60 秒</color>";
		}
		//POLICE (90 sek, 3 autoa)
		else if (getCurrentCarName() == "POLICE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(90f)+(CarCountTimeRecord(90f)!=1?" 车":" 车")+"已经生存了 90 秒</color>";
		}
		//BULLDOZER (1500 pelikertaa)
		else if (getCurrentCarName() == "BULLDOZER")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+GamesPlayedTotal()+(GamesPlayedTotal()!=1?" 游戏 ":" 游戏 ")+"次数</color>";
		}
		//AMBULANCE (10 lääkintäpakkausta)
		else if (getCurrentCarName() == "AMBULANCE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n发现医疗工具包: "+PlayerPrefs.GetInt("MedkitsFound")+"</color>";
		}
		//SAFARI (30 lumiukkoa hajotettu)
		else if (getCurrentCarName() == "SAFARI")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n雪人损坏: "+PlayerPrefs.GetInt("SnowmanCount")+"</color>";
		}
		//CLASSIC (kilometrejä 1000km / 1000 000 metriä)
		else if (getCurrentCarName() == "CLASSIC")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n全部行驶距离: "+MyUtils.formattedDistance(TotalOdometer())+"</color>";
		}
		//FROG (45sek 20 autoa)
		else if (getCurrentCarName() == "FROG")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(45f)+ (CarCountTimeRecord(45f)!=1?" 车":" 车")+"已经生存了 45 秒</color>";
		}

		//ROD (60 sek LOWRIDER)
		else if (getCurrentCarName() == "ROD")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n已经生存了: "+TimeRecord("LOWRIDER")+ " 秒</color>";
		}
		//BUGSIE (50 ohjusta)
		else if (getCurrentCarName() == "BUGSIE")
		{
			// The only line that shows its goal as a fraction, with 50 matching the BUGSIE rule in
			// UnlockQuery.
			b = "\n\n<color=#BBBBBB>当前状态\n导弹发射: "+PlayerPrefs.GetInt("MissilesLaunched")+"/50</color>";
		}
		//GATO (90 sek BULLDOZER)
		else if (getCurrentCarName() == "GATO")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n推土机幸存下来了: "+TimeRecord("BULLDOZER")+ " 秒</color>";
		}
		//TYYNE (60 sek ja 30 autoa)
		else if (getCurrentCarName() == "TYYNE")
		{
			b = "\n\n<color=#BBBBBB>当前状态\n"+CarCountTimeRecord(60f)+(CarCountTimeRecord(90f)!=1?" 车":" 车")+"已经生存了 60 秒</color>";
		}


		// AQUIRED
		else if (getCurrentCarName() == "LOWRIDER")
		{
			// This branch and the three after it show a per-world best time from PlayerPrefs, the
			// same key the matching unlock rule in UnlockQuery compares against 90 seconds.
			b = "\n\n<color=#BBBBBB>木之世界记录\n"+MyUtils.floatToTimecodeString(PlayerPrefs.GetFloat("BestTime_woods"))+"</color>";
		}
		else if (getCurrentCarName() == "OTO")
		{
			b = "\n\n<color=#BBBBBB>沙之世界记录\n"+MyUtils.floatToTimecodeString(PlayerPrefs.GetFloat("BestTime_desert"))+"</color>";
		}
		else if (getCurrentCarName() == "EXPLORER")
		{
			b = "\n\n<color=#BBBBBB>损坏记录\n"+MyUtils.floatToTimecodeString(PlayerPrefs.GetFloat("BestTime_ruins"))+"</color>";
		}
		else if (getCurrentCarName() == "SCREAM")
		{
			b = "\n\n<color=#BBBBBB>商店记录\n"+MyUtils.floatToTimecodeString(PlayerPrefs.GetFloat("BestTime_carshop"))+"</color>";
		}
		return b;
	}
	
	/// <summary>
	/// Replaces any dictionary already held, which drops all progress in memory. Load and Delete
	/// call it when no usable save exists.
	/// </summary>
	private void CreateCarDataDictionary (){ //Tätä käytetään kun aloitetaan uudestaan/ei cloudsaveja
		MyDebug.Log("Creating car data directory");
		if (cars != null){
			MyDebug.Log("Warning: overriding cars directory");
		}
		//	index	name	unlocked 	description
		cars = new Dictionary<string, CarData>();

		///STAGE 0 JUNGLE + 1 MOAI:
		cars.Add ("OG",			new CarData(0,	"OG",		true, 	"YOUR FIRST CAR"));
		cars.Add ("MUSCLE",		new CarData(1,	"MUSCLE",	false, 	"SURVIVE 20 SECONDS"));
		cars.Add ("HEARSE",		new CarData(2,	"HEARSE",	false, 	"SURVIVE 30 SECONDS\nWITH 2 CARS"));
		cars.Add ("SEDAN",		new CarData(3,	"SEDAN",	false, 	"SURVIVE 45 SECONDS\nWITH HEARSE"));
		cars.Add ("RICKSHAW",	new CarData(4,	"RICKSHAW",	false, 	"SURVIVE 90 SECONDS"));
		cars.Add ("GROOVEBUS",	new CarData(5,	"GROOVEBUS",false, 	"DRIVE 1000 METERS\nFROM THE START POINT"));
		cars.Add ("RALLY",		new CarData(6,	"RALLY",	false, 	"150 CAR CRASHES\nIN ONE GAME"));
		cars.Add ("PICKUP",		new CarData(7,	"PICKUP",	false, 	"PICK 10 POWERUPS\nIN ONE GAME"));
		cars.Add ("COUPE",		new CarData(8,	"COUPE",	false, 	"SURVIVE 45 SECONDS\nWITH 5 CARS"));
		// MOAI CAR:
		cars.Add ("HEAVY VAN",	new CarData(9,	"HEAVY VAN",false, 	"SURVIVE THE PAKOCALYPSE"));

		///STAGE 2 PORTALS:
		cars.Add ("MEGA",	new CarData(10,	"MEGA",	false,	"DRIVE THROUGH THE CHECKPOINT"));
		cars.Add ("RV",		new CarData(11,	"RV",	false, 	"RELEASE THE GHOSTS"));
		cars.Add ("SCRAP",	new CarData(12,	"SCRAP",false, 	"WAKE UP THE RUMBLER"));

		///STAGE 3 ROOM:
		cars.Add ("SUPER",	new CarData(13,	"SUPER",false, 	"SURVIVE 60 SECONDS\nWITH 10 CARS"));
		cars.Add ("SUV",	new CarData(14,	"SUV",	false, 	"DESTROY UFO EVIDENCE"));

		///STAGE 4 GRAND:
		cars.Add ("TRUCK",	new CarData(15,	"TRUCK",false,	"DRIVE 2000 METERS\nFROM THE START POINT"));
		cars.Add ("BEAST",	new CarData(16,	"BEAST",false,	"1000 GAMES PLAYED"));

		///STAGE 5 UPTOWN:
		cars.Add ("COOL BUS",	new CarData(17,	"COOL BUS",	false,		"DISTRACT THE HELICOPTER"));
		cars.Add ("MINIPLANE",	new CarData(18,	"MINIPLANE",false,		"FIND THE MINIPLANE"));
		cars.Add ("TAXI",		new CarData(19,	"TAXI",false,		"SURVIVE 60 SECONDS\nWITH 15 CARS"));
		cars.Add ("POLICE",		new CarData(20,	"POLICE",	false,		"SURVIVE 90 SECONDS\nWITH 3 CARS"));
		cars.Add ("AMBULANCE",	new CarData(21,	"AMBULANCE",false,		"COLLECT 10 MEDKITS"));
		cars.Add ("FIRE TRUCK",	new CarData(22,	"FIRE TRUCK",false,		"DRIVE AROUND THE FIRE HYDRANT"));
		cars.Add ("BULLDOZER",new CarData(23,	"BULLDOZER",false,	"ACCUMULATE\n1500 GAMES PLAYED"));

		///STAGE 6 WINTER:
		cars.Add ("FEST VAN",	new CarData(24,	"FEST VAN",false,	"DRIVE AROUND THE BIG TREE"));
		cars.Add ("SAFARI",		new CarData(25,	"SAFARI",false,		"DESTROY 30 SNOWMEN"));
		cars.Add ("SNOWCAT",	new CarData(26,	"SNOWCAT",false,	"SURVIVE THE ICICLES"));
		cars.Add ("FROG",		new CarData(27,	"FROG",false,		"SURVIVE 45 SECONDS\nWITH 20 CARS"));
		cars.Add ("CLASSIC",	new CarData(28,"CLASSIC",false,		"ACCUMULATE 1000 KM DRIVEN"));

		///STAGE 7 WOODS
		cars.Add ("COUNTRYMAN",		new CarData(29,"COUNTRYMAN",false,	"PICK 10 POWERUPS\nIN THE WOODS"));
		cars.Add ("LOWRIDER",		new CarData(30,"LOWRIDER",false,	"SURVIVE 90 SECONDS\nIN THE WOODS"));
		cars.Add ("TV VAN",			new CarData(31,"TV VAN",false,		"DESTROY 5 COPS\nWITH A WRECKING BALL"));
		cars.Add ("SLICE",			new CarData(32,"SLICE",false,		"WAKE UP THE BEAR"));
		cars.Add ("ROD",			new CarData(33,"ROD",false,			"SURVIVE 60 SECONDS\nWITH LOWRIDER"));

		///STAGE 8 RUINS
		cars.Add ("EXPLORER",		new CarData(34,"EXPLORER",false,	"SURVIVE 90 SECONDS\nIN THE RUINS"));
		cars.Add ("TRACTOR",		new CarData(35,"TRACTOR",false,		"FIND THE BIG TIRE"));

		///STAGE 9 DESERT
		cars.Add ("OTO",			new CarData(36,"OTO",false,			"SURVIVE 90 SECONDS\nIN THE DESERT"));

		///STAGE 10 CARSHOP
		cars.Add ("SCREAM",			new CarData(37,"SCREAM",false,		"SURVIVE 90 SECONDS\nIN THE CAR SHOP"));
		cars.Add ("HARM",			new CarData(38,"HARM",false,		"DESTROY THE ROCK KING"));
		cars.Add ("BUGSIE",			new CarData(39,"BUGSIE",false,		"LAUNCH 50 MISSILES"));
		cars.Add ("GLASSIE",		new CarData(40,"GLASSIE",false,		"BREAK THE GLASS"));
		cars.Add ("GATO",			new CarData(41,"GATO",false,		"SURVIVE 90 SECONDS\nWITH BULLDOZER"));
		cars.Add ("ULTRA",			new CarData(42,"ULTRA",false,		"FIND THE BIG ULTRA CAR"));
		cars.Add ("TYYNE",			new CarData(43,"TYYNE",false,		"SURVIVE 60 SECONDS\nWITH 30 CARS"));
	}

	/// <summary>
	/// Adds any car missing from an older save with default values, keeping the progress of cars
	/// already there, then reapplies some indexes and LOCKED texts. Cars in the save but not in
	/// this list are left alone.
	/// </summary>
	private void UpdateCarDataDictionary (){ //Päivittää dictionaryn variableita, ei poista liikaa jos joku car ylimääräinen
		MyDebug.Log("Updating car data directory");
		// Without a dictionary there is nothing to merge into, so the method returns before the
		// Save at its end.
		if (cars == null){
			MyDebug.Log("Warning: no car directory found");
			return;
		}
		//	index	name	unlocked 	description
		
		///STAGE 0 JUNGLE + 1 MOAI:
		if (!cars.ContainsKey("OG"))		cars.Add ("OG",			new CarData(0,	"OG",		true, 	"YOUR FIRST CAR"));
		if (!cars.ContainsKey("MUSCLE"))	cars.Add ("MUSCLE",		new CarData(1,	"MUSCLE",	false, 	"SURVIVE 20 SECONDS"));
		if (!cars.ContainsKey("HEARSE"))	cars.Add ("HEARSE",		new CarData(2,	"HEARSE",	false, 	"SURVIVE 30 SECONDS\nWITH 2 CARS"));
		if (!cars.ContainsKey("SEDAN"))		cars.Add ("SEDAN",		new CarData(3,	"SEDAN",	false, 	"SURVIVE 45 SECONDS\nWITH HEARSE"));
		if (!cars.ContainsKey("RICKSHAW"))	cars.Add ("RICKSHAW",	new CarData(4,	"RICKSHAW",	false, 	"SURVIVE 90 SECONDS"));
		if (!cars.ContainsKey("GROOVEBUS"))	cars.Add ("GROOVEBUS",	new CarData(5,	"GROOVEBUS",false, 	"DRIVE 1000 METERS\nFROM THE START POINT"));
		if (!cars.ContainsKey("RALLY"))		cars.Add ("RALLY",		new CarData(6,	"RALLY",	false, 	"150 CAR CRASHES\nIN ONE GAME"));
		if (!cars.ContainsKey("PICKUP"))	cars.Add ("PICKUP",		new CarData(7,	"PICKUP",	false, 	"PICK 10 POWERUPS\nIN ONE GAME"));
		if (!cars.ContainsKey("COUPE"))		cars.Add ("COUPE",		new CarData(8,	"COUPE",	false, 	"SURVIVE 45 SECONDS\nWITH 5 CARS"));
		// MOAI CAR:
		if (!cars.ContainsKey("HEAVY VAN"))	cars.Add ("HEAVY VAN",	new CarData(9,	"HEAVY VAN",false, 	"SURVIVE THE PAKOCALYPSE"));
		
		///STAGE 2 PORTALS:
		if (!cars.ContainsKey("MEGA"))			cars.Add ("MEGA",	new CarData(10,	"MEGA",	false,	"DRIVE THROUGH THE CHECKPOINT"));
		if (!cars.ContainsKey("RV"))			cars.Add ("RV",		new CarData(11,	"RV",	false, 	"RELEASE THE GHOSTS"));
		if (!cars.ContainsKey("SCRAP"))			cars.Add ("SCRAP",	new CarData(12,	"SCRAP",false, 	"WAKE UP THE RUMBLER"));
		
		///STAGE 3 ROOM:
		if (!cars.ContainsKey("SUPER"))			cars.Add ("SUPER",	new CarData(13,	"SUPER",false, 	"SURVIVE 60 SECONDS\nWITH 10 CARS"));
		if (!cars.ContainsKey("SUV"))			cars.Add ("SUV",	new CarData(14,	"SUV",	false, 	"DESTROY UFO EVIDENCE"));
		
		///STAGE 4 GRAND:
		if (!cars.ContainsKey("TRUCK"))			cars.Add ("TRUCK",	new CarData(15,	"TRUCK",false,	"DRIVE 2000 METERS\nFROM THE START POINT"));
		if (!cars.ContainsKey("BEAST"))			cars.Add ("BEAST",	new CarData(16,	"BEAST",false,	"1000 GAMES PLAYED"));
		
		///STAGE 5 UPTOWN:
		if (!cars.ContainsKey("COOL BUS"))		cars.Add ("COOL BUS",	new CarData(17,	"COOL BUS",	false,		"DISTRACT THE HELICOPTER"));
		if (!cars.ContainsKey("MINIPLANE"))		cars.Add ("MINIPLANE",	new CarData(18,	"MINIPLANE",false,		"FIND THE MINIPLANE"));
		if (!cars.ContainsKey("TAXI"))			cars.Add ("TAXI",		new CarData(19,	"TAXI",false,		"SURVIVE 60 SECONDS\nWITH 15 CARS"));
		if (!cars.ContainsKey("POLICE"))		cars.Add ("POLICE",		new CarData(20,	"POLICE",	false,		"SURVIVE 90 SECONDS\nWITH 3 CARS"));
		if (!cars.ContainsKey("AMBULANCE"))		cars.Add ("AMBULANCE",	new CarData(21,	"AMBULANCE",false,		"COLLECT 10 MEDKITS"));
		if (!cars.ContainsKey("FIRE TRUCK"))	cars.Add ("FIRE TRUCK",	new CarData(22,	"FIRE TRUCK",false,		"DRIVE AROUND THE FIRE HYDRANT"));
		if (!cars.ContainsKey("BULLDOZER"))		cars.Add ("BULLDOZER",new CarData(23,	"BULLDOZER",false,	"ACCUMULATE\n1500 GAMES PLAYED"));
		
		///STAGE 6 WINTER:
		if (!cars.ContainsKey("FEST VAN"))		cars.Add ("FEST VAN",	new CarData(24,	"FEST VAN",false,	"DRIVE AROUND THE BIG TREE"));
		if (!cars.ContainsKey("SAFARI"))		cars.Add ("SAFARI",		new CarData(25,	"SAFARI",false,		"DESTROY 30 SNOWMEN"));
		if (!cars.ContainsKey("SNOWCAT"))		cars.Add ("SNOWCAT",	new CarData(26,	"SNOWCAT",false,	"SURVIVE THE ICICLES"));
		if (!cars.ContainsKey("FROG"))			cars.Add ("FROG",		new CarData(27,	"FROG",false,		"SURVIVE 45 SECONDS\nWITH 20 CARS"));
		if (!cars.ContainsKey("CLASSIC"))		cars.Add ("CLASSIC",	new CarData(28,"CLASSIC",false,		"ACCUMULATE 1000 KM DRIVEN"));
		
		///STAGE 7 WOODS
		if (!cars.ContainsKey("COUNTRYMAN"))	cars.Add ("COUNTRYMAN",	new CarData(29,"COUNTRYMAN",false,	"PICK 10 POWERUPS\nIN THE WOODS"));
		if (!cars.ContainsKey("LOWRIDER"))		cars.Add ("LOWRIDER",	new CarData(30,"LOWRIDER",false,	"SURVIVE 90 SECONDS\nIN THE WOODS"));
		if (!cars.ContainsKey("TV VAN"))		cars.Add ("TV VAN",		new CarData(31,"TV VAN",false,		"DESTROY 5 COPS\nWITH A WRECKING BALL"));
		if (!cars.ContainsKey("SLICE"))			cars.Add ("SLICE",		new CarData(32,"SLICE",false,		"WAKE UP THE BEAR"));
		if (!cars.ContainsKey("ROD"))			cars.Add ("ROD",		new CarData(33,"ROD",false,			"SURVIVE 60 SECONDS\nWITH LOWRIDER"));
		
		///STAGE 8 RUINS
		if (!cars.ContainsKey("EXPLORER"))		cars.Add ("EXPLORER",	new CarData(34,"EXPLORER",false,	"SURVIVE 90 SECONDS\nIN THE RUINS"));
		if (!cars.ContainsKey("TRACTOR"))		cars.Add ("TRACTOR",	new CarData(35,"TRACTOR",false,		"FIND THE BIG TIRE"));
		
		///STAGE 9 DESERT
		if (!cars.ContainsKey("OTO"))			cars.Add ("OTO",		new CarData(36,"OTO",false,			"SURVIVE 90 SECONDS\nIN THE DESERT"));
		
		///STAGE 10 CARSHOP
		if (!cars.ContainsKey("SCREAM"))		cars.Add ("SCREAM",		new CarData(37,"SCREAM",false,		"SURVIVE 90 SECONDS\nIN THE CAR SHOP"));
		if (!cars.ContainsKey("HARM"))			cars.Add ("HARM",		new CarData(38,"HARM",false,		"DESTROY THE ROCK KING"));
		if (!cars.ContainsKey("BUGSIE"))		cars.Add ("BUGSIE",		new CarData(39,"BUGSIE",false,		"LAUNCH 50 MISSILES"));
		if (!cars.ContainsKey("GLASSIE"))		cars.Add ("GLASSIE",	new CarData(40,"GLASSIE",false,		"BREAK THE GLASS"));
		if (!cars.ContainsKey("GATO"))			cars.Add ("GATO",		new CarData(41,"GATO",false,		"SURVIVE 90 SECONDS\nWITH BULLDOZER"));
		if (!cars.ContainsKey("ULTRA"))			cars.Add ("ULTRA",		new CarData(42,"ULTRA",false,		"FIND THE BIG ULTRA CAR"));
		if (!cars.ContainsKey("TYYNE"))			cars.Add ("TYYNE",		new CarData(43,"TYYNE",false,		"SURVIVE 60 SECONDS\nWITH 30 CARS"));

		// The indexer below can't throw, since every key used here was added above if it was
		// missing.
		cars["SEDAN"].unlockDescription = "LOCKED\n\nSURVIVE 45 SECONDS\nWITH HEARSE";
		// SEDAN and GROOVEBUS have their indexes forced, so a save that stored other numbers is
		// brought back into line with the table.
		cars["SEDAN"].index = 3;
		cars["GROOVEBUS"].index = 5;
		cars["COUPE"].unlockDescription = "LOCKED\n\nSURVIVE 45 SECONDS\nWITH 5 CARS";
		
		cars["HEAVY VAN"].unlockDescription = "LOCKED\n\nSURVIVE\nTHE PAKOCALYPSE";
		
		cars["MEGA"].unlockDescription = "LOCKED\n\nDRIVE THROUGH\nTHE CHECKPOINT";
		cars["RV"].unlockDescription = "LOCKED\n\nRELEASE\nTHE GHOSTS";
		cars["SCRAP"].unlockDescription = "LOCKED\n\nWAKE UP\nTHE RUMBLER";

		cars["SUPER"].unlockDescription = "LOCKED\n\nSURVIVE 60 SECONDS\nWITH 10 CARS";
		cars["SUV"].unlockDescription = "LOCKED\n\nDESTROY\nUFO EVIDENCE";

		cars["TRUCK"].unlockDescription = "LOCKED\n\nDRIVE 2000 METERS\nFROM THE START POINT";
		cars["BEAST"].unlockDescription = "LOCKED\n\nACCUMULATE\n1000 GAMES PLAYED";
		
		cars["COOL BUS"].unlockDescription = "LOCKED\n\nDISTRACT THE HELICOPTER";
		cars["MINIPLANE"].unlockDescription = "LOCKED\n\nFIND THE MINIPLANE";
		cars["PICKUP"].unlockDescription = "LOCKED\n\nPICK 10 POWERUPS\nIN ONE GAME";
		cars["TAXI"].unlockDescription = "LOCKED\n\nSURVIVE 60 SECONDS\nWITH 15 CARS";
		cars["POLICE"].unlockDescription = "LOCKED\n\nSURVIVE 90 SECONDS\nWITH 3 CARS";
		cars["BULLDOZER"].unlockDescription = "LOCKED\n\nACCUMULATE\n1500 GAMES PLAYED";
		cars["FIRE TRUCK"].unlockDescription = "LOCKED\n\nDRIVE AROUND THE FIRE HYDRANT";
		cars["AMBULANCE"].unlockDescription = "LOCKED\n\nCOLLECT 10 MEDKITS";

		cars["FEST VAN"].unlockDescription = "LOCKED\n\nDRIVE AROUND THE BIG TREE";
		cars["SAFARI"].unlockDescription = "LOCKED\n\nDESTROY 30 SNOWMEN";
		cars["SNOWCAT"].unlockDescription = "LOCKED\n\nSURVIVE THE ICICLES";

		cars["FROG"].unlockDescription = "LOCKED\n\nSURVIVE 45 SECONDS\nWITH 20 CARS";
		cars["CLASSIC"].unlockDescription = "LOCKED\n\nACCUMULATE 1000 KM DRIVEN";

		cars["SLICE"].unlockDescription = "LOCKED\n\nWAKE UP\nTHE BEAR";
		cars["COUNTRYMAN"].unlockDescription = "LOCKED\n\nPICK 10 POWERUPS\nIN THE WOODS";
		cars["TV VAN"].unlockDescription = "LOCKED\n\nDESTROY 5 COPS\nWITH A WRECKING BALL";
		cars["LOWRIDER"].unlockDescription = "LOCKED\n\nSURVIVE 90 SECONDS\nIN THE WOODS";
		cars["ROD"].unlockDescription = "LOCKED\n\nSURVIVE 60 SECONDS\nWITH LOWRIDER";

		cars["HARM"].unlockDescription = "LOCKED\n\nDESTROY THE ROCK KING";

		cars["TRACTOR"].unlockDescription = "LOCKED\n\nFIND THE BIG TIRE";

		// Saves every time it runs, so the merged dictionary reaches the file and prefs at
		// startup.
		Save ();
	}

	/// <summary>
	/// Assumes all five keys exist; a missing key would throw KeyNotFoundException.
	/// </summary>
	public void DebugUnlockLastCarPack(){
		cars["SAFARI"].unlocked = true;
		cars["SNOWCAT"].unlocked = true;
		cars["FROG"].unlocked = true;
		cars["CLASSIC"].unlocked = true;
		cars["FEST VAN"].unlocked = true;
	}

	/// <summary>
	/// Adds any missing keys first so the lines below can't throw, then relocks the five cars and
	/// restores three LOCKED texts.
	/// </summary>
	public void DebugResetLastCarPack(){

		if (!cars.ContainsKey("FEST VAN"))			cars.Add ("FEST VAN",	new CarData(24,	"FEST VAN",false,	"DRIVE AROUND THE BIG TREE"));
		if (!cars.ContainsKey("SAFARI"))			cars.Add ("SAFARI",		new CarData(25,	"SAFARI",false,		"DESTROY 30 SNOWMEN"));
		if (!cars.ContainsKey("SNOWCAT"))			cars.Add ("SNOWCAT",	new CarData(26,	"SNOWCAT",false,	"SURVIVE THE ICICLES"));
		if (!cars.ContainsKey("FROG"))				cars.Add ("FROG",		new CarData(27,	"FROG",false,		" "));
		if (!cars.ContainsKey("CLASSIC"))			cars.Add ("CLASSIC",	new CarData(28,"CLASSIC",false,		" "));
		cars["SAFARI"].unlocked = false;
		cars["SNOWCAT"].unlocked = false;
		cars["FROG"].unlocked = false;
		cars["CLASSIC"].unlocked = false;
		cars["FEST VAN"].unlocked = false;

		cars["FEST VAN"].unlockDescription = "LOCKED\n\nDRIVE AROUND THE BIG TREE";
		cars["SAFARI"].unlockDescription = "LOCKED\n\nDESTROY 30 SNOWMEN";
		cars["SNOWCAT"].unlockDescription = "LOCKED\n\nSURVIVE THE ICICLES";
	}

	private void PrintCarData (){
		foreach (string key in cars.Keys) {
			print(cars[key].Specs());
		}
	}

	/// <summary>
	/// Returns at once for cars already unlocked, counting temporary unlocks too, so the ad-counter
	/// and cloud-save calls happen only on a real new unlock. Unknown names are only logged.
	/// </summary>
	public void Unlock(string carName){

		if (isUnlocked(carName))return;

		bool a = false;
		foreach (string key in cars.Keys) {
			if (key == carName){
				a = true;

				MyDebug.Log("Unlock:" + carName);
				cars[key].UnlockMe();

				// Each of these calls runs only when its manager instance exists.
				if (MainosManager.Instance != null)MainosManager.Instance.RewindAdCounter();
				if (GPManager.Instance != null)GPManager.Instance.SaveToCloud ();
			}
		}
		if (!a){
			MyDebug.Log("CAR MISSING FROM DICTIONARY: " + carName);
		}
	}

	public void ClickLocked(){
		// Opens a 0.1 s window measured in real time, so it still closes when Time.timeScale is 0;
		// Update clears the flag after that.
		clickEndTime = Time.realtimeSinceStartup + 0.1f;
		lockedWasClicked = true;
	}

	public bool isLockedClicked(){
		return lockedWasClicked;
	}

	public bool isCurrentUnlocked(){
		return isUnlocked (getCurrentCarName ());
	}

	/// <summary>
	/// Counts only the stored unlocked flag, so temporary unlocks don't count toward the
	/// achievements.
	/// </summary>
	public int unlockedCount(){
		int a = 0;
		foreach (string key in cars.Keys) {
			if (cars[key].unlocked)a++;
		}
		return a;
	}

	/// <summary>
	/// Returns false for a name not in cars. A known car counts as unlocked if its stored flag is
	/// set or AMenu reports it temporarily unlocked, so AMenu.mInstance must exist before this is
	/// called.
	/// </summary>
	public bool isUnlocked(string carName){
		bool a = false;
		bool b = false;

		foreach (string key in cars.Keys) {
			if (key == carName){
				a = true;
				b = cars[key].unlocked || AMenu.mInstance.isTemporaryUnlocked(carName);
			}
		}
		return b;
	}

	/// <summary>
	/// Goes to whichever car is current; nothing happens if that car's name isn't in the
	/// dictionary.
	/// </summary>
	public void UpdateMileage(int m){
		if (cars != null && cars.ContainsKey (getCurrentCarName ())) {
			cars [getCurrentCarName ()].AccumulateMileageBy (m);
		}
	}

	void OnApplicationPause( bool status ) { 
		// On going into the background while the GPManager user is not signed in, this sets
		// CancelAutomaticLogin to 1.
		if (status)
		if (GPManager.Instance != null && !GPManager.Instance.IsUserAuthenticated())PlayerPrefs.SetInt("CancelAutomaticLogin", 1);
	}

	void OnApplicationFocus(bool hasFocus){
		
		// Losing focus pauses the game when a GameManager exists, and sets the same login flag as
		// OnApplicationPause.
		if (GameManager.Instance != null && !hasFocus){
			GameManager.Instance.Pause (true);
		}
		if (!hasFocus)
		if (GPManager.Instance != null && !GPManager.Instance.IsUserAuthenticated())PlayerPrefs.SetInt("CancelAutomaticLogin", 1);
	}

	/// <summary>
	/// Writes one SaveData holding cars and the current index to two places, the MySaves
	/// PlayerPrefs entry and carInfo.dat. File.Create replaces any old file.
	/// </summary>
	public void Save(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath + "/carInfo.dat");

		SaveData data = new SaveData ();
		data.cars = cars;
		data.index = currentVehicleIndex;

		PlayerPrefsSerializer.Save("MySaves", data);

		bf.Serialize (file, data);
		file.Close ();
	}

	public void LoadFromPrefs(){
		// A missing key or a value of one character or less is treated as no copy, and the
		// dictionary already held is kept.
		if (PlayerPrefs.HasKey("MySaves") && PlayerPrefs.GetString("MySaves").Length>1){
			SaveData data= new SaveData ();
			data = PlayerPrefsSerializer.Load<SaveData>("MySaves");
			
			BinaryFormatter bf = new BinaryFormatter ();
			// Writes the prefs copy back into carInfo.dat, so the next Load reads a readable file.
			FileStream file = File.Create (Application.persistentDataPath + "/carInfo.dat");
			bf.Serialize (file, data);
			file.Close ();
			
			cars = data.cars;
			// The index is reset to 0 here rather than taken from the copy;
			// UpdateCarDataDictionary then adds missing cars and saves.
			currentVehicleIndex = 0;
			UpdateCarDataDictionary ();
		}
	}

	public void Load (){ 
		if (File.Exists (Application.persistentDataPath + "/carInfo.dat")) {
			MyDebug.Log("Previously saved file found.");
			// The binder is used only when reading; Save writes with a plain BinaryFormatter.
			BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder () };
			FileStream file = File.Open (Application.persistentDataPath + "/carInfo.dat", FileMode.Open);
			SaveData data = null;
			// A file that fails to deserialize is logged and leaves data null, which sends control
			// to the fallback below instead of throwing out of Start.
			try {
				data = (SaveData)bf.Deserialize (file);
			} catch (Exception e) {
				MyDebug.Log("Save file unreadable: " + e.Message);
			}
			file.Close ();
			// A fresh dictionary is built first, so cars is never null even when the prefs copy is
			// missing too; LoadFromPrefs replaces it only if a copy exists.
			if (data == null) { //start from the copy in the prefs, or anew
				CreateCarDataDictionary ();
				LoadFromPrefs ();
				return;
			}
			
			cars = data.cars;
			currentVehicleIndex = data.index;
			
		} else {
			MyDebug.Log("No save file found, creating new.");
			// A first run builds the default roster and saves it at once, so the file exists on
			// the next launch.
			CreateCarDataDictionary ();
			Save ();
		}
	}
	
	/// <summary>
	/// cars is set to null only when a file was found, but CreateCarDataDictionary replaces the
	/// dictionary either way.
	/// </summary>
	public void Delete(){
		if (File.Exists (Application.persistentDataPath + "/carInfo.dat")) {
			File.Delete (Application.persistentDataPath + "/carInfo.dat");
			cars = null;
		}
		CreateCarDataDictionary ();
	}





	/// <summary>
	/// Each restore method unlocks its own five cars, drops UnlockedSomething, sets its flag and
	/// saves. Running one twice is harmless, since Unlock skips cars already unlocked.
	/// </summary>
	public void RestoreCarPackOne(){
		Unlock ("TAXI");
		Unlock ("POLICE");
		Unlock ("AMBULANCE");
		Unlock ("FIRE TRUCK");
		Unlock ("BULLDOZER");
		
		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		carPackOnePurchased = true;
		Save ();
	}
	public void RestoreCarPackTwo(){
		Unlock ("FEST VAN");
		Unlock ("SAFARI");
		Unlock ("SNOWCAT");
		Unlock ("FROG");
		Unlock ("CLASSIC");
		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		carPackTwoPurchased = true;
		Save ();
	}
	public void RestoreCarPackThree(){
		Unlock ("COUNTRYMAN");
		Unlock ("LOWRIDER");
		Unlock ("TV VAN");
		Unlock ("SLICE");
		Unlock ("ROD");
		
		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		carPackThreePurchased = true;
		Save ();
	}
	public void RestoreCarPackFour(){
		Unlock ("EXPLORER");
		Unlock ("TRACTOR");
		Unlock ("OTO");
		Unlock ("SCREAM");
		Unlock ("HARM");
		
		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		carPackFourPurchased = true;
		Save ();
	}
	public void RestoreCarPackFive(){
		Unlock ("BUGSIE");
		Unlock ("GLASSIE");
		Unlock ("GATO");
		Unlock ("ULTRA");
		Unlock ("TYYNE");

		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		carPackFivePurchased = true;
		Save ();
	}

	/// <summary>
	/// Unlocks every car in the dictionary, then handles UnlockedSomething, its flag and Save like
	/// the car pack restores.
	/// </summary>
	public void RestoreUnlockEverything(){
		UnlockEverything ();

		if (PlayerPrefs.HasKey("UnlockedSomething")){
			PlayerPrefs.DeleteKey("UnlockedSomething");
		}
		unlockEverythingPurchased = true;
		Save ();
	}
	/// <summary>
	/// Store ids are shifted by one into the stage array: id 0 marks entry 1, since entry 0 starts
	/// true. Id 5 gives 6, which is not below Length 6, so it is ignored.
	/// </summary>
	public void RestoreStage(int id){
		int a = id + 1;
		Debug.Log ("Restore stage unlock: " + a);
		if (stagesPurchased.Length > a){
			stagesPurchased[a] = true;
		}
	}
	/// <summary>
	/// Sets the flag and calls MakePurchase when a MainosManager instance exists.
	/// </summary>
	public void RestoreRemoveAds(){
		removeAdsPurchased = true;
		if (MainosManager.Instance != null)MainosManager.Instance.MakePurchase();
	}
	public bool isRemoveAdsPurchased(){
		bool b = false;
		// Unlock everything also counts as ads removed, so either purchase makes this true.
		if (unlockEverythingPurchased || removeAdsPurchased){
			b = true;
		}
		return b;
	}
	public bool isCarPackOnePurchased(){
		return carPackOnePurchased;
	}
	public bool isCarPackTwoPurchased(){
		return carPackTwoPurchased;
	}
	public bool isCarPackThreePurchased(){
		return carPackThreePurchased;
	}
	public bool isCarPackFourPurchased(){
		return carPackFourPurchased;
	}
	public bool isCarPackFivePurchased(){
		return carPackFivePurchased;
	}
	public bool isUnlockEverythingPurchased(){
		return unlockEverythingPurchased;
	}
	/// <summary>
	/// A stageID at or past the array length gives false instead of throwing.
	/// </summary>
	public bool isStagePurchased(int stageID){
		return stagesPurchased.Length>stageID && stagesPurchased [stageID];
	}



	/// <summary>
	/// This and the methods below pass straight through to myPurchase, so they need it assigned
	/// before they are called.
	/// </summary>
	public void BuyNonConsumable(string iapID){
		myPurchase.BuyNonConsumable (iapID);
	}

	public string getIAPPrice(string iapID){
		return myPurchase.getPriceString (iapID);
	}

	public string getPriceString(string code){
		return myPurchase.getPriceString (code);
	}
	
	public string getNameString(string code){
		return myPurchase.getNameString (code);
	}

	public  void RestorePurchases(){
		myPurchase.RestorePurchases ();
	}
}
