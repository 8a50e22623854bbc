/*
 * Mirrors an integer health into the Text on its object. ChangeHealth subtracts and ChangeHealthUp
 * adds, with no bounds, and both need Awake to have found the Text first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    [SerializeField] private int health = 10;
    private Text healthText;

    private void Awake()
    {
        healthText = GetComponent<Text>();
        ShowHealth();
    }

    public void ChangeHealth(int amount)
    {
        health -= amount;
        ShowHealth();
    }

    public void ChangeHealthUp(int amount)
    {
        health += amount;
        ShowHealth();
    }

    private void ShowHealth()
    {
        healthText.text = health.ToString();
    }
}
