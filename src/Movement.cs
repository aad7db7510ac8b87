/*
 * Moves the player's CharacterController along x from input, with its own gravity, jumping and
 * crouching, and pins it to z = 0. Each Update moves sideways, checks for ground at the feet and a
 * blocker at the head, then runs jump with gravity, crouch and step offset. Jump and Crouch read
 * the flags those checks set, so the checks must come first. When the controller is disabled, as
 * Vitals does on death, only the animator's Horizontal value eases toward zero.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    /// <summary>
    /// Player
    /// </summary>
    [Header("Player")]
    public float speed = 10f;
    public float jumpForce = 10f;
    public float jumpHeight = 0.5f;
    public float gravity = -9.81f;
    public float sphereCheckRadius = .3f;
    public float direction = 1f;

    private CharacterController controller;
    private Animator animator;
    public Vector3 velocity;

    /// <summary>
    /// Mechanics
    /// </summary>
    [Header("Mechanics")]
    private float initialHeight;

    /// <summary>
    /// These flags are recomputed every frame by GroundCheck and CheckStandUpBlock.
    /// </summary>
    public bool isGrounded, isCrouching, isStandUpBlocked;
    private Vector3 headPosition;
    private float initialStepOffset;
    public LayerMask layerMask;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponentInChildren<Animator>();

        initialHeight = controller.height;
        initialStepOffset = controller.stepOffset;
    }

    private void Move()
    {
        float x = Input.GetAxis("Horizontal");

        animator.SetFloat("Horizontal", x * direction);

        controller.Move(Vector3.right * x * speed * Time.deltaTime);
    }

    private void CheckStandUpBlock()
    {
        // This treats the pivot as the feet, which matches Crouch keeping the centre at half the
        // height.
        headPosition = new Vector3(
            controller.transform.position.x,
            controller.transform.position.y + controller.height,
            controller.transform.position.z
        );

        //si choco con la cabeza, wallha
        isStandUpBlocked = Physics.CheckSphere(
            headPosition + Vector3.down * (sphereCheckRadius - 0.2f),
            sphereCheckRadius,
            layerMask
        );

        if (isStandUpBlocked && !isGrounded && velocity.y > 0f)
        {
            // Hitting the head while rising cancels the upward speed, so the player falls at once.
            velocity.y = 0f;
        }
    }

    private void GroundCheck()
    {
        // With a radius of 0.3 the sphere centre is 0.1 above the pivot, so it detects ground up
        // to 0.2 below the feet.
        isGrounded = Physics.CheckSphere(
            transform.position + Vector3.up * (sphereCheckRadius - 0.2f),
            sphereCheckRadius,
            layerMask
        );

        if (isGrounded && velocity.y < 0f)
        {
            // A small fixed downward speed replaces the accumulated fall speed, so gravity does
            // not keep building while the player stands.
            velocity.y = -2f;
        }
    }

    private void Jump()
    {
        if (isGrounded && Input.GetButtonDown("Jump") && !isStandUpBlocked)
        {
            // Launch speed for the given height: with jumpHeight 0.5 and gravity -9.81, sqrt(0.5 *
            // 2 * 9.81) is about 3.13 units per second.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);

            animator.SetTrigger("jumped");
        }

        // Gravity is added every frame, even on the ground, and the next GroundCheck trims it back
        // to -2.
        velocity.y += gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);
    }

    private void Crouch()
    {
        if (Input.GetButtonDown("Crouch") && isGrounded)
        {
            animator.SetTrigger("slide");

            // The shrink happens only on the frame the button goes down; on any later frame with
            // nothing overhead, the height eases back toward initialHeight.
            controller.height = Mathf.Lerp(controller.height, initialHeight / 2, Time.deltaTime * 10);
            controller.center = new Vector3(0, controller.height / 2, 0);

            isCrouching = true;
            return;
        }
        if (!isStandUpBlocked)
        {
            controller.height = Mathf.Lerp(controller.height, initialHeight, Time.deltaTime * 10);
            controller.center = new Vector3(0, controller.height / 2, 0);
            isCrouching = false;
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (!controller) { return; }

        Gizmos.color = isGrounded ? Color.green : Color.red;

        Gizmos.DrawWireSphere(
            transform.position + Vector3.up * (sphereCheckRadius - 0.2f),
            sphereCheckRadius
        );

        Gizmos.color = isStandUpBlocked ? Color.green : Color.red;

        Gizmos.DrawWireSphere(
            headPosition + Vector3.down * (sphereCheckRadius - 0.2f),
            sphereCheckRadius
        );
    }

    private void SlopeLimitHandler()
    {
        // Setting the step offset to zero while airborne stops the controller from stepping up
        // onto ledges in mid-air.
        controller.stepOffset = isGrounded ? initialStepOffset : 0f;
    }

    private void Update()
    {
        if (!controller.enabled)
        {
            var x = animator.GetFloat("Horizontal");
            if (x != 0f)
            {
                animator.SetFloat("Horizontal", Mathf.Lerp(x, 0f, Time.deltaTime * 2));
            }
            return;
        }

        Move();

        GroundCheck();
        CheckStandUpBlock();
        Jump();
        Crouch();

        SlopeLimitHandler();

        // Forces the player back onto the z = 0 plane after all movement.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }
}
