/*
 * Detects a completed loop over its waypoints and rewards it. Update counts the visited waypoints
 * each frame, and once all are marked at the same time, LoopDone resets them, starts a 0.55-second
 * blink, and either reports an achievement or unlocks a vehicle. Each mark expires 8 seconds after
 * its own entry, so every waypoint must be reached within 8 seconds of the first.
 */
using UnityEngine;
using System.Collections;

public class WaypointMaster : MonoBehaviour {
public Waypoint [] waypoints;
public Renderer rendi;
Material origMat;

int totalWaypoints = 3;
int wayPointsDone;
int loopsDone;
float maxTime = 5.0f;
float lastPossibleTime;

bool signal = false;
bool renderOn = true;
float blinkRate = 0.0829f;
float lastBlink;

public bool martinsRally = true;

public bool unlockVehicle;
public string unlockName = "FIRE TRUCK";
public bool explodeWhenDone;

void Start () {
  // The original material is saved here so that Tehoste can restore it after the blink.
  origMat = rendi.material;
  
  signal = false;
  wayPointsDone = 0;
  loopsDone = 0;
}

void Update () {

int counter = 0;
 foreach (Waypoint wp in waypoints)
 {
  if (wp.isVisited())
  counter++;
 }
 
 // An empty waypoints array also passes this test, because 0 >= 0.
 if (counter >= waypoints.Length)
 {
  LoopDone();
 }//loop done
  
  if (signal)
  BlinkPaint();

}

public void LoopDone()
{
 wayPointsDone = 0;
 loopsDone++;
 ResetPoints();
 StartCoroutine( Tehoste() );
 
  if (martinsRally)
  {
  GameManager.Instance.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
  }
 else if (unlockVehicle)
 {
     if (!GeneralManager.Instance.isUnlocked(unlockName))
      {
      GeneralManager.Instance.Unlock(unlockName);
      GameManager.Instance.NameTimer(unlockName+" UNLOCKED", 1.4f);
      }
 }
}

void ResetPoints()
{
  foreach (Waypoint wp in waypoints)
  {
    wp.Reset();
  }
}//resetPoints

private IEnumerator Tehoste()
{
  signal = true;
  
  yield return new WaitForSeconds(0.55f);
  
   signal = false;
  	renderOn = true;
     Paint(origMat);
     
     if (explodeWhenDone)
     {
        if (PoolManager.Instance != null)
        {
          PoolManager.Instance.RespawnPrefab ("explosionLarge", transform.position + Vector3.up);
        }
        gameObject.SetActive(false);
     }

}//tehoste

void BlinkPaint()
{
 // With blinkRate 0.0829, the material flips about six times during the 0.55-second blink,
 // alternating between the god material and the original.
 if(Time.time > blinkRate + lastBlink)
 {
  if (renderOn) {
  renderOn = false;
  Paint (GameManager.Instance.getGodMat() );
  }
  else 
  {
  renderOn = true;
  Paint (origMat);
  }
  lastBlink = Time.time;
 }
}//blink

void Paint (Material mat)
{
  rendi.material = mat;
}

}//class
