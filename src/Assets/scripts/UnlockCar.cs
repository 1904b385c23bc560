/*
 * Unlocks carName once at Start, only when it is still locked, the game has started and the game
 * is not over, and then shows an UNLOCKED message.
 */
using UnityEngine;

public class UnlockCar : MonoBehaviour {
	
	private bool isDone;
	
	public string carName = "ULTRA";
	
	void Start () {
	
	if (!isDone)
	{
	isDone = true;
	
	    if (!GeneralManager.Instance.isUnlocked(carName))
	    if (GameManager.Instance.isGameStarted())
	    if (!GameManager.Instance.isGameOver())
    	{
		  GeneralManager.Instance.Unlock(carName);
		  GameManager.Instance.NameTimer(carName+" UNLOCKED", 1.4f);
		}
	
	 }//not isdone
	}//
}
