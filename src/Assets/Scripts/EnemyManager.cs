/*
 * Spawns one enemy from a prefab every 4 seconds until 10 have been made, and tracks the live ones
 * in a list. When an enemy reports its removal and no spawns or live enemies remain, it calls
 * GameSystem.GameOver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour {

    [SerializeField]
    private Enemy enemyPrefab;

    [SerializeField]
    private Text enemyCountText;

    float totalTime;

    private List<Enemy> enemy = new List<Enemy>();

    float enemyGenerationTime = 4;

    int generationCount = 10;

    public static EnemyManager I;
    

	// Use this for initialization
	void Start () {
        I = this;

        totalTime = 0;
        generationCount = 10;
    }
	
	// Update is called once per frame
	void Update () {

        totalTime += Time.deltaTime;

        // The timer resets to zero on each spawn. Because generationCount starts at 10, exactly
        // ten enemies appear, about 4 seconds apart.
        if (totalTime > enemyGenerationTime && generationCount > 0)
        {
            totalTime = 0;

            generationCount--;

            enemy.Add(Instantiate(enemyPrefab));
        }

    }

    public void CheckEnemyList(Enemy deleteEnemy)
    {

        for (int i = 0; i < enemy.Count; i++)
        {

            if (deleteEnemy == enemy[i])
            {

                enemy.Remove(enemy[i]);

                // Game over needs both conditions, so killing every enemy before spawning ends
                // does not trigger it.
                if(generationCount ==0 && enemy.Count == 0)
                {
                    GameSystem.I.GameOver();
                }

            }


        }

    }
    
}
