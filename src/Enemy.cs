/*
 * Drives a NavMesh enemy that moves toward or away from the object tagged "Player", turns to face
 * it, jumps across off-mesh links using physics, and reacts to damage and death. Start works on a
 * copy of the EnemyData asset and caches its own components along with the player's Vitals and
 * Deck. While the enemy is alive, each Update runs facing, ground check, jump, landing and
 * movement in that order, and FixedUpdate keeps a smoothed speed that feeds the animator. A jump
 * hands control from the agent to the Rigidbody until ground is detected again. On death the body
 * becomes physical, onDie fires and the player may be healed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using System.Collections;

public class Enemy : MonoBehaviour
{
    public UnityEvent onDie = new UnityEvent();
    public EnemyData data;
    public LayerMask layerMask;
    public LayerMask targetLayer;

    [SerializeField] private bool isGrounded;

    [HideInInspector] public NavMeshAgent navMeshAgent;
    [HideInInspector] public Rigidbody body;

    [HideInInspector] public Transform target;

    [HideInInspector] public Vitals targetVitals;
    [HideInInspector] public Deck targetDeck;

    public bool isDead;

    private EnemyAim enemyAim;
    private EnemyFire enemyFire;

    private Animator animator;


    void Start()
    {
        // Instantiate clones the assigned asset, so damage applied to this enemy does not change
        // the shared asset or any other enemy using it.
        data = Instantiate(data);
        data.Initialize();

        navMeshAgent = GetComponent<NavMeshAgent>();
        body = GetComponent<Rigidbody>();

        // FindWithTag returns null when nothing carries the "Player" tag, so this line needs the
        // player to exist before Start runs.
        target = GameObject.FindWithTag("Player").transform;

        enemyAim = GetComponentInChildren<EnemyAim>();
        enemyFire = GetComponentInChildren<EnemyFire>();

        animator = GetComponentInChildren<Animator>();

        targetVitals = target.GetComponent<Vitals>();
        targetDeck = target.GetComponent<Deck>();
    }

    public void TakeDamage(float damage, RaycastHit hit, float hitForce)
    {
        data.TakeDamage(damage);

        if (data.Die())
        {
            navMeshAgent.enabled = false;

            body.isKinematic = false;
            body.useGravity = true;
            body.freezeRotation = false;
            // Knockback grows with damage and pushes against the surface normal of the hit; for
            // example, 50 damage gives an impulse of 10.
            body.AddForce(-hit.normal * damage * 0.2f, ForceMode.Impulse);

            isDead = true;

            // With the capsule gone, the child colliders that EnemyRagdollController enables once
            // isDead is set take over.
            Destroy(GetComponent<CapsuleCollider>());

            onDie.Invoke();

            if (targetDeck.isBloodlustEnabled)
            {
                targetVitals.Heal(targetDeck.hpRefreshOnKill);
            }
        }
        
        else
        {
            navMeshAgent.velocity -= hit.normal * damage * 0.2f;

            if (targetDeck.isLifestealEnabled)
            {
                // For example, 20 damage with a lifestealFactor of 0.1 heals the player by 2; Heal
                // caps the result at the player's totalHealth.
                float lifesteal = damage * targetDeck.lifestealFactor;
                targetVitals.Heal(lifesteal);
            }

        }
    }

    /// <summary>
    /// While this is false, GroundCheck leaves isGrounded false, so Land cannot re-enable the agent
    /// during the first half second of a jump.
    /// </summary>
    bool checkGround = true;

    IEnumerator JumpSequence()
    {
        checkGround = false;
        isGrounded = false;

        navMeshAgent.enabled = false;

        body.isKinematic = false;
        body.useGravity = true;

        // The impulse combines 600 units straight up with 600 along the direction toward the
        // target.
        body.AddForce(transform.up * 600 + ((target.transform.position - transform.position).normalized * 600), ForceMode.Impulse);

        yield return new WaitForSeconds(0.5f);

        checkGround = true;

    }

    private void Jump()
    {
        // JumpSequence sets isGrounded to false, so the coroutine starts only once per link
        // instead of every frame.
        if (navMeshAgent.isOnOffMeshLink && isGrounded)
        {
            StartCoroutine(JumpSequence());
        }
    }

    private void Land()
    {
        if (!navMeshAgent.enabled && isGrounded)
        {
            navMeshAgent.enabled = true;

            body.isKinematic = true;
            body.useGravity = false;
        }
    }

    public float attackDistance = 40f; 
    public float fleeDistance = 20f;
    
    public float direction = 1f;

    private void AttackMovement()
    {
        // Move ignores the path and steps straight along the line to the target at the agent's
        // speed per second.
        navMeshAgent.Move((target.position - transform.position).normalized * Time.deltaTime * navMeshAgent.speed);

        animator.SetFloat("Horizontal", speed * direction);
    }

    public float speed;
    private Vector3 lastPosition;

    private void FixedUpdate()
    {
        // Time.deltaTime here is the fixed step, so with a step of 0.02 the speed closes 10% of
        // the gap each step, toward ten times the distance moved in that step.
        speed = Mathf.Lerp(speed, (transform.position - lastPosition).magnitude * 10, Time.deltaTime * 5);

        lastPosition = transform.position;
    }

    private void FleeMovement()
    {
        navMeshAgent.Move((transform.position - target.position).normalized * Time.deltaTime * navMeshAgent.speed);

        animator.SetFloat("Horizontal", speed * -direction);
    }

    public void HandleMovement()
    {
        var distance = Vector3.Distance(target.position, transform.position);

        if (navMeshAgent.enabled && navMeshAgent.isOnNavMesh && isGrounded)
        {
            // With the defaults of 20 and 40, the enemy flees under 15 units, advances between 25
            // and 40, and eases its animation to a stop in the dead zones of 15 to 25 and beyond
            // 40.
            if (distance < fleeDistance - 5)
            {
                FleeMovement();
            }
            else if (distance < attackDistance && distance > fleeDistance + 5)
            {
                AttackMovement();
            }
            else
            {
                animator.SetFloat("Horizontal", Mathf.Lerp(speed, 0, Time.deltaTime * 2));
            }

            //Bug que le permite al enemigo avanzar mas alla de si mismo en el eje z
            if (transform.position.z != target.transform.position.z)
            {
                // The local direction points along z from the target's depth toward the enemy, so
                // moving along its negative pulls the enemy onto the target's z.
                var direction = (transform.position - new Vector3(transform.position.x, transform.position.y, target.transform.position.z)).normalized;
                navMeshAgent.Move(-direction * Time.deltaTime * navMeshAgent.speed);
            }
        }
    }

    private void GroundCheck()
    {
        if (checkGround)
        {
            // The sphere centre sits 4/3 of the agent radius below the pivot; with a radius of 0.5
            // it reaches about 1.17 units down.
            isGrounded = Physics.CheckSphere(transform.position + Vector3.down * (navMeshAgent.radius + (navMeshAgent.radius / 3)), navMeshAgent.radius, layerMask);
        }
    }

    bool isEnemyOnSight = false;
    private void setDirection()
    {
        // Turning starts only once the player first comes within attackDistance, because
        // isEnemyOnSight then latches true for good.
        if (Vector3.Distance(target.transform.position, transform.position) > attackDistance)
        {
            if (!isEnemyOnSight)
            {
                return;
            }
        }

        isEnemyOnSight = true;

        float endValue = 0;
        if (gameObject.transform.position.x > target.position.x)
        {
            endValue = 180;
        }

        // A yaw of 180 faces the enemy left when it stands to the right of the player; the blend
        // factor is ten times deltaTime.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, endValue, 0), Time.deltaTime / 0.1f);
    }

    private void Update()
    {
        if (isDead)
        {
            enemyAim.enabled = false;
            enemyFire.enabled = false;

            return;
        }

        setDirection();
        GroundCheck();
        Jump();
        Land();
        HandleMovement();
    }
}
