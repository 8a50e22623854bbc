/*
 * Handles one fired projectile. On spawn it plays the attack sound, applies its size and colour,
 * launches along its own right axis, and takes its damage from the scene's BulletManager plus
 * stored upgrade levels. It also schedules its own destruction. On contact it damages an enemy,
 * reflects off surfaces until its bounce limit is used up, or is destroyed. UpdateDMG spends duck
 * food from Ducks to raise this component's damage and reports the outcome through
 * MessagesForGamer.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [Header("Bullet Properties")]
    public float bulletSpeed = 10f;
    public float destroyTime = 2f;
    public bool canBounce;
    public float damage = 1f;
    public int maxBounces = 3;

    [Header("Appearance")]
    public Vector2 bulletScale = new Vector2(0.5f, 0.5f);
    public Color bulletColor = Color.white;

    private Rigidbody2D rb;
    private int bounceCount;

    BulletManager bulletManager;
    private Ducks ducks;
    private MessagesForGamer message;
    [SerializeField] private int maxUpdates;
    [SerializeField] private int updates;

    void Start()
    {
        message = FindObjectOfType<MessagesForGamer>();
        ducks = FindObjectOfType<Ducks>();
        bulletManager = FindObjectOfType<BulletManager>();
        AudioManager.Instance.PlaySFX("PlayerAttack");
        transform.localScale = new Vector3(bulletScale.x, bulletScale.y, 1f);

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = bulletColor;

        rb = GetComponent<Rigidbody2D>();
        // transform.right is the local X axis, so the bullet travels the way the spawning fire
        // point was rotated.
        rb.velocity = transform.right * bulletSpeed;
        // Damage comes from BulletManager, whatever the Inspector value, plus the stored levels.
        damage = bulletManager.damage;
        // Runs after damage is overwritten so that the stored levels stack on the manager's value:
        // manager damage 1 with updates 2 gives 1 + 0.5 + 0.5 = 2.
        ChangeUpdates(updates);
        // Caps the lifetime so a bullet that never hits anything still goes away after destroyTime
        // seconds.
        Destroy(gameObject, destroyTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if the collision is with an object that can be destroyed (e.g., enemies)
        if (collision.gameObject.TryGetComponent(out Enemy hit) && collision.gameObject.CompareTag("Enemy"))
        {
            hit.TakeDamage(damage);
            Destroy(gameObject);
        }
        // If the bullet can bounce and the bounce count is below the limit
        else if (canBounce && bounceCount < maxBounces)
        {
            bounceCount++;
            // Reflection about the first contact normal: velocity (10, 0) striking a wall with
            // normal (-1, 0) becomes (-10, 0).
            Vector2 reflectedVelocity = Vector2.Reflect(rb.velocity, collision.contacts[0].normal);
            Vector2 newDirection = reflectedVelocity.normalized;
            // Renormalising and scaling by bulletSpeed restores full speed after every bounce,
            // whatever speed the collision left.
            rb.velocity = newDirection * bulletSpeed;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void UpdateDMG()
	{
        // Each level costs 10 food and adds 0.5 damage, up to maxUpdates levels.
        if(ducks.foodCount>=10&&updates < maxUpdates)
		{
            damage += 0.5f;
            ducks.DeletefoodCount(10);
            updates++;
            message.ShowText($"DMG was upped({updates}/{maxUpdates})");
        }
        else if(updates>=maxUpdates)
		{
            message.ShowText("Max level");
        }
        else if(ducks.foodCount <= 10)
		{
            message.ShowText("Not enough ducks");
        }
    }

    public void ChangeUpdates(int updates)
    {
        // When updates is above maxUpdates, no bonus at all is added.
        if (updates <= maxUpdates)
        {
            for (int i=0; i < updates; i++)
            {
                damage += 0.5f;
            }
        }
    }
    private void OnDestroy()
    {
    }
}
