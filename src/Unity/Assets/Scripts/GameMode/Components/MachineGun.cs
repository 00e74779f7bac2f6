/*
 * An automatic gun that, while shooting is on, fires fireRate raycast shots per second. A shot
 * damages an enemy jet when the first collider the ray hits belongs to one. When the magazine
 * empties, it is refilled after reloadtime seconds. StartShooting and EndShooting switch firing on
 * and off, and the Shoot and Reloading events report each shot and each reload start.
 */
using System;
using System.Collections;
using UnityEngine;

public class MachineGun : MonoBehaviour
{
    public event Action Shoot = () => { };
    public event Action Reloading = () => { };

    public int Magazine = 50;
    public float reloadtime = 2f;

    // shots per second
    [SerializeField] private float fireRate = 10f;
    [SerializeField] private float damage = 10f;
    [SerializeField] private float range = 500f;

    private bool isShooting;
    private bool isReloading;
    private float shotTimer;

    public int CurrentShots { get; private set; }

    private void Awake()
    {
        CurrentShots = Magazine;
    }

    private void Update()
    {
        if (isShooting && !isReloading)
        {
            shotTimer -= Time.deltaTime;

            // The loop catches up on shots missed in a long frame. At 10 per second, a 0.25 s
            // frame takes the timer from 0 to -0.25 and fires three shots, leaving it at -0.15,
            // -0.05 and then 0.05.
            while (shotTimer <= 0f && !isReloading)
            {
                Fire();
                shotTimer += 1f / fireRate;
            }
        }
    }

    public void StartShooting()
    {
        if (!isShooting)
        {
            isShooting = true;
            // Resetting to zero makes the first shot fire on the next Update after shooting
            // starts.
            shotTimer = 0f;
        }
    }

    public void EndShooting()
    {
        isShooting = false;
    }

    private void Fire()
    {
        CurrentShots--;

        Shoot();

        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, range))
        {
            EnemyJetController enemy = hit.collider.GetComponentInParent<EnemyJetController>();

            if (enemy != null && !enemy.IsDead)
            {
                enemy.Health -= damage;
            }
        }

        if (CurrentShots <= 0)
        {
            CurrentShots = 0;
            isReloading = true;

            Reloading();

            StartCoroutine(ReloadCoroutine());
        }
    }

    private IEnumerator ReloadCoroutine()
    {
        yield return new WaitForSeconds(reloadtime);

        CurrentShots = Magazine;
        isReloading = false;
    }
}
