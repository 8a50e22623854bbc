/*
 * Keeps a food count that DeletefoodCount lowers with no floor.
 */
using UnityEngine;

public class Ducks : MonoBehaviour
{
    public int foodCount;

    public void DeletefoodCount(int count)
    {
        foodCount -= count;
    }
}
