/*
 * Moves an enemy toward the player with a kinematic Rigidbody2D. It stops once within
 * stoppingDistance. It aims at a point jittered around the player, and that jitter is re-rolled
 * every randomMovementFrequency seconds. A step is taken only when a short raycast toward the
 * player hits the walkable layer. The sprite is flipped to face the player every frame.
 */
using UnityEngine;

public class EnemyFollow : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    [SerializeField] private Transform player;
    [SerializeField] private LayerMask walkableLayer;
    [SerializeField] private float speed = 2f;
    [SerializeField] private float stoppingDistance = 1f;
    [SerializeField] private float randomMovementRadius = 0.5f; // Радиус случайного движения
    [SerializeField] private float randomMovementFrequency = 2f; // Частота случайных движений

    private Vector2 randomOffset;
    private float nextRandomMovementTime;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb == null)
		{
            // Kinematic bodies are not pushed by physics, so the position writes in Update alone
            // decide where the enemy goes.
            rb = gameObject.AddComponent<Rigidbody2D>();
        }
        rb.bodyType = RigidbodyType2D.Kinematic;

        if (player == null)
        {
            // Falls back to the "Player" tag when nothing was assigned; if that also finds
            // nothing, Update returns early every frame.
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject != null)
            {
                player = playerObject.transform;
            }
        }

        CalculateRandomOffset();
    }

    private void Update()
    {
        if (player == null)
        {
            return; 
        }

        if (Vector2.Distance(transform.position, player.position) > stoppingDistance)
        {
            Vector2 direction = (player.position - transform.position).normalized;

            // The raycast uses the direction to the player itself, not to the jittered target, so
            // walkability is checked only along the straight line to the player.
            if (CanMove(direction))
            {
                // Добавляем случайное смещение к позиции игрока
                Vector2 randomTarget = (Vector2)player.position + randomOffset;

                // MoveTowards never overshoots, so the enemy travels at most speed × deltaTime per
                // frame, for example 2 × 0.016 = 0.032 units.
                transform.position = Vector2.MoveTowards(transform.position, randomTarget, speed * Time.deltaTime);
            }
        }

        // Обновляем случайное смещение при необходимости
        if (Time.time >= nextRandomMovementTime)
        {
            CalculateRandomOffset();
        }

        AdjustEnemyFacingDirection();
    }

    private void CalculateRandomOffset()
    {
        // Рассчитываем случайное смещение в пределах радиуса
        randomOffset = Random.insideUnitCircle * randomMovementRadius;

        // Устанавливаем следующее время обновления
        nextRandomMovementTime = Time.time + randomMovementFrequency;
    }

    private void AdjustEnemyFacingDirection()
    {
        // flipX is false while the player is to the left and true otherwise.
        if (player.position.x < transform.position.x)
        {
            spriteRenderer.flipX = false;
        }
        else
        {
            spriteRenderer.flipX = true;
        }
    }

    private bool CanMove(Vector2 direction)
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 1f, walkableLayer);
        return hit.collider != null;
    }
}
