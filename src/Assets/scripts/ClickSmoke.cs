/*
 * Restarts a smoke particle burst on every frame in which the selected car is locked and a locked
 * click is reported; emission is off at start.
 */
using UnityEngine;

public class ClickSmoke : MonoBehaviour
{
    public GameObject smoke;
    public ParticleSystem myParticles;

    private void Awake()
    {
    	myParticles.enableEmission = false;
    	myParticles.Stop();
    }

    private void Update()
    {
        if(!GeneralManager.Instance.isCurrentUnlocked() && GeneralManager.Instance.isLockedClicked())
        {
        	// Stopping before playing restarts the system from the beginning each time.
        	myParticles.enableEmission = false;
        	myParticles.Stop();
        	myParticles.enableEmission = true;
        	myParticles.Play();
        }
    }
}
