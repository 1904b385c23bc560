// Tractor-beam removal of a cop: the cop stops, rises and is removed (not counted as a crash).
using UnityEngine;

public class BeamUp : MonoBehaviour
{
    private float riseSpeed = 8f;
    private float duration = 2f;
    private bool beaming;

    public void BeamMeUp()
    {
        // The flag stops a second beam from restarting the rise or scheduling another Remove.
        if (beaming)
            return;
        beaming = true;
        SetDriving(false);
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        // Gravity is off and the cop moves up at a constant 8 units per second until Remove runs 2
        // s later.
        rb.velocity = Vector3.up * riseSpeed;
        gameObject.layer = 15;
        Invoke("Remove", duration);
    }

    private void Remove()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // CancelInvoke drops a pending Remove, so a reused object is not disabled later.
        CancelInvoke();
        if (!beaming)
            return;
        beaming = false;
        // Restoring CopAI, gravity and layer 10 lets the pooled cop return in its normal state.
        SetDriving(true);
        GetComponent<Rigidbody>().useGravity = true;
        gameObject.layer = 10;
    }

    private void SetDriving(bool status)
    {
        CopAI ai = GetComponent<CopAI>();
        if (ai)
            ai.enabled = status;
    }
}
