/*
 * Sets the object's local scale instantly: DoScale(true) applies the 2.6 giant scale, and
 * DoScale(false) returns it to unit scale.
 */
using UnityEngine;

public class ScaleMe : MonoBehaviour
{
    private bool small;
    private bool giant;

    private Vector3 wantedScale = Vector3.one;

    private Vector3 shrinkScale = new Vector3(0.3f, 0.3f, 0.3f);
    private Vector3 giantScale = new Vector3(2.6f, 2.6f, 2.6f);

    private float smoothTime = 0.2f;
    private Vector3 velocity = Vector3.zero;

    public void DoScale(bool status)
    {
        giant = status;

        Scale();
    }

    /// <summary>
    /// Writes wantedScale straight to the transform on each call, so the change has no
    /// interpolation.
    /// </summary>
    private void Scale()
    {
        if (giant)
        {
            wantedScale = giantScale;
        }
        else
        {
            wantedScale = Vector3.one;
        }

        transform.localScale = wantedScale;
    }

}
