/*
 * Drives one grid tile: when the player enters it, it fills every free cell of the surrounding
 * square with pieces from StagePooler, and when it lies too far from the last entered tile it
 * deactivates itself, which returns it to the pool. OnEnable resets it for reuse by restoring
 * child transforms and re-rolling optional and special objects. Checks run about every 0.29 s from
 * Update, and entry is detected as a change in alreadyDone, so each visit fills the neighbourhood
 * once.
 */
using UnityEngine;
#pragma warning disable 219
#pragma warning disable 414

public class StagePopulate : MonoBehaviour {
	
	public bool starterPiece;
	public bool specialEncounter;
	public string specialID="TILE_NAME";

	/// <summary>
	/// When set, distance culling waits until the player has entered the tile or waitingTime
	/// seconds have passed since it was enabled.
	/// </summary>
	public bool waitForVisit;
	
	public int waitingTime = 10;

	private float waitingEndsAt;

	private bool visited;

	/// <summary>
	/// Their local transforms are saved in Start and restored on each OnEnable.
	/// </summary>
	public GameObject[] allChildren; //1.time
	public GameObject[] altObjects;
	public GameObject[] specialObjects;




	/// <summary>
	/// True while the player is inside, so PlayerArrived runs once per entry.
	/// </summary>
	private bool alreadyDone;

	/// <summary>
	/// Result of Tarkista, read by PlayerArrived right after each call.
	/// </summary>
	private bool vapaa;

	/// <summary>
	/// The four yaw angles a new piece may be given.
	/// </summary>
	private int[] kulmat = new int[]{90,180,-90,0};

	private float nextCheckAt=0.3f;

	private Vector2 myPos = Vector2.zero;
	private Vector2 playerPos = Vector2.zero;

	private Vector3[] childrenPos;
	private Quaternion[] childrenRot;
	private bool childrenPosSaved;

	private bool starterDone;

	/// <summary>
	/// Time score from GameManager above which the special objects are shown.
	/// </summary>
	private int specialTimeTreshold = 45;

	void Start(){
		if(allChildren!=null && allChildren.Length>0){
			childrenPos = new Vector3[allChildren.Length];
			childrenRot = new Quaternion[allChildren.Length];
			for(int i = 0; i<allChildren.Length; i++){
				childrenPos[i]=allChildren[i].transform.localPosition;
				childrenRot[i]=allChildren[i].transform.localRotation;
			}
			childrenPosSaved=true;
		}
	}

	void OnEnable () {

		starterDone = false;

		alreadyDone = false;
		// Delays the first check slightly after the tile appears.
		nextCheckAt = Time.time + 0.29f;

		visited=false;
		waitingEndsAt=Time.time+waitingTime;

        // Restores children that may have been moved or switched off during the tile's last use.
        if(allChildren.Length>0){
            for (int i = 0; i < allChildren.Length; i++) {
                if(childrenPosSaved){
					allChildren[i].transform.localPosition = childrenPos[i];
					allChildren[i].transform.localRotation = childrenRot[i];
                }
				allChildren[i].SetActive(true);
			}
		}

		if(altObjects.Length>0){
			// Each alt object is switched off with 50% chance.
			PerObject();
		}

		if( specialObjects.Length>0 ){

			if(GameManager.Instance != null && GameManager.Instance.getTimeScore()> specialTimeTreshold){
				SpessuObut(true);
			} else {
				SpessuObut(false);
			}

		}

		if(specialEncounter && GameManager.Instance != null) {
			if(GameManager.Instance != null) GameManager.Instance.SpecialNameTimer("随机遭遇",2.1f);
			MyDebug.Log( "<color=#00FF33>Special encounter spawned:</color> "+specialID);

		}
    }

	private void SpessuObut(bool status){

		if(specialObjects!=null && specialObjects.Length>0){
			for(int i = 0; i < specialObjects.Length; i++){
				if(specialObjects[i] != null){
					specialObjects[i].SetActive(status);
				}
			}
		}

	}
    
    void OnDisable () {
        // Frees this tile's spot in the pooler's registry so another piece can be placed there
        // later.
        StagePooler.current.RemoveGridPoint(new Vector2(transform.position.x, transform.position.z));
        alreadyDone = false;
    }
    

	// Update is called once per frame
	void Update () {

		// The starter tile fills its neighbourhood on its first frame without waiting for the
		// player.
		if(starterPiece&&!starterDone ){
			PlayerArrived();
			starterDone = true;
		}

		// After game over no tile is culled or filled.
		if(GameManager.Instance != null && GameManager.Instance.isGameOver() ){
			return;
		}

		if(Time.time>nextCheckAt) {
			DoCheck();
			nextCheckAt = Time.time + 0.29f;
		}
	}

