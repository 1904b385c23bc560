/*
 * In Awake it draws one offset between -0.4 and 0.4 and adds it to the duration of every listed
 * mover and rotator. It also passes that offset to each rotator's Randomize, so the whole group
 * shares one timing shift.
 */
using UnityEngine;

public class AnimRandomizer : MonoBehaviour {
	
	private float randomSeed;

	public AnimMover[] movers;

	public AnimRotator[] rotators;
	
	//*******************************
	//		EVENT_FUNCTIONS
	//*******************************
	
	void Awake () {
		randomSeed += Random.Range(-0.4f, 0.4f);

		if(movers!=null && movers.Length>0) {
			for (int i = 0; i < movers.Length; i++) {
				movers[i].duration+=randomSeed;
			}
		}

		if(rotators!=null && rotators.Length>0) {
			for (int i = 0; i < rotators.Length; i++) {
				rotators[i].Randomize(randomSeed);
				rotators[i].duration+=randomSeed;
			}
		}
	}

}
