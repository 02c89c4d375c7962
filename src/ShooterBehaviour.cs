/*
 * Stationary enemy that turns on the horizontal plane to face the player each frame. While its
 * EnemyManager has HP above zero, it sets the Shooting animator trigger after 1 second and then
 * every 3 seconds.
 */
using UnityEngine;

public class ShooterBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject shootPrefab;
    [SerializeField]
    private Transform shootStart;
    [SerializeField]
    private EnemyManager manager;
    [SerializeField]
    private Animator anim;
    private PlayerManager playerManager;

    private float shooterTimer = 1f;

    // Start is called before the first frame update
    void Start()
    {
        playerManager = FindObjectOfType<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerManager != null)
        {
            Vector3 lookDir = (playerManager.transform.position - transform.position).normalized;
            lookDir.y = 0;
            transform.rotation = Quaternion.LookRotation(lookDir);
        }

        //Shooting
        if (manager.GetHp() > 0f&&shooterTimer>0f)
        {
            shooterTimer -= Time.deltaTime;
            if (shooterTimer<=0f)
            {
                anim.SetTrigger("Shooting");
                shooterTimer = 3f;
            }
        }
    }

    private void Shoot()
    {
        // Spawns the projectile at shootStart with identity rotation, so any aiming must come from
        // the prefab itself.
        Instantiate(shootPrefab, shootStart.position, Quaternion.identity);
    }
}
