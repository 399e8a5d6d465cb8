/*
 * Spawns enemies on a repeating timer at spawn points taken in a shuffled order, and shows a
 * three-second kill banner with the enemy name, the weapon sprite and a flag. Spawning stops once
 * enemiesSpawned reaches totalEnemies and pauses while currentEnemies is at maxEnemiesInScene.
 * enemiesKilled is read here but not changed in this class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpawnEnemiesController : MonoBehaviour
{
    public GameObject[] enemies;
    public Transform[] spawnPoints;
    public int currentEnemies;
    public int enemiesKilled;
    int totalEnemies;
    int maxEnemiesInScene;
    float spawnTime;
    List<int> RandNumList = new List<int>();
    int Rand;
    int count;
    int enemiesSpawned;
    public GameObject EnemyKillUi;
    public GameObject fpsPlayer;
    public Text enemyNameText;
    public Image gunImage;
    public Image flagImg;
    
    // Start is called before the first frame update
    void Start()
    {
        int levelno = Globals.currentLevelNumber - 1;
        UIController.Instance.UpdateEnemiesCounter(enemiesKilled, totalEnemies);
        // Shuffles the indexes 0 to spawnPoints.Length - 1 into RandNumList, so each point is used
        // once before the order repeats.
        GenerateRandomNumList(spawnPoints.Length - 1);
        InvokeRepeating("SpawnEnemies", 5, spawnTime);
    }

    /// <summary>
    /// Draws a random remaining value until none are left, e.g. max 2 gives an order of 0, 1 and 2
    /// such as 2, 0, 1; results are appended, not replacing earlier ones.
    /// </summary>
    void GenerateRandomNumList(int max)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < max + 1; i++)
        {
            list.Add(i);
        }

        while (list.Count > 0)
        {

            int index = Random.Range(0, list.Count);
            int value = list[index];
            list.RemoveAt(index);
            RandNumList.Add(value);
        }
    }

    void SpawnEnemies()
    {
        // Once kills reach the total, no further spawns happen.
        if(enemiesKilled >= totalEnemies)
        {
            UIController.Instance.CompleteGame();
            return;
        }
        
        if(enemiesSpawned >= totalEnemies)
        {
            return;
        }

        // Wraps the cursor into the shuffled order, so with four points the fifth spawn reuses
        // RandNumList[0].
        if (count >= RandNumList.Count)
        {
            count = 0;
        }
        
        int index = Random.Range(0, enemies.Length);
        if (count < totalEnemies)
        {
            
            // At the in-scene cap the tick is skipped and the same point is tried again on the
            // next tick.
            if (currentEnemies < maxEnemiesInScene)
            {
                Instantiate(enemies[index], spawnPoints[RandNumList[count]].position, Quaternion.identity);
                currentEnemies++;
                enemiesSpawned++;
                count++;
            }
            else
            {
                return;
            }
        }
    }

    public void UpdateKillCount()
    {
        UIController.Instance.UpdateEnemiesCounter(enemiesKilled, totalEnemies);
    }

    public void ShowEnemyKillUi(string enemyName,int gunIndex, Sprite flag)
    {
        enemyNameText.text = enemyName;
        // Only these three names get a set color; any other name keeps the text's current color.
        if(enemyName == "logan")
        {
            enemyNameText.color = Color.red;
        }
        else if(enemyName == "xavier")
        {
            enemyNameText.color = Color.magenta;
        }
        else if(enemyName == "katniss")
        {
            enemyNameText.color = Color.green;
        }
        // gunIndex indexes the player's weapon sprites, so it must be a valid weapon index.
        gunImage.sprite = fpsPlayer.GetComponent<weaponselector>().weaponsprites[gunIndex];
        flagImg.sprite = flag;

        EnemyKillUi.SetActive(true);
        // HideEnemyKillUi hides the banner 3 s after each call.
        Invoke("HideEnemyKillUi", 3);
    }

    void HideEnemyKillUi()
    {
        EnemyKillUi.SetActive(false);
    }
}
