/*
 * At Start, reparents the object under the Player-tagged object, if one is found.
 */
using UnityEngine;

public class AttachToPlayer : MonoBehaviour 
{
	void Start()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player != null) {
			transform.parent = player.transform;
		}
	}

}