	void DoCheck(){


		// The starter tile is never culled by distance.
		if(!starterPiece) {

			if(waitForVisit&&!visited) {

				if(Time.time>waitingEndsAt){
					visited = true;//waited long enough: culled as a visited tile, and waits again when reused
				}
			} else {
				myPos.x = transform.position.x;
				myPos.y = transform.position.z;

				playerPos = StagePooler.current.getLatestTileLocation();
				// Squared distance from the last entered tile, compared against the pooler's
				// squared limit.
				if((playerPos-myPos).sqrMagnitude>StagePooler.current.haivytysEtaisyysPow()){
					Destroy(); 
				}
			}

		}

		// Entry and exit are detected as changes, so PlayerArrived runs again only after the
		// player has left and returned.
		if(!alreadyDone) {
			if (IsPlayerInside ()) {
				PlayerArrived ();
			}
		}

		if(alreadyDone) {
			if (!IsPlayerInside ()) {
				PlayerLeft ();
			}
		}


	}

	bool IsPlayerInside () {
			
		// gridSize/2 is integer division (66 and 67 both give 33), and the bounds are strict, so a
		// point exactly on an edge counts as outside.
		float maxZ = transform.position.z+StagePooler.current.gridSize/2;
		float minZ = transform.position.z-StagePooler.current.gridSize/2;
			
		float minX = transform.position.x-StagePooler.current.gridSize/2;
		float maxX = transform.position.x+StagePooler.current.gridSize/2;

		return (GameManager.Instance.playerPos().z > minZ && GameManager.Instance.playerPos().z < maxZ) && (GameManager.Instance.playerPos().x > minX && GameManager.Instance.playerPos().x < maxX);
	}

	void PlayerArrived () {


		// Guards against a second fill, as both the starter path in Update and DoCheck can call
		// this.
		if(alreadyDone){
			return;
		}
		alreadyDone = true;

		visited=true;

		if(specialEncounter){
			GameManager.Instance.SpecialEncounter(specialID);
		}

		int count=0;
		// Moves the cull centre to this tile before spawning around it.
		StagePooler.current.LatestTileVisited(transform.position.x,transform.position.z);
		
		// Visits every cell of the (2·split+1)² square including this tile's own cell; with split
		// 1 that is 9 cells, and the own cell is normally found taken.
		for(int i=-StagePooler.current.gridSplit(); i<=StagePooler.current.gridSplit(); i++) {
			for(int j=-StagePooler.current.gridSplit(); j<=StagePooler.current.gridSplit(); j++) {

				// Tarkista must run first because it sets vapaa for this offset.
				Tarkista (i*StagePooler.current.gridSize, j*StagePooler.current.gridSize);

                if (vapaa) {
					
					Create(i*StagePooler.current.gridSize, j*StagePooler.current.gridSize);
					count++;
				}
			}
		}
		

	}
	
	void PlayerLeft () {
		alreadyDone = false;
	}
	
	#region PALIKAN TARKISTUS
	
	void Tarkista (int x, int z) {
			Vector2 tmpPos = new Vector2(transform.position.x + x, transform.position.z + z);
			
			// Compares world positions, the same form Create stores.
			vapaa = !StagePooler.current.isTaken(new Vector2(tmpPos.x, tmpPos.y));
	}
	
	void Create (int x, int z) {
		GameObject go = StagePooler.current.GetStagePiece();
		
		if(go==null) return;
		
		go.transform.position = transform.position + new Vector3(x,0,z);
        // Rotation is reset before Rotate because a pooled piece keeps its last rotation.
        go.transform.rotation = Quaternion.identity;
        go.transform.Rotate(Vector3.up * kulmat[Random.Range(0,kulmat.Length)]);
		// Activating runs the piece's OnEnable before its spot is registered below.
		go.SetActive(true);
		
		
		// Example: position (132, -66) with gridSize 66 gives the name stage_2_-1; the int cast
		// truncates toward zero.
		int sX = (int)(go.transform.position.x/StagePooler.current.gridSize);
		int sZ = (int)(go.transform.position.z/StagePooler.current.gridSize);		
		
		string tmpName = "stage_"+sX+"_"+sZ;
		
		StagePooler.current.AddGridPoint(new Vector2(go.transform.position.x, go.transform.position.z));
		
		go.gameObject.name = tmpName;
	}
	#endregion

	void PerObject () {

		if(altObjects==null || altObjects.Length<1){
			return;
		}
		for(int i = 0; i < altObjects.Length; i++) {
			if(Random.value<0.5f){
				altObjects[i].SetActive(false);
			}

		}


	}
    
    void Destroy () {
        // Deactivation hands the tile back to the pool and runs OnDisable, which frees its spot.
        gameObject.SetActive(false);
	}

}
