/*
 * Exposes a read-only player spawn point that is assigned in the Inspector.
 */
using UnityEngine;

public class AbstractGameEnvironment : MonoBehaviour 
{
	[SerializeField] private Transform _playerSpawnPosition;

	public Transform playerSpawnPosition
	{
		get 
		{
			return _playerSpawnPosition;
		}
	}
}
