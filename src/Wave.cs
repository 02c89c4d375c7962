/*
 * One enemy wave. On Awake it parents its listed enemies to itself, deactivates them and tracks
 * them in aliveEnemies. After 0.15 s it activates one inactive enemy every 0.05 s, each with a
 * spawn effect that lasts 0.4 s. Each frame it removes at most one dead or destroyed enemy from
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wave : MonoBehaviour
{
    [SerializeField]
    private EnemyManager[] enemiesOftheWave;
    [SerializeField]
    private GameObject spawnParticle;
    [System.NonSerialized]
    public List<EnemyManager> aliveEnemies = new List<EnemyManager>();
    //Dissipate timer to avoid enemy overlaping when spawning
    private float spawnTimer = .15f;

    void Awake()
    {
        //Initialize enemies and redundancy
        foreach (EnemyManager enemy in enemiesOftheWave)
        {
            enemy.gameObject.transform.parent = transform;
            enemy.gameObject.SetActive(false);
            aliveEnemies.Add(enemy);
        }
    }

    void Update()
    {
        if (spawnTimer>0f)
        {
            spawnTimer -= Time.deltaTime;
            if (spawnTimer<=0f)
            {
                foreach (EnemyManager enemy in aliveEnemies)
                {
                    if (!enemy.gameObject.activeSelf)
                    {
                        enemy.gameObject.SetActive(true);
                        Destroy(Instantiate(spawnParticle, enemy.gameObject.transform.position, enemy.transform.rotation),.4f);
                        // Only the first inactive enemy is activated per tick, which staggers
                        // spawns 0.05 s apart.
                        break;
                    }
                }
                spawnTimer = .05f;
            }
        }

        foreach (EnemyManager enemy in aliveEnemies)
        {
            if (enemy==null||enemy.GetHp()<=0f)
            {
                // Returning right after Remove stops the foreach from continuing over a changed
                // list. Other dead enemies are removed on later frames.
                aliveEnemies.Remove(enemy);
                return;
            }
        }
    }
}
