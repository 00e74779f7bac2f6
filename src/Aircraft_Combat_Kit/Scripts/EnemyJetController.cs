/*
 * Flies a pooled enemy aircraft: each frame it moves forward at a speed that eases toward a
 * throttle-chosen value. It also slides sideways and vertically toward normalized target offsets,
 * kept inside a band around an anchor transform. Setting Health to zero or below hands the body to
 * gravity and makes it tumble until it falls below y = -17. Hitting certain tagged colliders also
 * ends its flight; death disables its colliders, raises OnEnemyDead and despawns it through
 * LeanPool after 5 seconds. OnSpawn resets the flags and health so a pooled instance can fly
 * again.
 */
using System;
using Lean;
using UnityEngine;

public class EnemyJetController : MonoBehaviour
{
	public GameModes mode;

	public float minSpeed = 0.1f;
	public float maxSpeed = 10f;

	public float aceleration = 30;
	public float deceleration = 15;

	public float verticalMobilitySpeed = 1f;
	public float horizontalMobilitySpeed = 1f;

	public bool destroyerReact = true;
	private bool loseControl;
	public bool LoosedControl = false;

	/// <summary>
	/// Throttle in 0..1, mapped by ForwardFlight to a speed between minSpeed and maxSpeed; with the
	/// defaults, 0.5 gives 0.1 + 9.9 * 0.5 = 5.05.
	/// </summary>
	[SerializeField]
	private float _currentDrosselPosition;
	public Transform anchorPoint;

	public float MaxHorDeviation = 10;
	public float MaxVertDeviation = 10;

	/// <summary>
	/// Normalized target offset: 0 maps to -MaxHorDeviation, 1 to +MaxHorDeviation, and 0.5 to the
	/// plane through the anchor.
	/// </summary>
	[SerializeField]
	private float _currentHorizontalTargetPosition = 0.5f;

	[SerializeField]
	private float _currentVerticalTargetPosition = 0.5f;

	[SerializeField]
	protected float curSpeed;

	protected bool isDead;

	private bool stopFlight;

	private bool forwardOnly;

	/// <summary>
	/// Starting each event with an empty handler lets the code invoke it without a null check;
	/// OnSpawn replaces only the dead and despawn handlers.
	/// </summary>
	public event System.Action OnEnemyDead = () => { };
	public event System.Action OnEnemyDespawn = () => { };
	public event System.Action OnEnemySpawn = () => { };

	public event System.Action OnDamageTaken = () => { };

	public enum Type
	{
		BigPlane,
		SpallPlane,
		Jet
	}

	private float health = 100;

	public bool LoseControl
	{
		get
		{
			return loseControl;
		}
	}

	public float currentDrosselPosition
	{
		get
		{
			return _currentDrosselPosition;
		}
		set
		{
			_currentDrosselPosition = Mathf.Clamp01(value);
		}
	}

	public float currentHorizontalTargetPosition
	{
		get
		{
			return _currentHorizontalTargetPosition;
		}
		set
		{
			_currentHorizontalTargetPosition = Mathf.Clamp01(value);
		}
	}

	public float currentVerticalTargetPosition
	{
		get
		{
			return _currentVerticalTargetPosition;
		}
		set
		{
			_currentVerticalTargetPosition = Mathf.Clamp01(value);
		}
	}

	public float currentSpeed
	{
		get
		{
			return curSpeed;
		}

		set
		{
			curSpeed = Mathf.Clamp(value, minSpeed, maxSpeed);
		}
	}

	/// <summary>
	/// Unlike currentSpeed, this skips the min/max clamp, though ForwardFlight still eases curSpeed
	/// toward the throttle speed on the next frame.
	/// </summary>
	public float currentSpeedDirect
	{
		get
		{
			return curSpeed;
		}

		set
		{
			curSpeed = value;
		}
	}

	/// <summary>
	/// Every assignment raises OnDamageTaken, including increases, and each assignment at or below
	/// zero calls LosingControl again.
	/// </summary>
	public float Health
	{
		get
		{
			return health;
		}
		set
		{
			health = value;
			if (OnDamageTaken != null)
				OnDamageTaken.Invoke();
			if (health <= 0)
				LosingControl();
		}
	}

	public EnemyJetController.Type type = Type.Jet;

	public bool IsDead
	{
		get
		{
			return isDead;
		}
	}

	private void Start()
	{
		// Start runs once per object, so a pooled jet keeps the anchor made at its first start.
		// The two Stop calls set the targets to the current offsets (0.5 here), so the jet does
		// not drift at first.
		if (anchorPoint == null)
		{
			anchorPoint = new GameObject("JetAnchor").transform;
			anchorPoint.transform.position = transform.position;
			anchorPoint.transform.rotation = transform.rotation;
			StopHorMove();
			StopVertMove();
		}
	}

	void Update()
	{
		if (!isDead && !stopFlight)
		{
			ForwardFlight();
			if (!forwardOnly && !loseControl)
			{
				HorizontalFlight();
				VerticalFlight();
			}
		}
	}

