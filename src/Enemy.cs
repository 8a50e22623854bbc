/*
 * Loses health per hit and destroys its object at zero or below. Colliding with a Player object
 * deals this enemy's damage to that Player.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private float health = 3f;
    [SerializeField] private float damage = 1f;

    public void TakeDamage(float damageAmount)
    {
        health -= damageAmount;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent(out Player player))
        {
            player.TakeDamage(damage);
        }
    }
}
