/*
 * A projectile that aims once at the player and then flies straight along its facing. If the
 * player's melee hitbox reflects it through sendBack, it moves to the Player layer, flies along
 * the camera's view at eight times the speed, and explodes on impact. The explosion damages and
 * scores enemies within 4 units. If it was not reflected, it hurts the player on contact.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomingShot : MonoBehaviour
{
    private GameObject target;
    [SerializeField]
    private float speed;
    [SerializeField]
    private GameObject explosionPrefab;
    private PlayerManager playerManager;
    private bool sentBack;

    private void Start()
    {
       target = GameObject.FindGameObjectWithTag("Player");
       playerManager = target.GetComponent<PlayerManager>();
       // Aims half a unit above the player's pivot. Rotation is only set here, so later player
       // movement does not steer the shot.
       transform.rotation = Quaternion.LookRotation((playerManager.transform.position + (Vector3.up/2) - transform.position));
    }

    private void Update()
    {
        // Stepping toward a point one unit ahead by speed times deltaTime moves the shot straight
        // forward at speed units per second.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward, speed * Time.deltaTime);
    }

    public void sendBack(Vector3 senderPos)
    {
        sentBack = true; 
        // On the Player layer, the layer test in OnTriggerEnter skips player colliders, so the
        // reflected shot cannot hit its sender.
        gameObject.layer = LayerMask.NameToLayer("Player");
        transform.rotation = Camera.main.transform.rotation;
        // A speed of 10 becomes 80 after reflection.
        speed *= 8;
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        if (other.name != "MeleeCollider" && other.gameObject.layer != LayerMask.NameToLayer("Room") && other.gameObject.layer != gameObject.layer)
        {
            if (sentBack)
            {
                Collider[] hitCollider = Physics.OverlapSphere(transform.position, 4);
                Destroy(Instantiate(explosionPrefab, transform.position, Quaternion.identity), 1);
                foreach (var coll in hitCollider)
                {
                    EnemyManager enemymanager = coll.gameObject.GetComponentInParent<EnemyManager>();
                    if (enemymanager != null)
                    {
                        if (!enemymanager.blownUp)
                        {
                            // Setting the flag before damage means an enemy with several colliders
                            // inside the sphere is hit only once.
                            enemymanager.blownUp = true;
                            enemymanager.TakeDamage(enemymanager.transform.position, 40);
                            if (enemymanager.GetHp() <= 0 && !enemymanager.killed)
                            {
                                float scoreAdd= 0;
                                List<string> Stats= new List<string>();
                                Stats.Add("ThrowBack\n");
                                scoreAdd += 40f;
                                // The headshot bonus needs the collider actually struck to be a
                                // head part of this same enemy, giving 40 plus 40, or 80 points.
                                if (other.name.Contains("Head") && other.GetComponentInParent<EnemyManager>() == enemymanager)
                                {
                                    Stats.Add(" +HeadShot\n");
                                    scoreAdd += 40f;
                                }
                                if (enemymanager.givePoints)
                                {                                
                                    playerManager.AddScore(Stats, scoreAdd);
                                }
                                
                            }
                        }
                    }
                }
                Destroy(gameObject);
            }
            else
            {
                // The shot is destroyed on any qualifying contact, but only colliders whose name
                // contains "Player" take the 25 damage.
                if (other.name.Contains("Player"))
                {
                    playerManager.TakeDamage(25);
                }
                Destroy(gameObject);
            }
           
            
        }
    }
}
