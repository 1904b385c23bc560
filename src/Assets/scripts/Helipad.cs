/*
 * Polls its waypoints each frame and, the first time all report visited, resets them, ignites the
 * helicopter, and makes it fly 1.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Helipad : MonoBehaviour {
	public Waypoint[] waypoints;
	private int wayPointsDone;
	private int loopsDone;
	private int totalWaypoints = 3;
	private bool allDone;
	
	public HelicopterCtrl heliCtrl;
	
	void Start () {
		allDone = false;
		wayPointsDone = 0;
		loopsDone = 0;
	}
	
	void Update () {
		if ( allDone ) {
			return;
		}
		int done = 0;
		foreach ( Waypoint w in waypoints ) {
			if ( w.isVisited() ) {
				done++;
			}
		}
		// An empty waypoints array passes at once (0 >= 0).
		if ( done >= waypoints.Length ) {//all waypoints visited
			LoopDone();
		}
	}
	
	public void LoopDone() {
		// Setting allDone stops further polling, so the helicopter sequence starts only once.
		allDone = true;
		wayPointsDone = 0;
		loopsDone ++;
		ResetPoints();
		StartCoroutine(Tehoste());
	}
	
	private void ResetPoints() {
		foreach ( Waypoint w in waypoints ) {
			w.Reset();
		}
	}
	
	IEnumerator Tehoste() {
		heliCtrl.Ignite();
		yield return new WaitForSeconds(1.3f);
		heliCtrl.Fly();
	}
}
