/*
 * Despawns the ring to the pool when a Destroyer-tagged collider enters, which raises
 * OnAirRingDespawn; OnSpawn drops any earlier subscribers.
 */
using Lean;
using UnityEngine;

public class AirRingController : MonoBehaviour
{
	public event System.Action OnAirRingDespawn = () => { };

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Destroyer"))
		{
			LeanPool.Despawn(gameObject,0f);
		}
	}

	void OnDespawn()
	{
		OnAirRingDespawn();
	}
	void OnSpawn()
	{
		OnAirRingDespawn = () => { };
	}
}
