/*
 * At Start, reparents the object under the one tagged CameraHolder and zeroes its local x and z;
 * it does nothing if none is found.
 */
using UnityEngine;

public class AttachToCamera : MonoBehaviour 
{
	void Start()
	{
        GameObject cameraHolder = GameObject.FindGameObjectWithTag("CameraHolder");
        if (cameraHolder != null)
        {
            transform.parent = cameraHolder.transform;
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        }

    }

}
