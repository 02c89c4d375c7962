/*
 * Makes an object whose health lives in an EnemyManager explode once that health reaches zero. The
 * blast reaches everything within 4 units: enemies take 40 damage and give 40 points if it kills
 * them, and the player loses 40 hp.
 */
using System.Collections.Generic;
using UnityEngine;

public class EsplosiveBarrel : MonoBehaviour
{
    [SerializeField] private EnemyManager manager;
    private GameObject target;
    private PlayerManager playerManager;

    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private Collider collider1;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        playerManager = target.GetComponent<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.GetHp() <= 0)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, 4f);

            Destroy(Instantiate(explosionPrefab, transform.position, Quaternion.identity), 1f);
            foreach (var item in colliders)
            {
                var enemy = item.gameObject.GetComponentInParent<EnemyManager>();

                // blownUp keeps an enemy with several colliders from being damaged more than once;
                // collider1 is skipped.
                if (enemy != null && !enemy.blownUp && item != collider1)
                {
                    enemy.blownUp = true;
                    enemy.TakeDamage(enemy.transform.position, 40);
                    // Checked before EnemyManager's Update sets killed, so each kill scores once.
                    if (enemy.GetHp() <= 0 && !enemy.killed)
                    {
                        var score = 0f;
                        List<string> multNames = new List<string>();
                        multNames.Add(" +ExplosiveBarrel\n");
                        score += 40;
                        playerManager.AddScore(multNames, score);
                    }
                }

                if (item.gameObject == target)
                {
                    playerManager.hp -= 40;
                }
            }
            Destroy(gameObject);
        }
    }
}
