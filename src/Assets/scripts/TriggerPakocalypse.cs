/*
 * Arms a one-shot event. Start clears the game's pakocalypse flag, or removes this component when
 * there is no GameManager. The first player contact then sets off a strong bomb, runs the
 * pakocalypse with duration 20, stops the idle particles, starts every fire system and hides this
 * object.
 */
using UnityEngine;

public class TriggerPakocalypse : MonoBehaviour {
	
	private bool isDone;
	int duration = 20;
	
	public ParticleSystem myParticles;
	public ParticleSystem[] pakocalypseFire;
	
	
	void Start() {
	  isDone=false;
	  if (GameManager.Instance != null) 
	  {
	  GameManager.Instance.setPakocalypse(false);
	  }
	  else
	  {
	    Destroy(this);
	  }
	}//start

	void OnTriggerEnter (Collider other)
	{
	  if (!isDone && other.gameObject.layer == 9) //player
	  {
	    isDone = true;
	    
	      GameManager.Instance.StrongBomb(transform.position);
	      GameManager.Instance.PerformPakocalypse(duration);
	    
	      if (myParticles) //not equal to null
	      {
	        myParticles.Stop();
		  }
	      
	      
	      foreach(ParticleSystem fire in pakocalypseFire)
	      {
	        fire.enableEmission = true;
	      	fire.Play ();
	      } 
	    
	    //hide the detonater particles
	     gameObject.SetActive(false);

	  }
	

	
	}//ontrigger
}//class
