/*
 * Kills whatever enters its trigger: a living enemy takes 9999 damage and gives 60 points, and a
 * player's hp is set to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grinder : MonoBehaviour
{
    private GameObject target;
    private PlayerManager playerManager;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        playerManager = target.GetComponent<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void OnTriggerEnter(Collider other)
	{
		var enemy = other.GetComponentInParent<EnemyManager>();
		if (enemy != null)
		{
			// Only enemies with hp above zero score, so a corpse entering again earns nothing.
			if (enemy.GetHp() > 0)
			{
				enemy.TakeDamage(enemy.transform.position, 9999);
				var multNames = new List<string>();
				multNames.Add("Minced\n");
				playerManager.AddScore(multNames, 60);
			}
		}
		var player = other.GetComponentInParent<PlayerManager>();
		if (player != null)
        {
            player.hp = 0;
        }
	}
}
