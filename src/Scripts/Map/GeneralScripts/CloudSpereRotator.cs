/*
 * Spins the object about its local forward axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class CloudSpereRotator : MonoBehaviour 
{
	[SerializeField] private float rotationSpeed = 1f;

	void Update()
	{
		transform.Rotate(Vector3.forward, rotationSpeed  * Time.deltaTime);
	}

}
