/*
 * Recolors the ring's volumetric line strip: OnSpawn resets it to normalColor, and it switches to
 * onCheckColor when a collider tagged Player enters the trigger.
 */
using UnityEngine;
using VolumetricLines;

[RequireComponent(typeof(VolumetricLineStripBehavior))]
public class AirRingCheckPoint : MonoBehaviour
{
	[SerializeField] private Color normalColor;
	[SerializeField] private Color onCheckColor;

	private VolumetricLineStripBehavior circle;

	private void Awake()
	{
		circle = GetComponent<VolumetricLineStripBehavior>();
	}

	void OnSpawn()
	{
		circle.LineColor = normalColor;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
			circle.LineColor = onCheckColor;
	}
}
