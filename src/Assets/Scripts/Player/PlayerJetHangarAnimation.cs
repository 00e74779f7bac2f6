/*
 * When the hangar model starts, deactivates the GameObjects that carry its particle systems and
 * trail renderers, including this object's own if it has either.
 */
using UnityEngine;

public class PlayerJetHangarAnimation : MonoBehaviour {

	void Start () {
        var particleSystems = GetComponentsInChildren<ParticleSystem>();
        if (particleSystems != null)
        {
            foreach (var system in particleSystems)
            {
                system.gameObject.SetActive(false);
            }
        }

        var trails = GetComponentsInChildren<TrailRenderer>();
        if (trails != null)
        {
            foreach (var system in trails)
            {
                system.gameObject.SetActive(false);
            }
        }
	}
}
