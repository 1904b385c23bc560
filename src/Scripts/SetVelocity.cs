/*
 * Launches the rigidbody forward at start with an instant velocity change, and with limitVelo set
 * caps its speed at force each frame.
 */
using UnityEngine;

public class SetVelocity : MonoBehaviour
{
	public Rigidbody rb;
    public int force = 15;

    public bool limitVelo;

    void Start()
    {
        rb.isKinematic = true;
        rb.isKinematic = false;

        rb.AddForce(transform.forward * force, ForceMode.VelocityChange);
    }

    void Update()
    {

        if (limitVelo) {
            Vector3 myVelo = rb.velocity;

            // Keeps the direction but rescales the speed, so 20 with force 15 becomes 15.
            if (myVelo.magnitude > force) {
                Vector3 newVelo = rb.velocity.normalized;
                newVelo = newVelo * force;
                rb.velocity = newVelo;
            }
        }
    }
}
