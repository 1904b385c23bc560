/*
 * Keeps the pools of tile pieces for an endless grid and the registry of grid spots already
 * filled. Awake creates the starter piece at the origin and stores this instance in the static
 * field, and Start fills three pools of inactive clones and works out the cull distance. Tile
 * scripts ask GetStagePiece for a piece, mark spots with AddGridPoint, free them with
 * RemoveGridPoint and report the tile the player last entered, which far tiles are culled against.
 * A pooled piece counts as free while it is inactive in the hierarchy.
 */
using UnityEngine;
#pragma warning disable 219
#pragma warning disable 414
using System.Collections.Generic;

public class StagePooler : MonoBehaviour {
	
	//*******************************
	//      PUBLIC VARIABLES
	//*******************************
	public static StagePooler current;

	public GameObject starterPiece;
	/// <summary>
	/// Clone of starterPiece made in Awake; DestroyStage removes it.
	/// </summary>
	private GameObject starteri;

	public GameObject[] variousPieces;

	public GameObject[] uncommonPieces;

	public GameObject[] uniquePieces;
	
	/// <summary>
	/// Holds world x/z positions of placed pieces, not cell indices; the origin is added in Start
	/// and is always treated as taken.
	/// </summary>
	public List<Vector2> takenGridPoints;
	
	public int count = 36; // count+3 min.
	/// <summary>
	/// Number of base clones StoreBasePieces makes, each picked from variousPieces at random, so
	/// the same prefab can repeat.
	/// </summary>
	public int gridSize= 66;
    [Tooltip("Use odd numbers, minimum: 3")]
    public int gridSquares = 3;
    
    //*******************************
	//      PRIVATE VARIABLES
	//*******************************
    private List<GameObject> stagePieces = new List<GameObject>();
	private List<GameObject> uncommonStagePieces = new List<GameObject>();
	private List<GameObject> specialPieces = new List<GameObject>();


	private List<GameObject> busyGos = new List<GameObject>();

	/// <summary>
	/// Squared cull distance set in Start, so tiles can compare squared distances without a square
	/// root.
	/// </summary>
	private float haivytysEtaisyys=100f;
	
	private Vector2 latestTileLocation = Vector2.zero;

	/// <summary>
	/// Level time in seconds before an uncommon piece may be handed out; it moves to 9 s after each
	/// one taken.
	/// </summary>
	private float nextUncommonAt = 30f;
	
    //*******************************
	//      EVENT_FUNCTIONS
	//*******************************
    void Awake (){
		
		current = this;
		starteri = GameObject.Instantiate(starterPiece,Vector3.zero,Quaternion.identity);
		starteri.SetActive(true);
        starteri.name = "STARTER_GROUND_ZERO";
        
        
    }
	
    void Start () {

		// Example: gridSquares 3 and gridSize 66 give 1 × 66 × 1.6 = 105.6, stored squared as
		// 11151.36, so a tile two cells off on one axis (132) is culled and a diagonal neighbour
		// (about 93.3) is kept.
		haivytysEtaisyys = gridSplit()*gridSize*1.6f;
		haivytysEtaisyys = haivytysEtaisyys*haivytysEtaisyys;

		// Registered before any piece is placed, so no piece is ever put on the starter's spot.
		AddGridPoint(new Vector2(0, 0)); //lisätään starter-palan aloitusruudun koordinaatit gridListaan
		StoreBasePieces();
		StoreUncommonPieces();
		StoreUniquePieces();

		CarManager.Instance.UpdateSpecialTileAt();

	}
	//*******************************
	//      PUBLIC_FUNCTIONS
	//*******************************


    
    public void DestroyStage() {
		
		// Resets the cull centre to the origin before the stage is torn down.
		LatestTileVisited(0,0);
		
		if(starteri!=null) GameObject.Destroy(starteri);
		
		for(int i=0; i<stagePieces.Count; i++) {
			
			GameObject.Destroy(stagePieces[i]);
		}
		
		stagePieces 			= new List<GameObject>();
		
		for(int i=0; i<uncommonStagePieces.Count; i++) {
			
			GameObject.Destroy(uncommonStagePieces[i]);
		}
		
		uncommonStagePieces 			= new List<GameObject>();
		
		for(int i=0; i<specialPieces.Count; i++) {
			
			GameObject.Destroy(specialPieces[i]);
		}
		
		specialPieces 			= new List<GameObject>();
		
		takenGridPoints 		= new List<Vector2>();
		busyGos					= new List<GameObject>();
        // Removes the pooler's own object as well, after all pooled pieces are gone.
        Destroy (gameObject);
	}
	public float haivytysEtaisyysPow() {
		return haivytysEtaisyys;
	}
	

	public int gridSplit() {
		return (gridSquares-1)/2;
	}

	public bool isTaken(Vector2 gridPoint) {
		// The origin always counts as taken, even after takenGridPoints is replaced by an empty
		// list.
		if(gridPoint==Vector2.zero) return true;
		return takenGridPoints.Contains(gridPoint);
	}

