/*
 * Drives an enemy jet that starts behind the player. While directSpeedControl is on, Update
 * matches the player's speed. Once the jet is no longer more than 10 units behind the player's
 * plane, it enables its collider, goes to full throttle and runs an escape coroutine that ends in
 * despawn. Until then it can fire pooled missiles at random intervals, and each launch is reported
 * through LaunchMissile. Update reads target without a null check, so SetTarget must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;

[RequireComponent(typeof(EnemyJetController))]
public class EnemyBackAttackerJetInputController : MonoBehaviour
{
	public event System.Action<EnemyMissile> LaunchMissile = (a) => { };

	EnemyJetController jetController;
	PlayerJetController target;

	private bool isAttack;

	private float attackTimeMin;
	private float attackTimeMax;
	private float attackTimer;

	private GameObject missile;

	private bool directSpeedControl = true;

	private void Awake()
	{
		jetController = GetComponent<EnemyJetController>();
		jetController.destroyerReact = false;
		jetController.OnEnemySpawn += OnEnemySpawn;
	}

	private void Update()
	{
		if (directSpeedControl)
		{
			Plane plane = new Plane(target.transform.forward, target.transform.position);

			var distance = plane.GetDistanceToPoint(jetController.transform.position);

			// A negative distance means the jet is behind the player's forward plane. At -30 it
			// keeps pacing the player, while at -5 it starts the escape.
			if (distance < -10)
			{
				jetController.currentSpeedDirect = target.currentSpeed;
			}
			else
			{
				GetComponent<CapsuleCollider>().enabled = true;
				jetController.currentDrosselPosition = 1;
				directSpeedControl = false;
				StartCoroutine(RunAwayCoroutine());
			}

			if (isAttack)
			{
				if (attackTimer <= 0f)
				{
					// No missile is fired during a player aerobatic. The timer stays at or below
					// zero, so the shot goes out on the first frame after the aerobatic ends.
					if (target.curAerobatic == null)
					{
						var missileInstance = LeanPool.Spawn(missile, transform.position + transform.forward * 10, transform.rotation).GetComponent<EnemyMissile>();
						missileInstance.SetTarget(target);
						attackTimer = UnityEngine.Random.Range(attackTimeMin, attackTimeMax);
						LaunchMissile(missileInstance);
					}
				}
				else
				{
					attackTimer -= Time.deltaTime;
				}
			}
		}
	}

	IEnumerator RunAwayCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		float curTimer = 0f;
		float angleSpeed = 45f;
		// Rolls for one second at 45 degrees per second, in a direction set by whether the
		// horizontal target is below 0.5. It then turns about local X and moves forward until
		// curTimer passes 5.
		int sideMult = jetController.currentHorizontalTargetPosition < 0.5f ? 1 : -1;

		while (curTimer < 1f)
		{
			yield return null;
			curTimer += Time.deltaTime;
			transform.rotation *= Quaternion.Euler(0, 0, sideMult * angleSpeed * Time.deltaTime);
		}

		jetController.StopFlight();

		while (curTimer <= 5f)
		{
			yield return null;
			curTimer += Time.deltaTime;
			transform.Rotate(new Vector3(-angleSpeed * Time.deltaTime, 0f, 0f));
			transform.Translate(transform.forward * jetController.currentSpeed * Time.deltaTime, Space.World);
		}

		LeanPool.Despawn(this.gameObject);
	}

	public void OnEnemyDead()
	{
		StopAllCoroutines();
		enabled = false;
		Debug.Log("Back Attacker Dead!");
	}

	public void OnEnemyDespawn()
	{
		StopAllCoroutines();
		enabled = false;
	}

	public void OnEnemySpawn()
	{
		enabled = true;
		jetController.currentDrosselPosition = 1;
		GetComponent<CapsuleCollider>().enabled = false;
		// Clears LaunchMissile listeners left over from this object's previous use from the pool.
		LaunchMissile = (a) => { };
		jetController.OnEnemyDead += OnEnemyDead;
		jetController.OnEnemyDespawn += OnEnemyDespawn;
		directSpeedControl = true;
	}

	public void SetTarget(PlayerJetController target, float attackTimeMin, float attackTimeMax, bool isAttack, GameObject missile)
	{
		this.target = target;
		this.attackTimeMin = attackTimeMin;
		this.attackTimeMax = attackTimeMax;
		this.isAttack = isAttack;
		attackTimer = UnityEngine.Random.Range(attackTimeMin, attackTimeMax);
		this.missile = missile;
	}
}