	/// <summary>
	/// Moves curSpeed toward the throttle speed at aceleration or deceleration units per second,
	/// snapping to it instead of overshooting; e.g. curSpeed 2, target 5.05, dt 0.02 gives 2 + 30 *
	/// 0.02 = 2.6.
	/// </summary>
	private void ForwardFlight()
	{
		var nextSpeed = Mathf.Lerp(minSpeed, maxSpeed, currentDrosselPosition);

		if (curSpeed < nextSpeed)
		{
			curSpeed += aceleration * Time.deltaTime;

			if (curSpeed > nextSpeed)
			{
				curSpeed = nextSpeed;
			}
		}

		if (curSpeed > nextSpeed)
		{
			curSpeed -= deceleration * Time.deltaTime;
			if (curSpeed < nextSpeed)
			{
				curSpeed = nextSpeed;
			}
		}

		if (loseControl)
		{
			// Turns the nose by up to 1 radian per second toward a random direction each frame,
			// giving a tumbling path while gravity pulls the body down.
			var newForward = Vector3.RotateTowards(transform.forward, UnityEngine.Random.onUnitSphere, Time.deltaTime * 1f, 0);
			transform.rotation = Quaternion.LookRotation(newForward);

			// Falling below -17 while out of control ends the flight here, and the return skips
			// the translation below.
			if (transform.position.y < -17)
			{
				GetComponent<Rigidbody>().isKinematic = true;
				GetComponent<Rigidbody>().useGravity = false;
				isDead = true;
				GetComponent<CapsuleCollider>().enabled = false;
				var child = GetComponentInChildren<CloseFlightCollider>();
				if (child != null)
					child.gameObject.SetActive(false);
				forwardOnly = false;
				OnEnemyDead();
				LeanPool.Despawn(this.gameObject, 5f);
				return;
			}
		}

		transform.Translate(transform.forward * curSpeed * Time.deltaTime, Space.World);

		// Catches a jet that sinks below -17 without losing control; the isDead check stops a
		// second death.
		if (transform.position.y < -17 && !isDead)
		{
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			isDead = true;
			GetComponent<CapsuleCollider>().enabled = false;
			var child = GetComponentInChildren<CloseFlightCollider>();
			if (child != null)
				child.gameObject.SetActive(false);
			forwardOnly = false;
			OnEnemyDead();
			LeanPool.Despawn(this.gameObject, 5f);
			return;
		}
	}

