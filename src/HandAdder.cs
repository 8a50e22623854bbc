/*
 * Adds extra hand objects under parentTransform, each at the configured local position and
 * rotation. At Start, ChangeUpdates recreates one instance per stored level. AddWeapon buys
 * another for 15 duck food until maxUpdates is reached, and shows the outcome through
 * MessagesForGamer.
 */
using UnityEngine;

public class HandAdder : MonoBehaviour
{
    public GameObject prefab;
    public Transform parentTransform;
    public Vector3 spawnPosition;
    public Quaternion spawnRotation = Quaternion.identity;
    [SerializeField] private int maxUpdates;
    [SerializeField] private int updates;

    private Ducks ducks;
    private MessagesForGamer message;

    private void Start()
    {
        message = FindObjectOfType<MessagesForGamer>();
        ducks = FindObjectOfType<Ducks>();
        ChangeUpdates(updates);
    }

    public void AddWeapon()
    {
        // The purchase needs at least 15 food and a free level; food is deducted only on success.
        if (ducks.foodCount >= 15 && updates < maxUpdates)
        {
            GameObject newObject = Instantiate(prefab, parentTransform);
            newObject.transform.localPosition = spawnPosition;
            newObject.transform.localRotation = spawnRotation;
            updates++;
            ducks.DeletefoodCount(15);
            message.ShowText($"Hand was added({updates}/{maxUpdates})");
        }
        else if (updates >= maxUpdates)
        {
            message.ShowText("Max level");
        }
        else if(ducks.foodCount <= 15)
        {
            message.ShowText("Not enough ducks");
        }
    }
    public void ChangeUpdates(int updates)
	{
        // A stored count above maxUpdates recreates no hands at all.
        if (updates <= maxUpdates)
        {
            for (int i = 0; i < updates; i++)
            {
                GameObject newObject = Instantiate(prefab, parentTransform);
                newObject.transform.localPosition = spawnPosition;
                newObject.transform.localRotation = spawnRotation;
            }
        }
    }
}
