/*
 * Holds a public damage value, one unless set otherwise.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    public float damage = 1f;
}
