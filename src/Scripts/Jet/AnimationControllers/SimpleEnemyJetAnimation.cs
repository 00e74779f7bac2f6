/*
 * Animates an enemy jet's model from the EnemyJetController's state. Each frame it banks the jet
 * (roll, the z angle) and pitches it (tangage, the x angle) toward limits set by the current move
 * directions, and eases it back to rest when a direction is zero. It also scales exhaust particle
 * lifetime by throttle. Smoke follows health on each hit and on spawn, and the dead and spawn
 * events swap between the jet model and the death effect.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(EnemyJetController))]
public class SimpleEnemyJetAnimation : MonoBehaviour 
{
    /// <summary>
    /// The model is rotated and is hidden on death; Update and Start skip their work while it is
    /// null.
    /// </summary>
    public Transform jet;  	
    public GameObject deadEffect;

    /// <summary>
    /// Degrees of roll or pitch allowed on either side of the angle captured at Start; the speeds
    /// below are in degrees per second.
    /// </summary>
    public float maxRoll = 10f;
    public float maxTangage = 5f;

    public float rollSpeed = 10f;
    public float tangageSpeed = 5f;

    public List<ParticleSystem> jetBursts;
    public float burstLifetimeMin = 0.1f;
    public float burstLifetimeMax = 0.75f;

    public List<ParticleSystem> smokes;
	/// <summary>
	/// Swaps which move direction, 1 or -1, raises the angle, for models that face the other way.
	/// </summary>
	public bool inverse;

    public Material trailMaterial;
    public float maxTrailAlpha = 0.12f;
    public float minTrailAlpha = 0.0f;

    private EnemyJetController jetController;

    /// <summary>
    /// Signed start angles, read from the world rotation in Start. Every roll and pitch limit, and
    /// the rest angle the jet eases back to, is relative to these.
    /// </summary>
    private float startEulerRoll;	
    private float startEulerTangage;
    private Quaternion startRotation;

    private bool isSmoking;

    void Awake()
    {
        jetController = GetComponent<EnemyJetController>();
        jetController.OnEnemySpawn += OnEnemySpawn;

        // The local rotation is kept so that each spawn puts the model back in its original pose.
        startRotation = jet.localRotation;

        // Smoke is rechecked on respawn as well as on each hit.
        jetController.OnDamageTaken += UpdateSmoke;
        jetController.OnEnemySpawn += UpdateSmoke;
    }

    void Start()
    {
        if(jet != null) {		
            startEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x);
            startEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z);
        }

        if(deadEffect != null) {
            deadEffect.SetActive(false);
        }
    }

    void Update()
    {
        if(jet != null) {
            RollAnimation();
            TangageAnimation();
            UpdateJetBursts();
        }
    }

    void RollAnimation()
    {
        if(jetController.GetHorMoveDirection() != 0) {
            if((jetController.GetHorMoveDirection() == 1 && inverse != true) || (jetController.GetHorMoveDirection() == -1 && inverse == true)) {

                // Adds rollSpeed times frame time, then clamps at the upper limit. With rollSpeed
                // 10 and a 0.02 s frame, the angle grows 0.2 degrees per frame, so reaching a
                // 10-degree limit from rest takes 50 frames.
                float newEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) + Time.deltaTime * rollSpeed;
                if(newEulerRoll > startEulerRoll + maxRoll) {
                    newEulerRoll = startEulerRoll + maxRoll;
                }

                jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, newEulerRoll);
            } else {
                float newEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) - Time.deltaTime * rollSpeed;
                if(newEulerRoll < startEulerRoll - maxRoll) {
                    newEulerRoll = startEulerRoll - maxRoll;
                }

                jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, newEulerRoll);
            }
        } else {
            // With no horizontal input, the roll steps back toward the start roll from whichever
            // side it is on, clamping at it so the angle never overshoots and swings back.
            if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) != startEulerRoll) {
                if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) > startEulerRoll) {
                    float newEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) - Time.deltaTime * rollSpeed;
                    if(newEulerRoll < startEulerRoll) {
                        newEulerRoll = startEulerRoll;
                    }                

                    jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, newEulerRoll);
                } else if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) < startEulerRoll) {
                    float newEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) + Time.deltaTime * rollSpeed;
                    if(newEulerRoll > startEulerRoll) {
                        newEulerRoll = startEulerRoll;
                    }                

                    jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, newEulerRoll);
                }			
            }
        }
    }

    void TangageAnimation()
    {
        // Same scheme as the roll, applied to the x angle with the vertical move direction and the
        // tangage limits.
        if(jetController.GetVertMoveDirection() != 0) {
            if((jetController.GetVertMoveDirection() == 1 && inverse != true) || (jetController.GetVertMoveDirection() == -1 && inverse == true)) {
                float newEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) + Time.deltaTime * tangageSpeed;
                if(newEulerTangage > startEulerTangage + maxTangage) {
                    newEulerTangage = startEulerTangage + maxTangage;
                }

                jet.rotation = Quaternion.Euler(newEulerTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
            } else {
                float newEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) - Time.deltaTime * tangageSpeed;
                if(newEulerTangage < startEulerTangage - maxTangage) {
                    newEulerTangage = startEulerTangage - maxTangage;
                }

                jet.rotation = Quaternion.Euler(newEulerTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
            }
        } else {
			if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) != startEulerTangage) {
                if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) > startEulerTangage) {
					float newEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) - Time.deltaTime * tangageSpeed;
					if(newEulerTangage < startEulerTangage) {
						newEulerTangage = startEulerTangage;					
                    }	
					jet.rotation = Quaternion.Euler(newEulerTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
                } else if(GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) < startEulerTangage) {
					float newEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) + Time.deltaTime * tangageSpeed;
					if(newEulerTangage > startEulerTangage) {
						newEulerTangage = startEulerTangage;					
                    }	
					jet.rotation = Quaternion.Euler(newEulerTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
                }
			}
        }
    }

    private void UpdateJetBursts()
    {
        if(jetBursts != null && jetBursts.Count > 0) {
            // Mathf.Lerp clamps the throttle to 0..1. At 0.5, the defaults give 0.1 + 0.5 * 0.65 =
            // 0.425 s of lifetime for every burst.
            float lifeTime = Mathf.Lerp(burstLifetimeMin, burstLifetimeMax, jetController.currentDrosselPosition);
            foreach(ParticleSystem burst in jetBursts) {
                // main is a struct wrapper, yet setting its startLifetime writes through to the
                // particle system.
                var main = burst.main;
                main.startLifetime = lifeTime;                
            }
        }
    }

    private void UpdateTrails()
    {
		// At or below minSpeed, the trail alpha drops to minTrailAlpha. Above it, the alpha is
		// lerped by currentSpeed over the speed range, with the ratio clamped to 0..1 by
		// Mathf.Lerp.
		float testSpeed = jetController.currentSpeed - jetController.minSpeed;
		if(testSpeed > 0) {
			float newAlpha = Mathf.Lerp(minTrailAlpha, maxTrailAlpha, jetController.currentSpeed/(jetController.maxSpeed - jetController.minSpeed));
			Color newColor = trailMaterial.GetColor("_Color");
			newColor.a = newAlpha;
			trailMaterial.SetColor("_Color", newColor);
		} else {
			Color newColor = trailMaterial.GetColor("_Color");
			newColor.a = minTrailAlpha;
			trailMaterial.SetColor("_Color", newColor);
		}
    }

    public void OnEnemyDead()
    {
        if(jet != null) {
            // Death hides the model and shows the death effect; OnEnemySpawn reverses both.
            jet.gameObject.SetActive(false);
        }

        if(deadEffect != null) {
            deadEffect.SetActive(true);
        }
        
        
    }

    public void OnEnemySpawn()
    {
        if(jet != null) {
            jet.gameObject.SetActive(true);
        }

        if(deadEffect != null) {
            deadEffect.SetActive(false);
        }

        jetController.OnEnemyDead += OnEnemyDead;

        // Restores the pose from Awake so that banking from the previous life does not carry over.
        jet.localRotation = startRotation;
    }

    private void UpdateSmoke()
    {
        // Below 100 health, the smoke grows with damage. At 60 health, emission is 10 + 40 * 0.5 =
        // 30 per second and the start size is 1 + 40 * 0.05 = 3.
        if(jetController.Health < 100) {
            foreach(ParticleSystem smoke in smokes) {
                smoke.gameObject.SetActive(true);
                smoke.emissionRate = 10f + (100f - jetController.Health) * 0.5f;
                smoke.startSize = 1f + (100f - jetController.Health) * 0.05f;
            }
        } else {
            // At 100 health or more, the smoke objects are hidden and reset to their base values.
            foreach(ParticleSystem smoke in smokes) {
                smoke.gameObject.SetActive(false);
                smoke.emissionRate = 10f;
                smoke.startSize = 1f;
            }
        }
    }
}
