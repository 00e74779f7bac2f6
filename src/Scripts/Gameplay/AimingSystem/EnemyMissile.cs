/*
 * Drives a homing missile from the pool toward a player jet, and makes it blow up on contact or
 * after it overshoots. SetTarget arms it, based on the target's speed, and starts a warning beep.
 * Each frame, Update accelerates the missile and steers it while tracking its signed distance from
 * the plane in front of the target. Going past that plane turns the missile loose and starts a
 * delayed self-destruct. OnTriggerEnter and SelfDestroy end its life the same way, and OnSpawn
 * restores the visuals and flags when an instance is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

public class EnemyMissile : MonoBehaviour 
{
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check; OnSpawn resets it,
	/// dropping handlers from a previous use of the instance.
	/// </summary>
	public event System.Action OnMissileDestroy = () => {};

    private PlayerJetController target; 	
    private float currentSpeed;         	
    private float acceleration = 0f;    	
    private float maxSpeed;

    private float rotateSpeed = 1f; 			

    private bool isPursuing = false;    	
    private bool isDead = false;        	
    private bool checkDistance = false; 	
    private bool loseControl = false;   	

    private bool approached = false;

    public GameObject explosion;
    public GameObject fire; 
    public GameObject smoke; 

    public PlayerJetSounds sound;
    private float Distance;

    /// <summary>
    /// Must run before Update, which reads target without a check. The collider starts disabled so
    /// the missile cannot hit anything until Update sees it approach the target.
    /// </summary>
    public void SetTarget(PlayerJetController target)
    {
        
        this.target = target;
        sound = target.GetComponent<PlayerJetSounds>();
        currentSpeed = target.currentSpeed;

        // Gives the missile a margin over the target: a jet with maxSpeed 1000 yields a missile
        // cap of 1200.
        acceleration = target.aceleration * 1.1f;
        maxSpeed = target.maxSpeed * 1.2f;

        isPursuing = true;
        GetComponent<CapsuleCollider>().enabled = false;
        checkDistance = true;

        StartCoroutine(AlarmCoroutine());
    }

    public IEnumerator AlarmCoroutine()
    {
        while(isDead != true && loseControl != true && isPursuing == true) {
            sound.MissileApproach();
            // The beep interval shrinks as the missile closes in: Distance -1000 waits 2 seconds,
            // and -100 waits 0.2 seconds.
            yield return new WaitForSeconds(Mathf.Abs((Distance) / 500f));
           
        } 

    }
    public void Update()
    {
        if(isDead != true) {
            if(currentSpeed < maxSpeed) {
                currentSpeed += acceleration * Time.deltaTime;
                if(currentSpeed > maxSpeed) {
                    currentSpeed = maxSpeed;
                }
            }

            transform.Translate(transform.forward * currentSpeed * Time.deltaTime, Space.World);

            if(loseControl != true) {
                // Steering pauses while the target performs an aerobatic, so the maneuver can
                // shake the missile off.
                if(isPursuing && target.curAerobatic == null) {
                    Vector3 directionToTarget = target.gameObject.transform.position - transform.position;
                    Vector3 newDirection = Vector3.RotateTowards(transform.forward, directionToTarget, rotateSpeed * Time.deltaTime, 0f);

                    transform.rotation = Quaternion.LookRotation(newDirection);
                }
                // The plane's normal is the target's forward, so distance is negative behind the
                // target and positive ahead of it.
                Plane plane = new Plane(target.transform.forward, target.transform.position);
                float distance = plane.GetDistanceToPoint(transform.position);

                Distance = distance;

                // Arms the collider once the missile is within 20 units behind that plane, and
                // only once per launch.
                if(checkDistance && distance > -20f) {
                    GetComponent<CapsuleCollider>().enabled = true;
                    checkDistance = false;
                }

                // Having passed more than 1 unit ahead of the target counts as a miss. Because
                // loseControl is now true, later frames take the else branch, so SelfDestroy
                // starts only once.
                if(distance > 1f) {
                    loseControl = true;
                    StartCoroutine(SelfDestroy(1.5f));
                }

            } else {				
                // Lets the missile wander off in a random direction, turning twice as fast as when
                // homing.
                Vector3 randomDirection = Vector3.RotateTowards(transform.forward, Random.onUnitSphere, rotateSpeed * Time.deltaTime * 2f, 0f);
                transform.rotation = Quaternion.LookRotation(randomDirection);
            }
        }
    }

    IEnumerator SelfDestroy(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Skips the explosion if a collision already killed the missile during the wait.
        if(isDead != true) {
            if(fire != null) {
                fire.SetActive(false);
            }
            GetComponent<MeshRenderer>().enabled = false;
            
            if(explosion != null) {
                explosion.SetActive(true);
            }
            
            isDead = true;
            GetComponent<CapsuleCollider>().enabled = false;
            OnMissileDestroy();

            LeanPool.Despawn(gameObject, 3f);

            GetComponent<AudioSource>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")) {
            // A player that is mid-aerobatic is passed through rather than hit.
            if(other.gameObject.GetComponentInParent<PlayerJetController>().curAerobatic != null) {
                return;
            }
        }
        if(other.CompareTag("Player") || 
            other.CompareTag("Enemy") ||
            other.CompareTag("Flares") ||
            other.CompareTag("Ground")) {
            GetComponent<MeshRenderer>().enabled = false;
            if(fire != null) {
                fire.SetActive(false);
            }
            if(explosion != null) {
                explosion.SetActive(true);
            }
            
            isDead = true;
            GetComponent<CapsuleCollider>().enabled = false;
            OnMissileDestroy();

            LeanPool.Despawn(gameObject, 3f);
        }
    }

    private void OnSpawn()
    {
        if(fire != null) {
            fire.SetActive(true);
        }
        if(smoke != null) {
            smoke.SetActive(true);
        }
        GetComponent<MeshRenderer>().enabled = true;
        if(explosion != null) {
            explosion.SetActive(false);
        }
        
        isDead = false;
        GetComponent<CapsuleCollider>().enabled = true;
        // Clears the previous launcher's subscribers. Whoever launches the missile must subscribe
        // again after the spawn.
        OnMissileDestroy = () => {};

        loseControl = false;

        GetComponent<AudioSource>().enabled = true;
    }
}