	private void HorizontalFlight()
	{
		// Signed distance along anchor.right. The jet moves along its own right axis, which
		// matches the measured axis only while it keeps the anchor's orientation.
		var plane = new Plane(anchorPoint.right, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		var target = Mathf.Lerp(-MaxHorDeviation, MaxHorDeviation, currentHorizontalTargetPosition);
		if (distance < target)
		{
			// Each frame moves at most horizontalMobilitySpeed * dt, or the exact remaining gap;
			// e.g. distance 2, target 5, speed 1, dt 0.02 moves 0.02.
			if (horizontalMobilitySpeed * Time.deltaTime < Mathf.Abs(target - distance))
			{
				transform.Translate(transform.right * horizontalMobilitySpeed * Time.deltaTime, Space.World);
			}
			else
			{
				transform.Translate(transform.right * Mathf.Abs(target - distance), Space.World);
			}
		}
		else if (distance > target)
		{
			if (horizontalMobilitySpeed * Time.deltaTime < Mathf.Abs(target - distance))
			{
				transform.Translate(-transform.right * horizontalMobilitySpeed * Time.deltaTime, Space.World);
			}
			else
			{
				transform.Translate(-transform.right * Mathf.Abs(target - distance), Space.World);
			}
		}

		// Re-measures after the move and pushes the jet back inside the band if it has drifted
		// past MaxHorDeviation.
		distance = plane.GetDistanceToPoint(transform.position);

		if (distance < -MaxHorDeviation)
		{
			transform.position += transform.right * Mathf.Abs(distance + MaxHorDeviation);
		}
		else
		{
			if (distance > MaxHorDeviation)
			{
				transform.position += -transform.right * Mathf.Abs(distance - MaxHorDeviation);
			}
		}
	}

	private void VerticalFlight()
	{

		// Same scheme as HorizontalFlight, using the up axes and the vertical limits.
		var plane = new Plane(anchorPoint.up, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		var target = Mathf.Lerp(-MaxVertDeviation, MaxVertDeviation, currentVerticalTargetPosition);
		if (distance < target)
		{
			if (verticalMobilitySpeed * Time.deltaTime < Mathf.Abs(target - distance))
			{
				transform.Translate(transform.up * verticalMobilitySpeed * Time.deltaTime, Space.World);
			}
			else
			{
				transform.Translate(transform.up * Mathf.Abs(target - distance), Space.World);
			}
		}
		else if (distance > target)
		{
			if (verticalMobilitySpeed * Time.deltaTime < Mathf.Abs(target - distance))
			{
				transform.Translate(-transform.up * verticalMobilitySpeed * Time.deltaTime, Space.World);
			}
			else
			{
				transform.Translate(-transform.up * Mathf.Abs(target - distance), Space.World);
			}
		}


		distance = plane.GetDistanceToPoint(transform.position);

		if (distance < -MaxVertDeviation)
		{
			transform.position += transform.up * Mathf.Abs(distance + MaxVertDeviation);
		}
		else
		{
			if (distance > MaxVertDeviation)
			{
				transform.position += -transform.up * Mathf.Abs(distance - MaxVertDeviation);
			}
		}
	}

	public void StopVertMove()
	{
		var plane = new Plane(anchorPoint.up, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		// Inverts the Lerp used in VerticalFlight so the target equals the present offset; e.g.
		// distance -5 with limit 10 gives 5 / 20 = 0.25, which maps back to -5.
		currentVerticalTargetPosition = Mathf.Abs(-MaxVertDeviation - distance) / (2 * MaxVertDeviation);
	}

	public void StopHorMove()
	{
		var plane = new Plane(anchorPoint.right, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		currentHorizontalTargetPosition = Mathf.Abs(-MaxHorDeviation - distance) / (2 * MaxHorDeviation);
	}

	public virtual void ReleaseDrossel()
	{
		// Sets the throttle to the fraction that reproduces the current speed, so ForwardFlight
		// holds that speed instead of changing it.
		currentDrosselPosition = (curSpeed - minSpeed) / (maxSpeed - minSpeed);
	}

	/// <summary>
	/// Returns 1, -1 or 0 for the direction VerticalFlight would move next, treating gaps within
	/// 0.0001 as arrived.
	/// </summary>
	public int GetVertMoveDirection()
	{
		var plane = new Plane(anchorPoint.up, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		var target = Mathf.Lerp(-MaxVertDeviation, MaxVertDeviation, currentVerticalTargetPosition);

		if (distance < target && Mathf.Abs(distance - target) > 0.0001f)
			return 1;
		if (distance > target && Mathf.Abs(distance - target) > 0.0001f)
			return -1;
		return 0;
	}

	public int GetHorMoveDirection()
	{
		var plane = new Plane(anchorPoint.right, anchorPoint.position);

		var distance = plane.GetDistanceToPoint(transform.position);

		var target = Mathf.Lerp(-MaxHorDeviation, MaxHorDeviation, currentHorizontalTargetPosition);

		if (distance < target && Mathf.Abs(distance - target) > 0.0001f)
			return 1;
		if (distance > target && Mathf.Abs(distance - target) > 0.0001f)
			return -1;
		return 0;
	}

	/// <summary>
	/// Freezes all movement until OnSpawn clears the flag.
	/// </summary>
	public void StopFlight()
	{
		stopFlight = true;
	}

	public void ForwardOnly()
	{
		forwardOnly = true;
	}

	/// <summary>
	/// Turns the body over to physics gravity and locks out sideways and vertical steering; the
	/// public LoosedControl mirrors the private flag.
	/// </summary>
	private void LosingControl()
	{
		loseControl = true;
		forwardOnly = true;
		LoosedControl = true;
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		// These tags kill the jet at once, with the same cleanup as falling below -17.
		if (other.CompareTag("Player") || other.CompareTag("EnemyMissile") || other.CompareTag("PlayerMissile") || other.CompareTag("Ground"))
		{
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			isDead = true;
			GetComponent<CapsuleCollider>().enabled = false;
			var child = GetComponentInChildren<CloseFlightCollider>();
			if (child != null)
				child.gameObject.SetActive(false);
			OnEnemyDead();
			LeanPool.Despawn(this.gameObject, 5f);
		}
		else
		{
			if (other.CompareTag("Destroyer") && destroyerReact)
			{
				// Despawns at once without raising OnEnemyDead; OnDespawn still raises
				// OnEnemyDespawn.
				LeanPool.Despawn(this.gameObject, 0f);
			}
		}
	}

	void OnDespawn()
	{
		OnEnemyDespawn();
	}
	/// <summary>
	/// Replacing the dead and despawn handlers drops listeners from the previous life, while
	/// OnEnemySpawn and OnDamageTaken keep theirs. Speed, throttle and target offsets keep their
	/// last values.
	/// </summary>
	void OnSpawn()
	{
		loseControl = false;
		forwardOnly = false;
		LoosedControl = false;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().useGravity = false;
		health = 100;
		OnEnemyDespawn = () => { };
		OnEnemyDead = () => { };
		isDead = false;
		stopFlight = false;
		// Passing true finds the child collider even though death deactivated it.
		var child = GetComponentInChildren<CloseFlightCollider>(true);
		if (child != null)
			child.gameObject.SetActive(true);
		GetComponent<CapsuleCollider>().enabled = true;

		OnEnemySpawn();
	}
}
