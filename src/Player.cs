/*
 * Holds the player's health. TakeDamage and Heal mirror every change to the Health UI as a floored
 * integer. At zero or below, the player object is destroyed and scene 2 is loaded. Destroying the
 * object stops the Timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField] private float health;
    [SerializeField] private Health healthUI;
    private Timer timer;

    private void Awake()
    {
        timer = FindObjectOfType<Timer>();
    }
    private void Start()
    {
        healthUI = FindObjectOfType<Health>();
    }
    public void TakeDamage(float damageAmount)
    {
        health -= damageAmount;

        // The UI receives the floored amount, so 1.7 damage lowers health by 1.7 but the display
        // by 1.
        healthUI.ChangeHealth((int)Mathf.Floor(damageAmount));
        
        if(health <= 0)
		{
            Destroy(gameObject);
            SceneManager.LoadSceneAsync(2);
        }
    }

    public void Heal(float healAmount)
	{
        health += healAmount;
        healthUI.ChangeHealthUp((int)Mathf.Floor(healAmount));
    }

    private void OnDestroy()
    {
        // OnDestroy also runs when the scene unloads, so the timer is stopped then too.
        timer.StopTimer();
    }
}
