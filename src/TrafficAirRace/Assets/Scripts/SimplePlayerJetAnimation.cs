/*
 * Animates the jet model from PlayerJetController state. Awake subscribes to the controller's
 * death, aerobatic and flare events. Each Update banks (roll, z) and pitches (tangage, x) the
 * model toward limits scaled by the controller's current mobility, or eases it back to the angles
 * read in Start, and sets exhaust lifetime and trail alpha. An aerobatic event starts a coroutine
 * and sets stopRollTangage or stopTangage so the per-frame animation does not fight it. The
 * matching end event stops the coroutine and clears those flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake fetches PlayerJetController with GetComponent and uses it without a null check, so the
/// attribute makes Unity add it alongside this component.
/// </summary>
[RequireComponent(typeof(PlayerJetController))]
public class SimplePlayerJetAnimation : MonoBehaviour {
    /// <summary>
    /// Child model that is rotated and, during a loop, moved. When null, Update does nothing and
    /// the start angles stay at zero.
    /// </summary>
    public Transform jet;
    /// <summary>
    /// Largest bank and pitch away from the start angles, in degrees, reached only when current
    /// mobility equals full mobility. The two speeds are degrees per second.
    /// </summary>
    public float maxRoll = 30f;
    public float maxTangage = 10f;
    public float rollSpeed = 100f;
    public float tangageSpeed = 50f;
    public GameObject deadEffect;

    /// <summary>
    /// Exhaust particles whose start lifetime follows the throttle between the two bounds below.
    /// </summary>
    public List<ParticleSystem> jetBursts;
    public float burstLifetimeMin = 0.1f;
    public float burstLifetimeMax = 0.75f;

    /// <summary>
    /// Its _Color alpha is rewritten every frame from speed. Update uses it without a null check
    /// once jet is set.
    /// </summary>
    public Material trailMaterial;
    public float minTrailAlpha = 0f;
    public float maxTrailAlpha = 0.12f;

    public List<ParticleSystem> flares;

    private PlayerJetController jetController;
    /// <summary>
    /// Rates from the latest frame with input, reused to ease the jet back after input stops.
    /// </summary>
    private float lastRollSpeed;
    private float lastTangageSpeed;
    /// <summary>
    /// Signed start angles read in Start. They are the rest positions and the centres of the
    /// limits.
    /// </summary>
    private float startEulerRoll;
    private float startEulerTangage;
    /// <summary>
    /// Set while an aerobatic coroutine owns the rotation: stopRollTangage skips both roll and
    /// pitch, stopTangage skips only pitch.
    /// </summary>
    private bool stopRollTangage;
    private bool stopTangage;
    /// <summary>
    /// True between the flare start and end events. While set, Update re-aims and replays every
    /// flare each frame.
    /// </summary>
    private bool updateFlares;
    /// <summary>
    /// Running aerobatic coroutine. While it is non-null, a new aerobatic cannot start.
    /// </summary>
    private Coroutine aerobaticCoroutine;
    /// <summary>
    /// Local position of jet before a loop, restored at its end because LoopCoroutine translates
    /// the jet.
    /// </summary>
    private Vector3 startLocalPosition;

    /// <summary>
    /// Flips which input direction raises the angle, for both roll and pitch, and flips the axis
    /// and travel direction of the loop.
    /// </summary>
    public bool inverse;

    private void Awake() {
        // Подписываемся на события
        jetController = GetComponent<PlayerJetController>();
        jetController.OnPlayerDead += OnPlayerDead;
        jetController.OnStartAerobatic += StartAerobatic;
        jetController.OnEndAerobatic += EndAerobatic;
        // Flares start with their z velocity over lifetime at the current speed. The module is a
        // handle, so writing to the local copy changes the particle system.
        jetController.OnStartFlares += () => {
            updateFlares = true;
            foreach (var flare in flares) {
                var velocityLifetime = flare.velocityOverLifetime;
                velocityLifetime.z = jetController.currentSpeed;
                flare.Play();
            }
        };
        jetController.OnEndFlares += () => {
            updateFlares = false;
            foreach (var flare in flares) {
                flare.Stop();
            }
        };
    }

    private void Start() {
        // Считываем начальные углы крена и тангажа
        if (jet != null) {
            // Both angles go through GeometryUtils.Angle360ToSigned180 so they compare with the
            // per-frame angles, which are converted the same way.
            startEulerTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x);
            startEulerRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z);
        }
        if (deadEffect != null) {
            deadEffect.SetActive(false);
        }
    }

    private void Update() {
        if (jet != null) {
            // Запускаем анимацию, если необходимо
            if (!stopRollTangage) {
                RollAnimation();
                if (!stopTangage) {
                    TangageAnimation();
                }
            }
            UpdateJetBursts();
            UpdateTrails();
            if (updateFlares) {
                foreach (var flare in flares) {
                    var velocityLifetime = flare.velocityOverLifetime;
                    // While flares are active, each frame resets their z velocity to 2 below the
                    // current speed and calls Play again, so they track speed changes.
                    velocityLifetime.z = jetController.currentSpeed - 2;
                    flare.Play();
                }
            }
        }
    }

    /// <summary>
    /// Moves the bank angle one frame's step toward startEulerRoll plus or minus maxRoll times the
    /// ratio of current to full horizontal mobility. Example: start 0, maxRoll 30 and ratio 0.5
    /// give a limit of 15 and a rate of 50 per second.
    /// </summary>
    private void RollAnimation() {
        // Если есть поворот, то используем его, иначе возвращаем в исходное положение
        if (jetController.GetHorMoveDirection() != 0) {
            // Не зависит от пройденного расстояния, только от направления
            lastRollSpeed = rollSpeed * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed;
            if ((jetController.GetHorMoveDirection() == 1 && !inverse) || (jetController.GetHorMoveDirection() == -1 && inverse)) {
                // Вправо, крен по часовой
                float nextRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) + (Time.deltaTime * lastRollSpeed);
                // Past the limit, for instance after the ratio dropped, the jet turns back at full
                // rollSpeed and snaps to the limit if that step would cross it. At 20 with limit
                // 15, rollSpeed 100 and a 0.02 s frame it goes to 18. From 16 the step would give
                // 14, so it stops at 15.
                if (nextRoll > startEulerRoll + maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed) {
                    float nextRoll2 = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) - (Time.deltaTime * rollSpeed);
                    if (nextRoll2 < startEulerRoll + maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed) {
                        nextRoll = startEulerRoll + maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed;
                    } else {
                        nextRoll = nextRoll2;
                    }
                }
                jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, nextRoll);
            } else {
                // Влево, крен против часовой
                float nextRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) - (Time.deltaTime * lastRollSpeed);
                // Mirror case for the leftward limit below the start angle.
                if (nextRoll < startEulerRoll - maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed) {
                    float nextRoll2 = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) + (Time.deltaTime * rollSpeed);
                    if (nextRoll2 > startEulerRoll - maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed) {
                        nextRoll = startEulerRoll - maxRoll * jetController.currentHorizontalMobilitySpeed / jetController.horizontalMobilitySpeed;
                    } else {
                        nextRoll = nextRoll2;
                    }
                }
                jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, nextRoll);
            }
        } else {
            // Возвращаем в положение крена из начала уровня
            if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) != startEulerRoll) {
                if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) > startEulerRoll) {
                    // Уменьшаем крен
                    float nextRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) - (Time.deltaTime * lastRollSpeed);
                    if (nextRoll < startEulerRoll) {
                        nextRoll = startEulerRoll;
                    }
                    jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, nextRoll);
                } else if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) < startEulerRoll) {
                    // Увеличиваем крен
                    float nextRoll = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.z) + (Time.deltaTime * lastRollSpeed);
                    if (nextRoll > startEulerRoll) {
                        nextRoll = startEulerRoll;
                    }
                    jet.rotation = Quaternion.Euler(jet.rotation.eulerAngles.x, jet.rotation.eulerAngles.y, nextRoll);
                }
            }
        }
    }

    /// <summary>
    /// Same scheme as RollAnimation on the x axis, driven by vertical direction and vertical
    /// mobility with maxTangage and tangageSpeed.
    /// </summary>
    private void TangageAnimation() {
        // Если есть изменение высоты, то используем его, иначе возвращаем в исходное положение
        if (jetController.GetVertMoveDirection() != 0) {
            lastTangageSpeed = tangageSpeed * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed;
            if ((jetController.GetVertMoveDirection() == 1 && !inverse) || (jetController.GetVertMoveDirection() == -1 && inverse)) {
                float nextTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) + (Time.deltaTime * lastTangageSpeed);
                if (nextTangage > startEulerTangage + maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed) {
                    float nextTangage2 = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) - (Time.deltaTime * tangageSpeed);
                    if (nextTangage2 < startEulerTangage + maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed) {
                        nextTangage = startEulerTangage + maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed;
                    } else {
                        nextTangage = nextTangage2;
                    }
                }
                jet.rotation = Quaternion.Euler(nextTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
            } else {
                float nextTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) - (Time.deltaTime * lastTangageSpeed);
                if (nextTangage < startEulerTangage - maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed) {
                    float nextTangage2 = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) + (Time.deltaTime * tangageSpeed);
                    if (nextTangage2 > startEulerTangage - maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed) {
                        nextTangage = startEulerTangage - maxTangage * jetController.currentVerticalMobilitySpeed / jetController.verticalMobilitySpeed;
                    } else {
                        nextTangage = nextTangage2;
                    }
                }
                jet.rotation = Quaternion.Euler(nextTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
            }
        } else {
            // Возвращаем в положение тангажа из начала уровня
            if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) != startEulerTangage) {
                if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) > startEulerTangage) {
                    // Уменьшаем тангаж
                    float nextTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) - (Time.deltaTime * lastTangageSpeed);
                    if (nextTangage < startEulerTangage) {
                        nextTangage = startEulerTangage;
                    }
                    jet.rotation = Quaternion.Euler(nextTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
                } else if (GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) < startEulerTangage) {
                    // Увеличиваем тангаж
                    float nextTangage = GeometryUtils.Angle360ToSigned180(jet.rotation.eulerAngles.x) + (Time.deltaTime * lastTangageSpeed);
                    if (nextTangage > startEulerTangage) {
                        nextTangage = startEulerTangage;
                    }
                    jet.rotation = Quaternion.Euler(nextTangage, jet.rotation.eulerAngles.y, jet.rotation.eulerAngles.z);
                }
            }
        }
    }

    private void UpdateJetBursts() {
        if (jetBursts != null && jetBursts.Count > 0) {
            // Mathf.Lerp clamps the throttle to 0..1. With the defaults, a throttle of 0.5 gives
            // 0.1 + 0.5 × 0.65 = 0.425 s.
            float burstLifetime = Mathf.Lerp(burstLifetimeMin, burstLifetimeMax, jetController.currentDrosselPosition);
            foreach (var burst in jetBursts) {
                // The main module is a handle, so setting startLifetime on the local copy reaches
                // the particle system.
                var burstMain = burst.main;
                burstMain.startLifetime = burstLifetime;
            }
        }
    }

    private void UpdateTrails() {
        // Alpha rises linearly from minTrailAlpha at minSpeed to maxTrailAlpha at maxSpeed. For
        // speeds 100 to 200 and a current 150 it is halfway, alpha 0.06 with the defaults. At or
        // below minSpeed it stays at minTrailAlpha.
        float dif = jetController.currentSpeed - jetController.minSpeed;
        if (dif > 0f) {
            float newAlpha = Mathf.Lerp(minTrailAlpha, maxTrailAlpha, dif / (jetController.maxSpeed - jetController.minSpeed));
            // Color is a struct, so the changed copy must be written back with SetColor.
            Color trailColor = trailMaterial.GetColor("_Color");
            trailColor.a = newAlpha;
            trailMaterial.SetColor("_Color", trailColor);
        } else {
            Color trailColor = trailMaterial.GetColor("_Color");
            trailColor.a = minTrailAlpha;
            trailMaterial.SetColor("_Color", trailColor);
        }
    }

    /// <summary>
    /// Handler for the controller's death event: hides the model and shows the death effect that
    /// Start hid.
    /// </summary>
    public void OnPlayerDead() {
        if (jet != null) {
            jet.gameObject.SetActive(false);
        }
        if (deadEffect != null) {
            deadEffect.SetActive(true);
        }
    }

    private void StartAerobatic(AerobaticDescription aeroDesc) {
        // Ignored while another aerobatic is running.
        if (aerobaticCoroutine == null) {
            switch (aeroDesc.aerobatic) {
                case Aerobatics.BarrelRoll:
                    // The barrel roll follows the current horizontal direction, or picks a random
                    // side when there is none.
                    int dir = jetController.GetHorMoveDirection();
                    if (dir == 0) {
                        if (Random.Range(-1f, 1f) > 0f) {
                            dir = 1;
                        } else {
                            dir = -1;
                        }
                    }
                    // The coroutine owns the whole rotation, so roll and pitch animation are both
                    // switched off.
                    stopRollTangage = true;
                    aerobaticCoroutine = StartCoroutine(BarrelRollCoroutine(aeroDesc.time, dir));
                    break;
                case Aerobatics.Loop:
                    // The loop saves the position it will move away from and first stops only
                    // pitch. LoopCoroutine stops roll after a third of the time.
                    startLocalPosition = jet.localPosition;
                    stopTangage = true;
                    aerobaticCoroutine = StartCoroutine(LoopCoroutine(aeroDesc.time));
                    break;
            }
        }
    }

    /// <summary>
    /// Stops any running coroutine, then clears the flags for the kind of aerobatic named in this
    /// event.
    /// </summary>
    private void EndAerobatic(AerobaticDescription aeroDesc) {
        if (aerobaticCoroutine != null) {
            StopCoroutine(aerobaticCoroutine);
            aerobaticCoroutine = null;
        }
        switch (aeroDesc.aerobatic) {
            case Aerobatics.BarrelRoll:
                stopRollTangage = false;
                break;
            case Aerobatics.Loop:
                stopTangage = false;
                stopRollTangage = false;
                // Restores the local position saved when the loop began. The rotation is not reset
                // here.
                jet.transform.localPosition = startLocalPosition;
                break;
        }
    }

    /// <summary>
    /// Spins the jet about its local forward axis at 360/time degrees per second in direction dir,
    /// for example 180 per second for a 2 s roll. It has no end of its own and runs until
    /// EndAerobatic stops it.
    /// </summary>
    private IEnumerator BarrelRollCoroutine(float time, int dir) {
        while (jet != null) {
            jet.rotation = jet.rotation * Quaternion.Euler(dir * Vector3.forward * 360 / time * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Turns the jet a full 360 degrees over time seconds, about an axis through its own position
    /// along this object's right vector. Each frame it also moves the jet along its forward at the
    /// current speed, backward unless inverse. It yields before each step, so the first step comes
    /// on the next frame.
    /// </summary>
    private IEnumerator LoopCoroutine(float time) {
        float curTimer = 0;
        float angleSpeed = 360 / time;
        while (curTimer <= time) {
            yield return null;
            curTimer += Time.deltaTime;
            if (curTimer > time / 3) {
                stopRollTangage = true;
            }
            jet.RotateAround(jet.transform.position, (inverse ? 1 : -1) * transform.right, angleSpeed * Time.deltaTime);
            jet.Translate((inverse ? 1 : -1) * jet.forward * jetController.currentSpeed * Time.deltaTime, Space.World);
        }
    }
}
