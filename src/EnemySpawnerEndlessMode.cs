using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Endless waves. Each wave's total grows by a multiplier that shrinks in steps, and the number of
/// enemies alive at once is a third of the total.
/// </summary>
public class EnemySpawnerEndlessMode : MonoBehaviour
{
    #region STATIC_VARIABLES

    #endregion

    #region PRIVATE_VARIABLES

    // Defaults
    // Variation of multiplier to increase the number of enemies spawned after a wave of game. The values get smaller
    // as the waves go on
    private float[] enemyTotalCountMultiplier = new float[] { 1.5f, 1.37f, 1.25f, 1.12f, 1.06f };

    // These are the amount of waves after which the above multiplier is incremented
    private short[] incrementMultiplierAfterWave = new short[] { 5, 8, 10, 13 };

    // Max concurrent enemies are divider of total enemies to be spawned
    private short maxConcurrentEnemyDivider = 3;

    // After these many waves, a new enemy variant is introduced
    private short introduceNewEnemyAfterWaveCount = 2;
    /// <summary>
    /// Seeds wave growth. Wave 1 becomes 2 from this value.
    /// </summary>
    private int maxEnemyCount = 1;

    private short currentWaveNumber = 0;
    private short waveMultiplierIndex = 0;

    private int concurrentEnemyCount = 0;
    private short currentEnemyCount = 0;
    private short aliveEnemyCount = 0;

    #endregion

    #region EXPOSED_VARIABLES

    [Tooltip("Common Parent for all enemies")]
    [SerializeField]
    private GameObject enemyParent;

    [Tooltip("Prefabs on enemies to spawn")]
    [SerializeField]
    private GameObject[] enemyPrefabs;

    [Tooltip("Delay (in seconds) between each wave")]
    [SerializeField]
    private float waveDelay = 2.0f;

    [Tooltip("Delay (in seconds) between each enemy spawn")]
    [SerializeField]
    private float spawnDelay = 1.5f;

    #endregion

    #region UNITY_CALLBACKS

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Keeps aliveEnemyCount in step with deaths. Unsubscribed on disable because the event is
        // static.
        EnemyAI.OnEnemyDied += DecrementAliveEnemy;
    }

    void OnDisable()
    {
        EnemyAI.OnEnemyDied -= DecrementAliveEnemy;
    }

    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// This method is used to start generating enemies and throw them down the game area
    /// in the endless mode
    /// </summary>
    public void StartGeneratingEnemies()
    {
        // Stop previously going processes
        StopAllCoroutines();

        StartCoroutine(StartNextWave());
    }

    #endregion

    #region PRIVATE_METHODS

    private IEnumerator StartNextWave()
    {
        yield return new WaitForSeconds(waveDelay);

        //Increasing wave Number by 1
        currentWaveNumber++;

        // Moves at most one step per wave, after the wave number passes a threshold. For example,
        // wave 6 > 5 gives index 1. It stops at index 4, the 1.06 multiplier.
        if (waveMultiplierIndex < incrementMultiplierAfterWave.Length && incrementMultiplierAfterWave[waveMultiplierIndex] < currentWaveNumber)
        {
            waveMultiplierIndex++;
        }

        currentEnemyCount = 0;

        // Halves round to even. With 1.5 the totals go 1→2, 3, 4 (from 4.5), 6, 9.
        maxEnemyCount = Mathf.RoundToInt(maxEnemyCount * enemyTotalCountMultiplier[waveMultiplierIndex]);
        // Ceiling of one third. A total of 9 allows 3 at once, and a total of 2 allows 1.
        concurrentEnemyCount = Mathf.CeilToInt((float)maxEnemyCount / maxConcurrentEnemyDivider);

        // Counts only spawns that happened. While the concurrent cap is full, each pass just waits
        // spawnDelay. The next wave starts once all are spawned, not once all are dead.
        while (currentEnemyCount < maxEnemyCount)
        {
            SpawnEnemy();
            yield return new WaitForSeconds(spawnDelay);
        }

        // Set out for next level
        StartCoroutine(StartNextWave());
    }

    private void SpawnEnemy()
    {
        // Return if more than concurrent enemies are already alive. As the enemies die out they make way for new enemies
        if (aliveEnemyCount >= concurrentEnemyCount)
        {
            // A skipped spawn is not counted, so it is retried on the next pass.
            return;
        }

        //Select a random position for spawning enemies
        Vector3 spawnPosition = Vector3.zero;

        //Check if position generated is proper ground. Enemy shouldn't spawn in air
        int attempts = 0;
        do
        {
            // Samples integer offsets inside the spawner's x/z scale. It tries up to 10 times for a
            // Ground hit, and a hit exactly at the world origin also counts as a miss.
            spawnPosition = DetectGround(transform.position + new Vector3(Random.Range((int)(-transform.localScale.x / 2.0f), (int)(transform.localScale.x / 2.0f)),
                0.0f,
                Random.Range((int)(-transform.localScale.z / 2.0f), (int)(transform.localScale.z / 2.0f))));
        }
        while (spawnPosition == Vector3.zero && ++attempts < 10);

        // Without ground the spawn is skipped like a full cap, and retried on the next pass.
        if (spawnPosition == Vector3.zero)
        {
            return;
        }

        Instantiate(GetEnemyPrefab(), spawnPosition, Quaternion.identity);

        currentEnemyCount++;
        aliveEnemyCount++;
    }

    private void InitPool()
    {
        if (PoolingSystem.Instance == null)
        {
            GameObject objPoolingSystem = new GameObject("PoolingSystemObject");
            PoolingSystem poolingSystem = objPoolingSystem.AddComponent<PoolingSystem>();

            poolingSystem.defaultPoolAmount = 5;

            poolingSystem.poolingItems = new PoolingSystem.PoolingItems[enemyPrefabs.Length];

            for (int i = 0; i < enemyPrefabs.Length; i++)
            {
                poolingSystem.poolingItems[i] = new PoolingSystem.PoolingItems();
                poolingSystem.poolingItems[i].prefab = enemyPrefabs[i];
            }
        }
    }

    /// <summary>
    /// Detects the ground.
    /// 
    /// This works by performing a raycast vertically downwards indefinitely from the desired position on ground where you want
    /// to know the world space position.
    /// </summary>
    /// <returns>The ground's exact downward facing point.</returns>
    /// <param name="position">Position.</param>
    private Vector3 DetectGround(Vector3 position)
    {
        RaycastHit hit;

        // Casts straight down up to 1000 units from the sample point.
        if (Physics.Raycast(position, -Vector3.up, out hit, 1000.0f))
        {
            if (hit.collider.tag.Equals("Ground"))
            {
                return hit.point;
            }
            else
            {
                Debug.LogError("Ground not found. Verify whether Tag is assigned or not.");
            }
        }
        return Vector3.zero;
    }

    ///Deccrement alive enemy
    private void DecrementAliveEnemy()
    {
        aliveEnemyCount--;
    }

    //-- Get enemy prefab --
    private GameObject GetEnemyPrefab()
    {
        // Integer division unlocks one prefab every 2 waves. Wave 1 allows prefab 0 only, wave 2
        // allows two, wave 4 allows three, capped at the array length.
        int enemyIndex = currentWaveNumber / introduceNewEnemyAfterWaveCount + 1;

        if (enemyIndex > enemyPrefabs.Length)
        {
            enemyIndex = enemyPrefabs.Length;
        }

        // The exclusive upper bound picks among the first enemyIndex prefabs.
        return enemyPrefabs[Random.Range(0, enemyIndex)];
    }

    void OnDrawGizmos()
    {
    }

    #endregion
}
