/*
 * Spawns ammus at this transform every firerate seconds after a first full interval, skipping
 * shots while inactive or after game over.
 */
using UnityEngine;

public class TankGun : MonoBehaviour {

    public GameObject ammus;

    // Use this for initialization
    void Start () {
        InvokeRepeating("Shoot",firerate,firerate);
	}

    public float firerate = 3.3f;

    void Shoot() {
        if (!gameObject.activeInHierarchy || GameManager.Instance != null && GameManager.Instance.isGameOver ()) {
            return;
        }
            
        Instantiate(ammus, transform.position, transform.rotation); 
    }
}
