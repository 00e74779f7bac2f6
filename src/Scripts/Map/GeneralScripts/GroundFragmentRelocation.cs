/*
 * When a Player-tagged collider enters this trigger, shifts the target, or this object if no
 * target is set, by relocationVector.
 */
using UnityEngine;

public class GroundFragmentRelocation : MonoBehaviour 
{

	public Vector3 relocationVector;
	public GameObject target;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player")) {
			Relocate();
		}
	}

	void Relocate()
	{
		if(target != null) {
			target.transform.position += relocationVector;
		} else {
			transform.position += relocationVector;
		}
	}

}
