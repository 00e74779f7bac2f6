/*
 * Deactivates its own GameObject when a collider tagged Player enters its trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CloseFlightCollider : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			gameObject.SetActive(false);
		}
	}
}
