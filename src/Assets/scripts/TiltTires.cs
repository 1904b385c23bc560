/*
 * Eases the local Y rotation toward integer steering times 30 degrees, so steering -1 targets -30,
 * blending by deltaTime × 10.
 */
using UnityEngine;

public class TiltTires : MonoBehaviour {


    int tilttaus;
    int smooth = 10;
    int tiltAngle = 30;

    public CarCtrl myCtrl;
	// Update is called once per frame
	void Update ()
    {
        tilttaus = myCtrl.getMySteering();

        int tilt = tilttaus * tiltAngle;

        Quaternion target = Quaternion.Euler (0,tilt,0);

        transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * smooth);
	}
}
