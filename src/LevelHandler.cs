/*
 * Counts enemy kills for a level played in waves: each kill updates the UI counter, finishes the
 * game at totalEnemies, and once a wave's quota is met activates the next wave object 1.5 s later.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
    public int totalEnemies;
    int killedEnemies;
    public GameObject[] EnemyWaves;
    public int[] WavesIndex;
    int currentWave;
    int enemyKilledInWave;
    private void Start()
    {
        generateNextWave();
    }

    public void UpdateEnemyKillCount()
    {
        killedEnemies++;
        UIController.Instance.UpdateEnemiesCounter(killedEnemies, totalEnemies);
        if (killedEnemies >= totalEnemies)
        {
            StartCoroutine(UIController.Instance.CompleteGame());
        }

        enemyKilledInWave++;
        // WavesIndex[i] is the kill count that clears wave i, e.g. {3, 5} activates wave 1 after
        // the third kill.
        if (enemyKilledInWave == WavesIndex[currentWave])
        {
            if (currentWave + 1 < EnemyWaves.Length)
            {
                enemyKilledInWave = 0;
                currentWave++;
                Invoke("generateNextWave", 1.5f);
            }
        }
    }

    void generateNextWave()
    {
        EnemyWaves[currentWave].SetActive(true);
    }
}
