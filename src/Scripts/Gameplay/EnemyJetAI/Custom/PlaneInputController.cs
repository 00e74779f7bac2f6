/*
 * Steers an enemy jet according to its trajectory type, driven by events from the
 * EnemyJetController on the same object. Each spawn re-enables the component, sets the throttle to
 * 0.1, hooks the dead and despawn events that stop its coroutines and disable it, and caches the
 * transform for Update. Follow jets start a coroutine that copies the player's target positions
 * once per second. Patrol jets despawn once they get too far away. SetTarget must be called before
 * Update can use the player.
 */
using UnityEngine;
using System.Collections;
using Lean;

[RequireComponent (typeof (EnemyJetController))]
public class PlaneInputController : MonoBehaviour 
{
    private EnemyJetController jetController;		
    private PlayerJetController target;
    private bool directSpeedControl = true;

    private Transform trans;
    private Transform player;
    
    [SerializeField] float patrolAmplitude;
    public TrajectoryType type;
    public enum TrajectoryType
    {
        direct,
        follow,
        patrol
    }

    void Awake()
    {
        jetController = GetComponent<EnemyJetController>();
        jetController.OnEnemySpawn += OnEnemySpawn;
    }

    private void OnEnemySpawn()
    {
        this.enabled = true;
        jetController.currentDrosselPosition = 0.1f;
        directSpeedControl = true;
        jetController.OnEnemyDead += OnEnemyDead;
        jetController.OnEnemyDespawn += OnEnemyDespawn;

        if(type == TrajectoryType.follow) {
            StartCoroutine("FollowPositionCoroutine");	
        }

        trans = transform;
    }
        
    void Update()
    {
        if(type == TrajectoryType.patrol) {
            if(target != null) {
                float distance = Vector3.SqrMagnitude(trans.position - player.position);
                // 4,500,000 is a squared distance, so the despawn radius is about 2121 units. The
                // x test catches sideways drift beyond 1000 whatever the player's position.
                if(distance >= 4500000 || Mathf.Abs(trans.position.x) > 1000) {
                    LeanPool.Despawn(gameObject, 0f);
                }
            }
        }
    }

    private void FollowPosition()
    {
        if(target != null && directSpeedControl != true) {
            jetController.currentHorizontalTargetPosition = target.currentHorizontalTargetPosition;
            jetController.currentVerticalTargetPosition = target.currentVerticalTargetPosition;
        }
    }

    public void OnEnemyDead()
    {
        StopAllCoroutines();
        this.enabled = false;
    }

    public void OnEnemyDespawn()
    {
        StopAllCoroutines();
        this.enabled = false;
    }

    public void SetTarget(PlayerJetController target)
    {
        this.target = target;
        player = target.transform;
    }

    IEnumerator FollowPositionCoroutine()
    {
        while(true) {
            FollowPosition();
            yield return new WaitForSeconds(1f);
        }
    }
}
