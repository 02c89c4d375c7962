/*
 * Core projectile that bursts on first contact with anything outside the Room layer. It spawns a
 * one-second explosion effect, damages each EnemyManager found by colliders within 4 units on the
 * Enemy layer, and destroys itself. Contact with Room geometry leaves it flying.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotgunCore : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    [SerializeField]
    private GameObject explosionPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer != LayerMask.NameToLayer("Room"))
        {
            GameObject expPref = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            Destroy(expPref, 1f); 
            int mask = 1 << LayerMask.NameToLayer("Enemy");
            foreach (var hit in Physics.OverlapSphere(transform.position, 4f, mask))
            {
                var enem = hit.gameObject.GetComponentInParent<EnemyManager>();
                // blownUp is set before damage, so other colliders of the same enemy inside the
                // sphere skip it.
                if (enem != null && !enem.blownUp)
                {
                    enem.blownUp = true;
                    enem.TakeDamage(enem.transform.position,damage);
                    // If the blast leaves the enemy at zero HP and it is not yet flagged killed,
                    // the player receives 40 points labelled CoreEject, provided givePoints is
                    // set.
                    if (enem.GetHp() <= 0 && !enem.killed)
                    {
                        //Give points
                        float pointsGained = 40;
                        List<string> tempStr = new List<string>();
                        tempStr.Add("CoreEject\n");
                        if(enem.givePoints)
                        {
                            FindObjectOfType<PlayerManager>().AddScore(tempStr, pointsGained);
                        }
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
