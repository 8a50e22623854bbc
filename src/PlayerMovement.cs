/*
 * Moves a Rigidbody2D from the Horizontal and Vertical input axes at 3 units per second. Input is
 * sampled in Update and applied in FixedUpdate.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Vector2 movement;
    private float speed = 3f;
    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // Горизонтальное движение
        movement.x = Input.GetAxis("Horizontal");

        // Вертикальное движение
        movement.y = Input.GetAxis("Vertical");
    }

    private void FixedUpdate()
    {
        // Применить движение к игроку
        rb.MovePosition(rb.position + movement * speed * Time.deltaTime);
    }
}
