/*
 * Drives an enemy jet that must pull ahead of the player. Update keeps its speed above the
 * player's until it is 200 units in front of the player's forward plane, then ends direct speed
 * control and turns on destroyerReact. After that handover, a coroutine copies the player's
 * horizontal and vertical target positions once per second. SetTarget must supply the player
 * before Update runs.
 */
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;

[RequireComponent(typeof(EnemyJetController))]
public class EnemyForwardAttackerJetInputController : MonoBehaviour
{

	EnemyJetController jetController;
	PlayerJetController target;

	private bool directSpeedControl = true;

	private void Awake()
	{
		jetController = GetComponent<EnemyJetController>();

		jetController.OnEnemySpawn += OnEnemySpawn;
	}

	private void OnEnemySpawn()
	{
		enabled = true;
		jetController.currentDrosselPosition = 0.1f;
		directSpeedControl = true;
		jetController.destroyerReact = false;
		jetController.OnEnemyDead += OnEnemyDead;
		jetController.OnEnemyDespawn += OnEnemyDespawn;

		StartCoroutine(ChangePositionCoroutine());
	}

	private void Update()
	{
		if (directSpeedControl)
		{
			Plane plane = new Plane(target.transform.forward, target.transform.position);

			var distance = plane.GetDistanceToPoint(jetController.transform.position);

			if (distance < 50)
			{
				jetController.currentSpeedDirect = target.currentSpeed + 100;
			}
			else
			{
				if (distance < 200)
				{
					// The speed bonus eases from 100 at 50 units ahead to 20 at 200 units. At 125
					// units the ratio is 0.5, so the bonus is 60.
					jetController.currentSpeedDirect = target.currentSpeed + Mathf.Lerp(100, 20, Mathf.Abs((distance - 50) / 150));
				}
				else
				{
					jetController.currentSpeedDirect = target.currentSpeed;
					directSpeedControl = false;
					jetController.destroyerReact = true;
				}
			}
		}
	}

	private void ChangePosition()
	{
		if (target != null && !directSpeedControl)
		{
			jetController.currentHorizontalTargetPosition = target.currentHorizontalTargetPosition;
			jetController.currentVerticalTargetPosition = target.currentVerticalTargetPosition;
		}
	}

	public void OnEnemyDead()
	{
		StopAllCoroutines();
		enabled = false;
		Debug.Log("Forward Attacker Dead!");
	}

	public void OnEnemyDespawn()
	{
		StopAllCoroutines();
		enabled = false;
	}

	public void SetTarget(PlayerJetController target)
	{
		this.target = target;
	}

	IEnumerator ChangePositionCoroutine()
	{
		while (true)
		{
			ChangePosition();
			yield return new WaitForSeconds(1f);
		}
	}
}
