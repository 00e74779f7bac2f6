/*
 * Controls an enemy jet that catches up beside the player, then alternates between flying
 * alongside and flying ahead while dodging. On spawn, a catch-up phase sets the jet's direct speed
 * from its signed distance to the plane in front of the player. When the jet draws level, it plays
 * a pilot voice line and starts a 15-second timer that flips the mode. In each mode, Update sets
 * maxSpeed to hold a distance band, while one of two coroutines moves the jet's target position.
 * Death or despawn stops every coroutine and disables the component until the next spawn.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(EnemyJetController))]
public class EnemySideAttackerJetInputController : MonoBehaviour 
{
    private EnemyJetController jetController;
    private PlayerJetController target;
    private bool InFrontFlight;
    private bool directSpeedControl = true;

    [SerializeField] private AudioSource pilotAudio;
    [SerializeField] private AudioClip ruPilot;
    [SerializeField] private AudioClip enPilot;

    void Awake()
    {
        jetController = GetComponent<EnemyJetController>();
        // Only the spawn hook is subscribed here; the dead and despawn hooks are added on each
        // spawn.
        jetController.OnEnemySpawn += OnEnemySpawn;
    }

    private void OnEnemySpawn()
    {
        jetController.OnEnemyDead += OnEnemyDead;
        jetController.OnEnemyDespawn += OnEnemyDespawn;
        this.enabled = true;
        jetController.currentDrosselPosition = 1f;
        // Started by name so that ChangeBehavior can stop it with the string overload of
        // StopCoroutine, which only stops coroutines started by name.
        StartCoroutine("ChangePositionCoroutine");	

        jetController.destroyerReact = false;
        directSpeedControl = true;
        InFrontFlight = false;
    }

    /// <summary>
    /// SetTarget must be called before this runs, because target is used without a null check.
    /// </summary>
    void Update()
    {
        if(directSpeedControl) {
            Plane plane = new Plane(target.transform.forward, target.transform.position);
            float distance = plane.GetDistanceToPoint(jetController.transform.position);
            
            if(distance < -5f) {
                jetController.currentSpeedDirect = target.currentSpeed + 10f;
            } else if (distance < 0f) {
                // Tapers the speed bonus as the jet closes in: distance -5 gives t 0 and +10, -2.5
                // gives t 0.5 and +6, and values near 0 approach +2.
                jetController.currentSpeedDirect = target.currentSpeed + Mathf.Lerp(10f, 2f, Mathf.Abs((distance + 5f) / 5));
            } else {
                jetController.currentSpeedDirect = target.currentSpeed;
                // Ends the catch-up phase for good, because nothing sets directSpeedControl back
                // to true until the next spawn.
                directSpeedControl = false;

                jetController.destroyerReact = true;
                    if(Managers.localizationManager.GetCurrentLocalization() == AvailableLocalizations.RUS) {
                        pilotAudio.PlayOneShot(ruPilot);
                    } else {
                        pilotAudio.PlayOneShot(enPilot);
                    }
                
                // The first ChangeBehavior call runs immediately and flips InFrontFlight from
                // false to true, so the jet begins in evade mode.
                StartCoroutine(ChangeBehaviorCoroutine(15f));
            }

            // Skips the mode logic below for as long as the catch-up phase lasts.
            return;
        }

        if(InFrontFlight) {
            jetController.currentDrosselPosition = target.currentDrosselPosition;
            Plane plane = new Plane(target.transform.forward, target.transform.position);
            float distance = plane.GetDistanceToPoint(jetController.transform.position);
            // In front mode, the jet holds a band 30 to 40 units ahead of the player's plane. It
            // speeds up when too close and is capped lower when too far.
            if(distance < 30) {
                jetController.maxSpeed = target.maxSpeed + 100f;
            } else if (distance > 40) {
                 // The clamp keeps the reduced cap between the jet's minSpeed and the player's
                 // maxSpeed.
                 jetController.maxSpeed = Mathf.Clamp(target.maxSpeed - 500f, jetController.minSpeed , target.maxSpeed);
            } else {
                jetController.maxSpeed = target.maxSpeed;
            }
        } else {
            jetController.currentDrosselPosition = target.currentDrosselPosition;

            Plane plane = new Plane(target.transform.forward, target.transform.position);
            float distance = plane.GetDistanceToPoint(jetController.transform.position);
            // In side mode, the band is within ±5 units of the player's plane.
            if(distance < -5) {
                jetController.maxSpeed = target.maxSpeed + 100f;
            } else if (distance > 5f) {
                jetController.maxSpeed = Mathf.Clamp(target.maxSpeed - 500f, jetController.minSpeed , target.maxSpeed);
            } else {
                jetController.maxSpeed = target.maxSpeed;
            }
        }
    }

    private void ChangePosition()
    {
        // Does nothing during the catch-up phase.
        if(target != null && directSpeedControl != true) {
            if(jetController.currentHorizontalTargetPosition > target.GetHorizontalPosition()) {
                    jetController.currentHorizontalTargetPosition -= 0.03f * Time.deltaTime;
            } else {
                    jetController.currentHorizontalTargetPosition += 0.03f * Time.deltaTime;
            }

            // Snaps to the player's value when the gap is smaller than one step, so the position
            // does not jitter around it. For example, a step is 0.0005 at 60 frames per second.
            if(Mathf.Abs(jetController.currentHorizontalTargetPosition - target.GetHorizontalPosition()) < 0.03f * Time.deltaTime) {
                jetController.currentHorizontalTargetPosition = target.GetHorizontalPosition();
            }

            if(jetController.currentVerticalTargetPosition > target.GetVerticalPositon()) {
                jetController.currentVerticalTargetPosition -= 0.03f * Time.deltaTime;
            } else {
                jetController.currentVerticalTargetPosition += 0.03f * Time.deltaTime;
            }

            if(Mathf.Abs(jetController.currentVerticalTargetPosition - target.GetVerticalPositon()) < 0.03f * Time.deltaTime) {
                jetController.currentVerticalTargetPosition = target.GetVerticalPositon();
            }
        }
    }

    private void ChangePositionEvade()
    {
        if(InFrontFlight) {
            // Adds random offsets of up to one unit on each axis, every 3 seconds, while the jet
            // flies ahead.
            jetController.currentVerticalTargetPosition += Random.Range(-1f, 1f);
            jetController.currentHorizontalTargetPosition += Random.Range(-1f, 1f);
        }
    }

    /// <summary>
    /// Swaps the per-frame follow coroutine for the 3-second evade coroutine, and back again.
    /// </summary>
    public void ChangeBehavior()
    {
        if(InFrontFlight) {
            StopCoroutine("ChangePositionEvadeCoroutine");
            StartCoroutine("ChangePositionCoroutine");
            InFrontFlight = !InFrontFlight;
        } else {
            StopCoroutine("ChangePositionCoroutine");
            StartCoroutine("ChangePositionEvadeCoroutine");
            InFrontFlight = !InFrontFlight;
        }
    }

    public void OnEnemyDead()
    {
        // Also ends ChangeBehaviorCoroutine, so the mode stops flipping after death.
        StopAllCoroutines();
        this.enabled = false;

        Debug.Log("Side Attacker Dead!");
        
    }

    public void OnEnemyDespawn()
    {
        StopAllCoroutines();
        this.enabled = false;
    }

    public void SetTarget(PlayerJetController target)
    {
        this.target = target;
    }

    IEnumerator ChangePositionCoroutine()
    {
        while(true) {
            ChangePosition();
            yield return null;
        }
    }

    IEnumerator ChangePositionEvadeCoroutine()
    {
        while(true) {
            ChangePositionEvade();
            yield return new WaitForSeconds(3f);
        }
    }

    IEnumerator ChangeBehaviorCoroutine(float time)
    {
        while(true) {
            ChangeBehavior();
            yield return new WaitForSeconds(time);
        }
    }
}