	public bool isBusy() {
		return busyGos.Count>0;
	}

	public void AddGridPoint(Vector2 gridPoint) {
		// Duplicates are ignored, so each spot appears at most once.
		if(!takenGridPoints.Contains(gridPoint)) takenGridPoints.Add(gridPoint);
	}

	public void RemoveGridPoint(Vector2 gridPoint) {
		// The origin is never removed, which keeps the starter spot blocked.
		if(takenGridPoints.Contains(gridPoint) && gridPoint != Vector2.zero) takenGridPoints.Remove(gridPoint);
	}


	
	//*******************************
	//      PRIVATE_FUNCTIONS
	//*******************************
	
	
	
	private void StoreBasePieces() {

		// A pool already at full size is left alone; otherwise a new list of count clones is
		// built.
		if(stagePieces.Count>=count) {
			Debug.Log("<color=#FF00FFFF>StagePieces already stored. Cancelling...</color>");
			return;
		}
        stagePieces = new List<GameObject>(); //pelin päivityksessä lisätty

        for(int i=0; i<count; i++) {
            GameObject t_obj = GameObject.Instantiate(variousPieces[Random.Range(0,variousPieces.Length)]);
			t_obj.SetActive(false);
			stagePieces.Add(t_obj);
		}
        
    }

	private void StoreUncommonPieces() {
		uncommonStagePieces = new List<GameObject>(); 
		
		if(uncommonPieces!=null && uncommonPieces.Length>0) {
			// Shuffled so uncommon pieces come out in random order; one clone is made per prefab.
			uncommonPieces =  MyUtils.shuffledGameObjects(uncommonPieces);
			for(int i=0; i<uncommonPieces.Length; i++) {
				GameObject t_obj = GameObject.Instantiate(uncommonPieces[i]);
				t_obj.SetActive(false);
				uncommonStagePieces.Add(t_obj);
			}
		}
	}

	private void StoreUniquePieces() {
		specialPieces = new List<GameObject>(); 
		
		if(uniquePieces!=null && uniquePieces.Length>0) {
			uniquePieces =  MyUtils.shuffledGameObjects(uniquePieces);
			for(int i=0; i<uniquePieces.Length; i++) {
				GameObject t_obj = GameObject.Instantiate(uniquePieces[i]);
				t_obj.SetActive(false);
				specialPieces.Add(t_obj);
			}
		}
	}

	public void LatestTileVisited(float x,float z) {
		latestTileLocation.x = x;
		latestTileLocation.y = z;

	}

	public Vector2 getLatestTileLocation() {
		return latestTileLocation;
	}
	
	public GameObject GetStagePiece() {
		
		// Choice order: a unique piece with 30% chance when CarManager allows one, else an
		// uncommon piece once its time has come, else the first free base clone.
		if(CarManager.Instance.isSpecialAvailable()&&specialPieces.Count>0&&Random.value<0.3f) {
			return GetUniquePiece();
		}
		
		else if(Time.timeSinceLevelLoad>nextUncommonAt&&uncommonStagePieces.Count>0){
			return GetUncommonPiece();
		}
		
        // An empty base pool is filled on demand here.
        if (stagePieces.Count <= 0) { //päivityksessä lisätty
			MyDebug.Log("<color=#FFAA00FF>WARNING: No StagePieces set up. Fixing now...</color> (basic).");
			StoreBasePieces();
		}
        
        for(int i=0; i<stagePieces.Count; i++) {
			
            // Pieces go back to the pool by being deactivated, so an inactive clone is a free one.
            if(!stagePieces[i].activeInHierarchy){
				return stagePieces[i];
			}
		}
		
		MyDebug.Log("<color=#FFFF00FF>NO PIECE FOUND</color> (basic). stagePieces: "+stagePieces.Count);
		// Null when every base clone is in use; the caller must then skip placing a piece.
		return null;

	}

	public GameObject GetUncommonPiece() {
		
		for(int i=0; i<uncommonStagePieces.Count; i++) {
			
			if(!uncommonStagePieces[i].activeInHierarchy){
				GameObject go = uncommonStagePieces[i];
				// Removed from the list, so each uncommon piece is handed out only once, and the
				// next cannot come for 9 s.
				uncommonStagePieces.RemoveAt(i);
				nextUncommonAt=Time.timeSinceLevelLoad+9f;
				return go;
			}
		}
		
		Debug.Log("<color=#FFFF00FF>NO PIECE FOUND</color> (uncommon)");
		return null;
	}

	public GameObject GetUniquePiece() {
		
		for(int i=0; i<specialPieces.Count; i++) {
			
			if(!specialPieces[i].activeInHierarchy){
				GameObject go = specialPieces[i];
				specialPieces.RemoveAt(i);
				// Removed once handed out, so each unique piece is used at most once; CarManager
				// is notified after each one is taken.
				CarManager.Instance.UpdateSpecialTileAt();
				return go;
			}
		}
		
		Debug.Log("<color=#FFFF00FF>NO PIECE FOUND</color> (special)");
		return null;
	}


}
