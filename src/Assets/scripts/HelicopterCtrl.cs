/*
 * Runs a helicopter sequence. Ignite runs once: it detaches the helicopter, starts its particles
 * and an endless rotation tween, and unlocks "COOL BUS" once. Fly then lifts it straight up while
 * it spins, turns it forward after five seconds, and hides it after fourteen.
 */
using UnityEngine;
using DG.Tweening;

public class HelicopterCtrl : MonoBehaviour {
	public Rigidbody rb;
	public Transform roottori;
	public ParticleSystem particles;
	private bool flyMode;

	public Ease myEase;
	public LoopType myLoop;
	public float x, y, z;
	public float duration = 5f;
	public bool doPaused;
	private int flySpeed = 1;
	private Vector3 flyDir = new Vector3(0f, 10f, 0f);
	
	private bool allDone;
	private bool takeOffDone;
	
	void Awake() {
		flyMode = false;
		allDone = false;
	}

	void Start() {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);	        
	}

	void Update() {
		if ( flyMode ) {
			// flyDir times flySpeed gives the speed: 10 units/s upward at first, then 15 units/s
			// along the captured forward direction.
			transform.Translate( flyDir*Time.deltaTime * flySpeed, Space.World );
			if ( !takeOffDone ) {
				transform.Rotate(Vector3.up * 45f * Time.deltaTime);
			}
		}
	}
	
	public void Ignite() {
		if ( allDone ) {
			return;
		}
		allDone = true;
		
		// Detaching makes world-space translation independent of any moving parent.
		transform.parent = null;
		particles.enableEmission = true;
		particles.Play();
		
		roottori.DOLocalRotate( new Vector3(x, y, z), duration, RotateMode.Fast )
				.SetEase( myEase ).SetLoops(-1, myLoop).SetUpdate( doPaused );
				
		if ( !GeneralManager.Instance.isUnlocked("COOL BUS") ) {			
			GeneralManager.Instance.Unlock("COOL BUS");
			GameManager.Instance.NameTimer("COOL BUS UNLOCKED", 1.4f);
		}
	}
	
	public void Fly() {
		flyMode = true;
		Invoke("TakeOff", 5f);
		Invoke("Destroy", 14f);
	}
	
	private void TakeOff() {//straight forward, faster 15
	MyDebug.Log("Take off done");
		takeOffDone = true;
		flyDir = transform.forward;
		flySpeed = 15;
	}
	
	private void Destroy() {
		// Calls KillEnemies on the GameManager before hiding the helicopter.
		GameManager.Instance.KillEnemies();
		gameObject.SetActive(false);		
	}
}
