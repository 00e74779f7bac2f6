using System;
using UnityEngine;
using Lean;

public class PlayerMissile : MonoBehaviour {
    /// <summary>
    ///   Событие уничтожения ракеты
    /// </summary>
    public event Action OnMissileDestroy = () => { };

    /// <summary>
    ///   Цель, на которую наводится ракета
    /// </summary>
    private EnemyJetController target;

    /// <summary>
    ///   Текущая скорость ракеты
    /// </summary>
    private float currentSpeed;
    /// <summary>
    ///   Ускорение ракеты
    /// </summary>
    private float acceleration;
    /// <summary>
    ///   Максимальная скорость ракеты
    /// </summary>
    private float maxSpeed;
    /// <summary>
    ///   Скорость поворота
    /// </summary>
    private float rotateSpeed = 1f;

    /// <summary>
    ///   Флаг, уничтожена ли ракета
    /// </summary>
    private bool isDead;

    /// <summary>
    ///   Визуальный эффект взрыва
    /// </summary>
    public GameObject explosion;
    /// <summary>
    ///   Визуальный эффект горения
    /// </summary>
    public GameObject fire;
    /// <summary>
    /// Визуальный эффект дыма
    /// </summary>
    public GameObject smoke;

    /// <summary>
    ///   Установить цель
    /// </summary>
    /// <param name="target">Цель</param>
    /// <param name="currentSpeed">Начальная скорость</param>
    /// <param name="acceleration">Ускорение</param>
    /// <param name="maxSpeed">Максимальная скорость</param>
    public void SetTarget(EnemyJetController target, float currentSpeed, float acceleration, float maxSpeed) {
        this.target = target;
        this.currentSpeed = currentSpeed;
        this.acceleration = acceleration;
        this.maxSpeed = maxSpeed;
        // Subscriptions must be removed on hit, self-destruct and despawn, because the pooled
        // instance outlives the flight and would otherwise react to a later target's events.
        // Calling this twice subscribes twice.
        target.OnEnemyDead += OnTargetLost;
        target.OnEnemyDespawn += OnTargetLost;
    }

    /// <summary>
    /// Requires SetTarget before the first frame; a null target throws here.
    /// </summary>
    public void Update() {
        if (!isDead) {
            // Двигаемся к цели
            if (maxSpeed < target.maxSpeed) {
                maxSpeed = target.maxSpeed;
            }
            if (currentSpeed < maxSpeed) {
                currentSpeed += acceleration * Time.deltaTime;
                // Clamps overshoot: speed 90, acceleration 50, delta 0.5 gives 115, cut to max
                // 100.
                if (currentSpeed > maxSpeed) {
                    currentSpeed = maxSpeed;
                }
            }
            // Space.World because transform.forward is already a world direction; Space.Self would
            // rotate it again.
            transform.Translate(transform.forward * currentSpeed * Time.deltaTime, Space.World);
            // Поворачиваемся к цели
            Vector3 dir = target.gameObject.transform.position - transform.position;
            // Turns at most rotateSpeed radians per second (1 rad is about 57 degrees). A
            // magnitude delta of 0 keeps the unit length.
            Vector3 newForward = Vector3.RotateTowards(transform.forward, dir, rotateSpeed * Time.deltaTime, 0f);
            transform.rotation = Quaternion.LookRotation(newForward);
            Plane plane = new Plane(target.transform.forward, target.transform.position);
            float distance = plane.GetDistanceToPoint(transform.position);
        }
    }

    private void OnTriggerEnter(Collider other) {
        // The isDead guard stops a second hit from replaying the explosion or firing
        // OnMissileDestroy again.
        if (other.CompareTag("Enemy") && !isDead) {
            // Отписываемся
            if (target != null) {
                target.OnEnemyDead -= OnTargetLost;
                target.OnEnemyDespawn -= OnTargetLost;
            }
            // Скрываем ракету, включаем взрыв
            GetComponent<MeshRenderer>().enabled = false;
            if (fire != null) {
                fire.SetActive(false);
            }
            if (explosion != null) {
                explosion.SetActive(true);
            }
            isDead = true;
            // Disabled so no further triggers fire while the explosion plays.
            GetComponent<CapsuleCollider>().enabled = false;
            OnMissileDestroy();
            // The 3 second delay lets the explosion finish before the object returns to the pool.
            LeanPool.Despawn(gameObject, 3f);
        }
    }

    /// <summary>
    /// The isDead guard makes repeated calls harmless, e.g. when both OnEnemyDead and
    /// OnEnemyDespawn fire.
    /// </summary>
    private void SelfDestroy() {
        if (!isDead) {
            // Отписываемся
            if (target != null) {
                target.OnEnemyDead -= OnTargetLost;
                target.OnEnemyDespawn -= OnTargetLost;
            }
            if (fire != null) {
                fire.SetActive(false);
            }
            GetComponent<MeshRenderer>().enabled = false;
            if (explosion != null) {
                explosion.SetActive(true);
            }
            isDead = true;
            GetComponent<CapsuleCollider>().enabled = false;
            OnMissileDestroy();
            LeanPool.Despawn(gameObject, 3f);
        }
    }

    /// <summary>
    ///   Уничтожиться, если потеряли цель
    /// </summary>
    private void OnTargetLost() {
        SelfDestroy();
    }

    /// <summary>
    /// Событие спавна ракеты
    /// </summary>
    private void OnSpawn() {
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<MeshRenderer>().enabled = true;
        if (explosion != null) {
            explosion.SetActive(false);
        }
        isDead = false;
        if (fire != null) {
            fire.SetActive(true);
        }
        if (smoke != null) {
            smoke.SetActive(true);
        }
        // Drops handlers left by the previous use of this pooled instance.
        OnMissileDestroy = () => { };
    }

    /// <summary>
    /// Событие деспавна ракеты
    /// </summary>
    private void OnDespawn() {
        if (target != null) {
            target.OnEnemyDead -= OnTargetLost;
            target.OnEnemyDespawn -= OnTargetLost;
        }
    }
}
