/*
 * Hit zone on an enemy. Unless bodyString is empty, it awards 100 points labelled with bodyString.
 * It passes the damage times damageMultiplier to the EnemyManager and subtracts the same scaled
 * amount from an optional BodyPartManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeakSpot : MonoBehaviour
{
    [SerializeField]
    private EnemyManager manager;
    [SerializeField]
    private float damageMultiplier = 2.0f;
    [SerializeField]
    private string bodyString = "Headshot";
    [SerializeField]
    private BodyPartManager bodyPart;

    private PlayerManager playerManager;

    // Start is called before the first frame update
    void Start()
    {
        playerManager = FindObjectOfType<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GotHit(float damage)
    {
        if (bodyString != "")
        {
            float pointsGained = 100;
            List<string> tempStr = new List<string>();
            tempStr.Add(" +" + bodyString + "\n");
            playerManager.AddScore(tempStr, pointsGained);
        }
        // With the default multiplier of 2, a 15-damage hit deals 30 to both the enemy and the
        // body part.
        manager.TakeDamage(transform.position, damage * damageMultiplier);

        if (bodyPart != null)
        {
            bodyPart.hp -= damage * damageMultiplier;
        }
    }
}
