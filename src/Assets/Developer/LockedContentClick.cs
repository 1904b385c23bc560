/*
 * Plays the attached scale animation on any frame where GeneralManager reports a locked click.
 */
using UnityEngine;

public class LockedContentClick : MonoBehaviour 
{
	public AnimScaleManual myAnim;
	
	void Update () 
	{
		if(GeneralManager.Instance.isLockedClicked())
		{
			myAnim.Play();
		}
	}
}
