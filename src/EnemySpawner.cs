/*
 * Spawns enemies at random points in the camera view. Each configured entry gets its own
 * coroutine, so every prefab follows an independent timer. Each coroutine shortens its own
 * interval over time, down to a floor of 0.1 s. It also writes the current interval into
 * spawnRates under that prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemySpawnData
{
    public GameObject enemyPrefab;
    public float spawnRate;
}

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private bool canSpawn = true;
    [SerializeField] private EnemySpawnData[] enemySpawnData;
    [SerializeField] private float decreaseInterval = 30f;
    [SerializeField] private float decreaseAmount = 0.1f;
    [SerializeField] private LayerMask flatLayer;
    private Camera mainCamera;
    private Dictionary<GameObject, float> spawnRates = new Dictionary<GameObject, float>();

    private void Start()
    {
        mainCamera = Camera.main;

        foreach (var data in enemySpawnData)
        {
            // If the same prefab appears twice, the later entry's rate replaces the earlier one in
            // the dictionary, but both coroutines still run.
            spawnRates[data.enemyPrefab] = data.spawnRate;
            StartCoroutine(SpawnEnemy(data));
        }
    }

    IEnumerator SpawnEnemy(EnemySpawnData data)
    {
        float spawnRate = data.spawnRate;
        WaitForSeconds wait = new WaitForSeconds(spawnRate);
        float elapsedTime = 0f;

        // canSpawn is checked only between cycles, so clearing it stops spawning after the current
        // wait and attempt.
        while (canSpawn)
        {
            yield return wait;

            // The viewport corners (0,0) and (1,1) map to the world rectangle currently on screen.
            Vector2 minBounds = mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, mainCamera.nearClipPlane));
            Vector2 maxBounds = mainCamera.ViewportToWorldPoint(new Vector3(1f, 1f, mainCamera.nearClipPlane));

            float x = Random.Range(minBounds.x, maxBounds.x);
            float y = Random.Range(minBounds.y, maxBounds.y);

            Vector2 spawnPosition = new Vector2(x, y);

            // A position with no flatLayer collider within 1 unit below it is skipped, and that
            // cycle spawns nothing.
            if (IsOnFlatLayer(spawnPosition))
            {
                Instantiate(data.enemyPrefab, spawnPosition, Quaternion.identity);
            }

            // Учет времени, чтобы уменьшить частоту спавна каждые заданный интервал
            elapsedTime += spawnRate;
            if (elapsedTime >= decreaseInterval)
            {
                // Уменьшаем интервал спавна на decreaseAmount
                elapsedTime = 0f;
                spawnRate = Mathf.Max(spawnRate - decreaseAmount, 0.1f);
                wait = new WaitForSeconds(spawnRate); // Обновляем wait
                spawnRates[data.enemyPrefab] = spawnRate; // Обновляем spawnRate в словаре
            }
        }
    }

    private bool IsOnFlatLayer(Vector2 position)
    {
        RaycastHit2D hit = Physics2D.Raycast(position, Vector2.down, 1f, flatLayer);
        return hit.collider != null;
    }
}
