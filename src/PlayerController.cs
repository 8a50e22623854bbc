/*
 * Reads movement from the PlayerControls input actions in Update and feeds the values to the
 * animator. In FixedUpdate it moves the Rigidbody2D and flips the sprite toward the cursor. A step
 * is taken only if a raycast along the input direction hits the walkable layer within 1 unit. A
 * left mouse click sets the "Attack" trigger.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 1f;
    [SerializeField] private LayerMask walkableLayer;
    private float attackRange = 0.5f;

    private PlayerControls playerControls;
    private Vector2 movement;
    private Rigidbody2D rb;
    private Animator myAnimator;
    private SpriteRenderer mySpriteRender;
    private Transform attackPoint;

    private void Awake()
    {
        // The actions object is created in Awake because OnEnable, which enables it, runs right
        // after Awake.
        playerControls = new PlayerControls();
        rb = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        mySpriteRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        playerControls.Enable();
    }

    private void OnDisable()
    {
        playerControls.Disable();
    }

    private void Update()
    {

        PlayerInput();
        if (Input.GetMouseButtonDown(0))
        {
            Attack();
        }
    }

    private void FixedUpdate()
    {
        AdjustPlayerFacingDirection();
        Move();
    }

    private void PlayerInput()
    {
        // The read happens every frame in Update and is stored for FixedUpdate, so the physics
        // step uses the latest input.
        movement = playerControls.Movement.Move.ReadValue<Vector2>();

        myAnimator.SetFloat("moveX", movement.x);
        myAnimator.SetFloat("moveY", movement.y);
    }

    private void Move()
    {
        if (CanMove(movement))
        {
            // The step is scaled by fixedDeltaTime because it runs once per physics tick: speed 1
            // moves 0.02 units per 0.02 s tick.
            rb.MovePosition(rb.position + movement * (moveSpeed * Time.fixedDeltaTime));
        }
    }

    private void Attack()
    {
        myAnimator.SetTrigger("Attack");
    }

    private void AdjustPlayerFacingDirection()
    {
        var mousePosition = Input.mousePosition;
        var playerScreenPoint = Camera.main.WorldToScreenPoint(transform.position);
        if (mousePosition.x < playerScreenPoint.x)
        {
            // flipX is true when the cursor is at or right of the player on screen.
            mySpriteRender.flipX = false;
        }
        else
        {
            mySpriteRender.flipX = true;
        }
    }

    private bool CanMove(Vector2 direction)
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 1f, walkableLayer);
        return hit.collider != null;
    }
}
