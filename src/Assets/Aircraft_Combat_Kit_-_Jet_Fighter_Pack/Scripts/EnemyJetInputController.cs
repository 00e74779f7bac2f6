/*
 * Makes a Pursuit-mode enemy jet wander at random. After each spawn, two coroutines pick new
 * horizontal and vertical target positions and a new throttle value within the public min/max
 * ranges, each loop at its own random interval. Outside Pursuit mode the loops keep waiting but
 * change nothing. Death or despawn stops both loops and disables the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyJetController))]
public class EnemyJetInputController : MonoBehaviour
{
	public float changeDirectionTimeMin = 1;
	public float changeDirectionTimeMax = 7;

	public float changeSpeedTimeMin = 1;
	public float changeSpeedTimeMax = 3;

	public float changeVertMinPosition;
	public float changeVertMaxPosition = 1;
	public float changeHorMinPosition;
	public float changeHorMaxPosition = 1;

	public float changeDrosselMinPosition = 0.2f;
	public float changeDrosselMaxPosition = 1;

	EnemyJetController jetController;

	private void Awake()
	{
		jetController = GetComponent<EnemyJetController>();

		jetController.OnEnemySpawn += OnEnemySpawn;
	}

	private void OnEnemySpawn()
	{
		jetController.OnEnemyDead += OnEnemyDead;
		jetController.OnEnemyDespawn += OnEnemyDespawn;
		enabled = true;
		StartCoroutine(ChangePositionCoroutine());
		StartCoroutine(ChangeSpeedCoroutine());
	}

	IEnumerator ChangePositionCoroutine()
	{
		while (true)
		{
			if (jetController.mode == GameModes.Pursuit)
			{
				jetController.currentHorizontalTargetPosition = UnityEngine.Random.Range(changeHorMinPosition, changeHorMaxPosition);
				jetController.currentVerticalTargetPosition = UnityEngine.Random.Range(changeVertMinPosition, changeVertMaxPosition);
			}
			// The wait is drawn again on every pass, so with the defaults a direction holds for 1
			// to 7 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(changeDirectionTimeMin, changeDirectionTimeMax));
		}
	}

	IEnumerator ChangeSpeedCoroutine()
	{
		while (true)
		{
			if (jetController.mode == GameModes.Pursuit)
			{
				// The float form of Random.Range includes both ends, so with the defaults the
				// throttle falls between 0.2 and 1.
				jetController.currentDrosselPosition = UnityEngine.Random.Range(changeDrosselMinPosition, changeDrosselMaxPosition);
			}

			yield return new WaitForSeconds(UnityEngine.Random.Range(changeSpeedTimeMin, changeSpeedTimeMax));
		}
	}

	public void OnEnemyDead()
	{
		StopAllCoroutines();
		enabled = false;
	}

	public void OnEnemyDespawn()
	{
		StopAllCoroutines();
		enabled = false;
	}
}
