/*
 * Puts Unity's Input behind one shape: acceleration always reads the device accelerometer, while
 * subclasses map Horizontal and Vertical either to the named "Horizontal"/"Vertical" input axes or
 * to the mouse movement axes.
 */
using UnityEngine;

public abstract class AbstractSimpleVirtualInput {
    public Vector3 acceleration {
        get {
            return Input.acceleration;
        }
    }

    public abstract float Horizontal { get; }
    public abstract float Vertical { get; }
    public abstract Quaternion gyroAttitude { get; }
}

public class StandaloneSimpleVirtualInput : AbstractSimpleVirtualInput {
    public override float Horizontal {
        get {
            return Input.GetAxis("Horizontal");
        }
    }

    /// <summary>
    /// No gyroscope is read here; identity means no rotation, so callers always see a neutral
    /// attitude.
    /// </summary>
    public override Quaternion gyroAttitude {
        get {
            return Quaternion.identity;
        }
    }

    public override float Vertical {
        get {
            return Input.GetAxis("Vertical");
        }
    }
}

public class StandaloneSimpleMouseVirtualInput : AbstractSimpleVirtualInput {
    public override Quaternion gyroAttitude {
        get {
            return Quaternion.identity;
        }
    }

    /// <summary>
    /// Mouse axes report movement since the last frame rather than a position, so these values are
    /// deltas.
    /// </summary>
    public override float Horizontal {
        get {
            return Input.GetAxis("Mouse X");
        }
    }

    public override float Vertical {
        get {
            return Input.GetAxis("Mouse Y");
        }
    }
}
