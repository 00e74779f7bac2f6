/*
 * Reads steering from Unity's "Horizontal" and "Vertical" input axes, and device tilt from the
 * gyroscope attitude.
 */
using UnityEngine;

public class MobileSimpleVirtualInput : AbstractSimpleVirtualInput
{
    public override float Horizontal
    {
        get
        {
            return Input.GetAxis("Horizontal");
        }
    }

    public override float Vertical
    {
        get
        {
            return Input.GetAxis("Vertical");
        }
    }

    public override Quaternion gyroAttitude
    {
        get
        {
            return Input.gyro.attitude;
        }
    }
}
