/*
 * Marks itself visited when the player enters and clears the mark maxDelay seconds later, 8 by
 * default; re-entry is ignored while visited, so it never extends the timer.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
[SerializeField] bool visited;
int maxDelay = 8;
float visitWearsOffAt;

void Start () {
  visited = false;
}

void Update () {

  if (Time.time > visitWearsOffAt) {
   visited = false;
  }
}//update

public void Reset()
{
  visited = false;
}

private void PlayerEntered()
{
  visited = true;
  visitWearsOffAt = Time.time + maxDelay;
}

public bool isVisited ()
{
  return visited;
}//isvisited

void OnTriggerEnter (Collider other) {
if (visited) return;

if (other.gameObject.layer == 9)
  {
    PlayerEntered();
  }

}//on trigger
}//class
