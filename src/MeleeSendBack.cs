/*
 * Melee hitbox that stays active for the window set by activateTimer and then deactivates itself.
 * While active, it reflects HomingShots, which also sets the player's hp to 100. It also damages
 * living enemies and scores kills. Any reflect or enemy hit zeroes the timer, so the hitbox shuts
 * off on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeleeSendBack : MonoBehaviour
{
    [SerializeField]
    private PlayerManager manager;
    private float timer;
    void Start()
    {
        
    }

    void Update()
    {
        // The timer starts at 0, so if the object is enabled without activateTimer, it turns
        // itself off in its first Update.
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        HomingShot homingShot = other.GetComponent<HomingShot>();
        if (homingShot != null)
        {
            homingShot.sendBack(Camera.main.transform.position);
            timer = 0f;
            manager.shakyCam(0.2f, 10);
            // A successful parry sets the player's health to exactly 100.
            manager.hp = 100;
        }
        EnemyManager enemymanager = other.GetComponentInParent<EnemyManager>();
        if (enemymanager != null)
        {
            // The alive check keeps the swing from damaging or scoring enemies that are already
            // dead.
            if (enemymanager.GetHp() > 0)
            {
                enemymanager.TakeDamage(enemymanager.transform.position,manager.meleeDamage);
                if (enemymanager.GetHp() <= 0 && !enemymanager.killed)
                {
                    // A melee kill scores 20 for the critical tag plus 40 for melee, 60 in all.
                    float scoreAdd = 0f;
                    List<string> Stats = new List<string>();
                    Stats.Add(" +Critical\n");
                    scoreAdd += 20f;
                    Stats.Add("Melee\n");
                    scoreAdd += 40f;
                    if(enemymanager.givePoints)
                    {
                        manager.AddScore(Stats, scoreAdd);
                    }

                }
                manager.shakyCam(0.2f, 10);
               timer = 0f;
            }
        }
    }

    public void activateTimer()
    {
        timer = 0.2f;
    }
}
