/*
 * Flies the player's jet forward every frame and eases it sideways and vertically toward target
 * offsets inside a box measured from an anchor transform. Callers set the throttle through
 * currentDrosselPosition and the targets through HorMove and VertMove. Update then runs overheat,
 * forward speed, horizontal and vertical steps in that order, and skips them all while dead or
 * during a loop. Aerobatics and flares are locked through curAerobatic and flaresCoroutine, so a
 * new one is ignored while one is active. Trigger contacts and each stage report through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake fetches JetConfigurator and Start reads every flight limit from it, so the component must
/// be present.
/// </summary>
[RequireComponent(typeof(JetConfigurator))]
public class PlayerJetController : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this field and the five below it with JetConfigurator values, so their
    /// inspector values only matter before Start.
    /// </summary>
    public float minSpeed = 0.1f;
    public float maxSpeed = 10f;
    public float aceleration = 30f;
    public float deceleration = 15f;
    public float verticalMobilitySpeed = 1f;
    public float horizontalMobilitySpeed = 1f;
    public float flaresDuration = 5f;

    private JetConfigurator jetConfig;
    private Coroutine aerobaticCoroutine;
    private Coroutine flaresCoroutine;

    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action OnPlayerDead = () => { };
    public event Action OnCloseFlight = () => { };
    public event Action<AerobaticDescription> OnStartAerobatic = (AerobaticDescription a) => { };
    public event Action<AerobaticDescription> OnEndAerobatic = (AerobaticDescription a) => { };
    public event Action<PlayerMissile> OnMissileLaunch = (PlayerMissile a) => { };
    public event Action OnMissileDodge = () => { };
    public event Action OnStartFlares = () => { };
    public event Action OnEndFlares = () => { };
    public event Action OnMissleApproach = () => { };
    public event Action OnOverheat = () => { };

    public GameObject destroyCollider;
    public GameObject flaresCollider;
    public MachineGun machineGun;
    public GameObject missile;
    public Transform CamPosition;

    public bool IsDead { get { return isDead; } }
    private bool isDead;

    /// <summary>
    /// Throttle is kept in 0..1 because the setter clamps it, so 1.3 becomes 1. ForwardFlight maps
    /// it linearly onto minSpeed..maxSpeed.
    /// </summary>
    public float currentDrosselPosition
    {
        get { return _currentDrosselPosition; }
        set { _currentDrosselPosition = Mathf.Clamp01(value); }
    }
    [SerializeField]
    private float _currentDrosselPosition = 0.5f;

    private float overHeatTimer;
    public float OverheatValue { get { return overHeatTimer / TimeToOverheat; } }

    [SerializeField]
    private float TimeToOverheat;

    /// <summary>
    /// The jet's signed offset from the anchor planes is kept within ±MaxHorDeviation. A normalized
    /// target of 0..1 maps onto that range, so 0.5 is the anchor plane itself.
    /// </summary>
    public float MaxHorDeviation = 10f;
    public float MaxVertDeviation = 10f;
    public Transform anchorPoint;

    public float currentHorizontalTargetPosition { get { return _currentHorizontalTargetPosition; } }
    [SerializeField]
    private float _currentHorizontalTargetPosition = 0.5f;
    public float currentVerticalTargetPosition { get { return _currentVerticalTargetPosition; } }
    [SerializeField]
    private float _currentVerticalTargetPosition = 0.5f;

    public float currentVerticalMobilitySpeed { get { return _currentVerticalMobilitySpeed; } }
    private float _currentVerticalMobilitySpeed = 0;
    public float currentHorizontalMobilitySpeed { get { return _currentHorizontalMobilitySpeed; } }
    private float _currentHorizontalMobilitySpeed = 0;

    [SerializeField]
    private float curSpeed;

    public float currentSpeed { get { return curSpeed; } }

    public AerobaticDescription curAerobatic { get; private set; }

    private void Awake()
    {
        jetConfig = GetComponent<JetConfigurator>();
    }

    void Start()
    {
        if (anchorPoint == null)
        {
            // With no anchor assigned, one is created at the spawn pose, so offsets are measured
            // from where the jet started. Forward travel along an axis perpendicular to
            // anchor.right leaves the sideways offset unchanged.
            anchorPoint = new GameObject("JetAnchor").transform;
            anchorPoint.transform.position = transform.position;
            anchorPoint.transform.rotation = transform.rotation;
        }

        minSpeed = jetConfig.GetMinSpeedUnitPerSeconds();
        maxSpeed = jetConfig.GetMaxSpeedUnitPerSeconds();
        // Starting at the throttle's speed means the jet does not accelerate or decelerate on the
        // first frame.
        curSpeed = Mathf.Lerp(minSpeed, maxSpeed, currentDrosselPosition);
        aceleration = jetConfig.GetAcelerationUnitPerQuadSeconds();
        deceleration = jetConfig.GetDecelerationUnitPerQuadSeconds();
        verticalMobilitySpeed = jetConfig.GetMobilityVert();
        horizontalMobilitySpeed = jetConfig.GetMobilityHor();
    }

    void Update()
    {
        if (isDead)
            return;

        // During a loop, heat, speed and offsets all stay frozen, and LoopCoroutine alone drives
        // the timing.
        if (curAerobatic != null && curAerobatic.aerobatic == Aerobatics.Loop)
            return;

        // Overheat runs first, so a throttle forced down to 0.85 already sets this frame's target
        // speed.
        UpdateForsage();

        ForwardFlight();
        HorizontalFlight();
        VerticalFlight();
    }

    private void UpdateForsage()
    {
        // Above 0.85 the timer gains one second per second. Once it passes TimeToOverheat, the
        // throttle is forced to 0.85 and OnOverheat fires. The timer is left above the limit, so
        // raising the throttle again overheats on the next frame until it cools.
        if (currentDrosselPosition > 0.85f)
        {
            overHeatTimer += Time.deltaTime;
            if (overHeatTimer > TimeToOverheat)
            {
                currentDrosselPosition = 0.85f;
                if (OnOverheat != null)
                {
                    OnOverheat();
                }
            }
        }
        else
        {
            // Cooling scales with the unused throttle. At 0.5, two seconds of heat take four
            // seconds to clear.
            overHeatTimer -= Time.deltaTime * (1 - currentDrosselPosition);
            if (overHeatTimer < 0)
            {
                overHeatTimer = 0;
            }
        }
    }

    private void ForwardFlight()
    {
        // Speed moves toward the target at a constant rate and is clamped so it never overshoots.
        // Example: min 2, max 12 and throttle 0.5 give a target of 7. From 5 with acceleration 30
        // at 60 fps, speed gains 0.5 per frame and reaches 7 on the fourth frame. After a clamp
        // the second branch does not trigger.
        float targetSpeed = Mathf.Lerp(minSpeed, maxSpeed, currentDrosselPosition);
        if (curSpeed < targetSpeed)
        {
            curSpeed += aceleration * Time.deltaTime;
            if (curSpeed > targetSpeed)
            {
                curSpeed = targetSpeed;
            }
        }

        if (curSpeed > targetSpeed)
        {
            curSpeed -= deceleration * Time.deltaTime;
            if (curSpeed < targetSpeed)
            {
                curSpeed = targetSpeed;
            }
        }

        transform.Translate(transform.forward * curSpeed * Time.deltaTime, Space.World);
    }

    private void HorizontalFlight()
    {
        // The sideways offset is the signed distance to a plane through the anchor with normal
        // anchor.right, positive on the anchor's right. With MaxHorDeviation 10, a target of 0.75
        // gives +5.
        var plane = new Plane(anchorPoint.right, anchorPoint.position);

        float dist = plane.GetDistanceToPoint(transform.position);
        float targetDeviation = Mathf.Lerp(-MaxHorDeviation, MaxHorDeviation, currentHorizontalTargetPosition);

        if (dist < targetDeviation)
        {
            // Each step is speed times deltaTime, cut to the remaining gap so the jet lands
            // exactly on the target. Steps follow the jet's own right axis, so a jet rotated
            // relative to the anchor does not move one to one along the plane normal.
            if (_currentHorizontalMobilitySpeed * Time.deltaTime < Mathf.Abs(targetDeviation - dist))
            {
                transform.Translate(transform.right * _currentHorizontalMobilitySpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(transform.right * Mathf.Abs(targetDeviation - dist), Space.World);
            }
        }
        else if (dist > targetDeviation)
        {
            if (_currentHorizontalMobilitySpeed * Time.deltaTime < Mathf.Abs(targetDeviation - dist))
            {
                transform.Translate(-transform.right * _currentHorizontalMobilitySpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(-transform.right * Mathf.Abs(targetDeviation - dist), Space.World);
            }
        }

        // The offset is measured again after the step, and any excess beyond ±MaxHorDeviation is
        // pushed back so the box still holds.
        dist = plane.GetDistanceToPoint(transform.position);
        if (dist < -MaxHorDeviation)
        {
            transform.position += transform.right * Mathf.Abs(dist + MaxHorDeviation);
        }
        else if (dist > MaxHorDeviation)
        {
            transform.position += -transform.right * Mathf.Abs(dist - MaxHorDeviation);
        }
    }

    private void VerticalFlight()
    {
        // Works like HorizontalFlight, but against the plane with normal anchor.up and the jet's
        // up axis.
        var plane = new Plane(anchorPoint.up, anchorPoint.position);

        var dist = plane.GetDistanceToPoint(transform.position);
        float targetDeviation = Mathf.Lerp(-MaxVertDeviation, MaxVertDeviation, currentVerticalTargetPosition);

        if (dist < targetDeviation)
        {
            if (_currentVerticalMobilitySpeed * Time.deltaTime < Mathf.Abs(targetDeviation - dist))
            {
                transform.Translate(transform.up * _currentVerticalMobilitySpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(transform.up * Mathf.Abs(targetDeviation - dist), Space.World);
            }
        }
        else if (dist > targetDeviation)
        {
            if (_currentVerticalMobilitySpeed * Time.deltaTime < Mathf.Abs(targetDeviation - dist))
            {
                transform.Translate(-transform.up * _currentVerticalMobilitySpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(-transform.up * Mathf.Abs(targetDeviation - dist), Space.World);
            }
        }
        dist = plane.GetDistanceToPoint(transform.position);
        if (dist < -MaxVertDeviation)
        {
            transform.position += transform.up * Mathf.Abs(dist + MaxVertDeviation);
        }
        else if (dist > MaxVertDeviation)
        {
            transform.position += -transform.up * Mathf.Abs(dist - MaxVertDeviation);
        }
    }

    /// <summary>
    /// Both inputs are clamped to 0..1. Speed scales verticalMobilitySpeed, so 0.5 with a mobility
    /// of 4 gives 2 units per second. A speed of 0 stops movement toward the target.
    /// </summary>
    public void VertMove(float pos, float speed)
    {
        _currentVerticalTargetPosition = Mathf.Clamp01(pos);
        _currentVerticalMobilitySpeed = Mathf.Lerp(0, verticalMobilitySpeed, Mathf.Clamp01(speed));
    }

    public void HorMove(float pos, float speed)
    {
        _currentHorizontalTargetPosition = Mathf.Clamp01(pos);
        _currentHorizontalMobilitySpeed = Mathf.Lerp(0, horizontalMobilitySpeed, Mathf.Clamp01(speed));
    }

    /// <summary>
    /// Freezes the jet where it is by targeting its current normalized offset at zero speed. Max 10
    /// and dist 4 give 14/20 = 0.7, which maps back to 4.
    /// </summary>
    public void StopVertMove()
    {
        var plane = new Plane(anchorPoint.up, anchorPoint.position);
        float dist = plane.GetDistanceToPoint(transform.position);
        VertMove(Mathf.Abs(-MaxVertDeviation - dist) / (2 * MaxVertDeviation), 0);
    }

    public void StopHorMove()
    {
        var plane = new Plane(anchorPoint.right, anchorPoint.position);
        float dist = plane.GetDistanceToPoint(transform.position);
        HorMove(Mathf.Abs(-MaxHorDeviation - dist) / (2 * MaxHorDeviation), 0);
    }

    /// <summary>
    /// Returns the current offset normalized by the same formula as StopHorMove. For example, dist
    /// -5 with Max 10 gives 5/20 = 0.25.
    /// </summary>
    public float GetHorizontalPosition()
    {
        var plane = new Plane(anchorPoint.right, anchorPoint.position);
        float dist = plane.GetDistanceToPoint(transform.position);
        return Mathf.Abs(-MaxHorDeviation - dist) / (2 * MaxHorDeviation);
    }

    public float GetVerticalPositon()
    {
        var plane = new Plane(anchorPoint.up, anchorPoint.position);
        float dist = plane.GetDistanceToPoint(transform.position);
        return Mathf.Abs(-MaxVertDeviation - dist) / (2 * MaxVertDeviation);
    }

    /// <summary>
    /// Sets the throttle to match the current speed, so ForwardFlight stops changing it. Speed 7
    /// between 2 and 12 gives 0.5, and the setter clamps the result.
    /// </summary>
    public void ReleaseDrossel()
    {
        currentDrosselPosition = (curSpeed - minSpeed) / (maxSpeed - minSpeed);
    }

    /// <summary>
    /// Returns +1 when the jet is below its target and -1 when above. A 0.0001 dead zone reports 0
    /// once the target is reached despite float noise.
    /// </summary>
    public int GetVertMoveDirection()
    {
        var plane = new Plane(anchorPoint.up, anchorPoint.position);

        var dist = plane.GetDistanceToPoint(transform.position);
        float targetDeviation = Mathf.Lerp(-MaxVertDeviation, MaxVertDeviation, currentVerticalTargetPosition);

        if (dist < targetDeviation && Mathf.Abs(dist - targetDeviation) > 0.0001)
        {
            return 1;
        }
        else if (dist > targetDeviation && Mathf.Abs(dist - targetDeviation) > 0.0001)
        {
            return -1;
        }

        return 0;
    }

    public int GetHorMoveDirection()
    {
        var plane = new Plane(anchorPoint.right, anchorPoint.position);

        float dist = plane.GetDistanceToPoint(transform.position);
        float targetDeviation = Mathf.Lerp(-MaxHorDeviation, MaxHorDeviation, currentHorizontalTargetPosition);

        if (dist < targetDeviation && Mathf.Abs(dist - targetDeviation) > 0.0001)
        {
            return 1;
        }
        else if (dist > targetDeviation && Mathf.Abs(dist - targetDeviation) > 0.0001)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// An enemy missile that touches the jet during any aerobatic counts as a dodge. Otherwise an
    /// enemy or enemy missile kills the jet. Nothing in this class resets isDead, so Update stops
    /// moving the jet from then on.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("EnemyMissile") && curAerobatic != null)
        {
            OnMissileDodge();
        }
        else if (other.CompareTag("Enemy") || other.CompareTag("EnemyMissile"))
        {
            isDead = true;
            OnPlayerDead();
        }
        else if (other.CompareTag("CloseFlight"))
        {
            OnCloseFlight();
        }
    }

    public void MissileApproach()
    {
        OnMissleApproach();
    }

    public void LaunchFlares()
    {
        // Calls made while flares are active are ignored. FlaresCoroutine clears the handle when
        // it finishes.
        if (flaresCoroutine == null)
        {
            flaresCoroutine = StartCoroutine(FlaresCoroutine(flaresDuration));
        }
    }

    /// <summary>
    /// Keeps flaresCollider enabled for the given time, raising the start event before the wait and
    /// the end event after it.
    /// </summary>
    public IEnumerator FlaresCoroutine(float time)
    {
        if (flaresCollider != null)
        {
            flaresCollider.SetActive(true);
        }

        OnStartFlares();

        yield return new WaitForSeconds(time);

        if (flaresCollider != null)
        {
            flaresCollider.SetActive(false);
        }

        OnEndFlares();

        flaresCoroutine = null;
    }

    public void LaunchMissile()
    {
        // Missiles cannot be fired during a loop. The target is the living enemy with the smallest
        // world-z gap among those more than 30 units ahead on z. If no enemy qualifies, nothing is
        // spawned.
        if (curAerobatic == null || curAerobatic.aerobatic != Aerobatics.Loop)
        {
            var nearestEnemy = FindObjectsOfType<EnemyJetController>().Where(x => x.transform.position.z - transform.position.z > 30 && !x.IsDead)
                .OrderBy(x => x.transform.position.z - transform.position.z).FirstOrDefault();

            if (nearestEnemy != null)
            {
                // The missile is taken from LeanPool one unit ahead of and one unit below the jet.
                // It gets 1.2 times the current speed and 1.5 times the jet's acceleration and top
                // speed.
                var newMis = LeanPool.Spawn(missile, transform.position + transform.forward - transform.up,
                    transform.rotation).GetComponent<PlayerMissile>();
                newMis.SetTarget(nearestEnemy, curSpeed * 1.2f, aceleration * 1.5f, maxSpeed * 1.5f);
                OnMissileLaunch(newMis);
            }
        }
    }

    public void StartMachineGun()
    {
        machineGun.StartShooting();
    }

    public void StopMachineGun()
    {
        machineGun.EndShooting();
    }

    public void DoABarrelRoll()
    {
        // curAerobatic acts as a lock, so a second manoeuvre is refused until the coroutine clears
        // it at the end.
        if (curAerobatic != null || isDead)
            return;

        // The barrel roll lasts one second and only raises its start and end events here, while
        // Update keeps flying the jet.
        curAerobatic = new AerobaticDescription(Aerobatics.BarrelRoll, 1f);

        if (aerobaticCoroutine != null)
        {
            StopCoroutine(aerobaticCoroutine);
        }
        aerobaticCoroutine = StartCoroutine(BarrelRollCoroutine());
    }

    public void DoALoop()
    {
        if (curAerobatic != null || isDead)
            return;

        // The loop lasts three seconds, and Update suspends all flight steps for that time.
        curAerobatic = new AerobaticDescription(Aerobatics.Loop, 3f);

        if (aerobaticCoroutine != null)
        {
            StopCoroutine(aerobaticCoroutine);
        }
        aerobaticCoroutine = StartCoroutine(LoopCoroutine());
    }

    private IEnumerator BarrelRollCoroutine()
    {
        OnStartAerobatic(curAerobatic);

        yield return new WaitForSeconds(curAerobatic.time);

        OnEndAerobatic(curAerobatic);

        curAerobatic = null;
        aerobaticCoroutine = null;
    }

    /// <summary>
    /// Lateral movement is frozen in place and destroyCollider is turned off, so nothing triggers
    /// on that object during the loop. Everything is restored after the duration.
    /// </summary>
    private IEnumerator LoopCoroutine()
    {
        OnStartAerobatic(curAerobatic);
        StopHorMove();
        StopVertMove();
        if (destroyCollider != null)
        {
            destroyCollider.SetActive(false);
        }

        float curTimer = 0;
        var startQuaternion = gameObject.transform.rotation;

        float angleSpeed = 360f / curAerobatic.time;
        // The condition uses ≤, so the wait runs at least one frame past the duration.
        while (curTimer <= curAerobatic.time)
        {
            yield return null;
            curTimer += Time.deltaTime;
        }

        // Restores the rotation captured at the start, so the jet leaves the loop facing the way
        // it entered.
        transform.rotation = startQuaternion;

        OnEndAerobatic(curAerobatic);

        if (destroyCollider != null)
        {
            destroyCollider.SetActive(true);
        }
        curAerobatic = null;
        aerobaticCoroutine = null;
    }

    public void InitCams(Transform Cam)
    {
        // Hands the camera transform and this controller to the CameraController on the same
        // GameObject.
        GetComponent<CameraController>().Init(Cam, this);
    }
}
