/*
 * Fires bullets from firePoint while Fire1 is held, once every fireRate seconds. Each frame it
 * places the weapon on the cursor's side of its parent, with the Y scale flipped on the left side.
 * In FixedUpdate it rotates the weapon to point at the cursor, which in turn orients the bullets
 * it spawns.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bulletPrefab;
    public float fireRate;
    public float fireTimer;
    [SerializeField] private float xPos;
    [SerializeField] private float yPos;

    void Update()
    {
        // The timer keeps falling below zero while the button is up, so the first press fires at
        // once. While held, with fireRate 0.2, shots come about every 0.2 s.
        if (Input.GetButton("Fire1") && fireTimer <= 0f)
        {
            Shoot();
            fireTimer = fireRate;
        }
        else
        {
            fireTimer -= Time.deltaTime;
        }



        AdjustWeaponFacingDirection();
    }

    private void Shoot()
    {
        // The bullet copies firePoint's rotation, which Bullet uses as its flight direction.
        Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
    }

    private void AdjustWeaponFacingDirection()
    {
        Vector2 mousePosition = Input.mousePosition;
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(transform.position);

        if (mousePosition.x < screenPoint.x)
        {
            // Only X is mirrored; Y is -yPos on both sides.
            transform.localPosition = new Vector2(-xPos, -yPos);
            transform.localScale = new Vector2(1, -1);
        }
        else
        {
            transform.localPosition = new Vector2(xPos, -yPos);
            transform.localScale = new Vector2(1, 1);
        }
    }

    private void FixedUpdate()
    {
        Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        direction.Normalize();

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
