/*
 * Pairs a position with a rotation, both set by the constructor.
 */
using UnityEngine;

public class PosRot
{
    public Vector3 pos;
    public Quaternion rot;

    public PosRot(Vector3 pos, Quaternion rot)
    {
        this.pos = pos;
        this.rot = rot;
    }
}
