/*
 * Another weapon with the same held-button cooldown. Its fire rate can be upgraded with duck food.
 * Each level costs 7 food and subtracts 0.02 s from fireRate, up to maxUpdates levels. Stored
 * levels are reapplied once at Start by ChangeUpdates, and each purchase result is shown through
 * MessagesForGamer.
 */
using UnityEngine;

public class Weapon2 : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bulletPrefab;
    private Animator myAnimator;
    private EatFunc myEatFunc;
    public float fireRate;
    public float fireTimer;

    private Ducks ducks;
    private MessagesForGamer message;
    [SerializeField] private int maxUpdates;
    [SerializeField] private int updates;

    private void Start()
    {
        message = FindObjectOfType<MessagesForGamer>();
        myEatFunc = GetComponent<EatFunc>();
        ducks = FindObjectOfType<Ducks>();
        ChangeUpdates(updates);
    }
    void Update()
	{
		// The timer keeps dropping while Fire1 is released, so a fresh press fires on the first
		// frame.
		if (Input.GetButton("Fire1") && fireTimer <= 0f)
        {
            Shoot();
            fireTimer = fireRate;
        }
        else
        {
            fireTimer -= Time.deltaTime;
        }
    }

	public void UpdateFireRate()
	{
        // Food is deducted only when both conditions pass.
        if (ducks.foodCount >= 7 && updates < maxUpdates)
        {
            fireRate -= 0.02f;
            ducks.DeletefoodCount(7);
            updates++;
            message.ShowText($"Rage was Upped({updates}/{maxUpdates})");
        }
        else if (updates >= maxUpdates)
        {
            message.ShowText("Max level");
        }
        else if (ducks.foodCount <= 7)
        {
            message.ShowText("Not enough ducks");
        }
    }

    private void Shoot()
    {
        Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
    }
    public void ChangeUpdates(int updates)
	{
        // Each stored level lowers fireRate by 0.02: fireRate 0.3 with updates 3 becomes 0.24. A
        // count above maxUpdates applies nothing.
        if (updates <= maxUpdates)
        {
            for (int i = 0; i < updates; i++)
            {
                fireRate -= 0.02f;
            }
        }
    }
}
