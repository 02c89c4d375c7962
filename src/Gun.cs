using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    //index in PlayerManager.allGuns, kept by the save
    public int ID;
    [SerializeField]
    private float damage;
    [SerializeField]
    private float fireRate;
    [SerializeField]
    private Transform cannonEnd;
    [SerializeField]
    private GameObject shotPrefab;
    [SerializeField]
    private int shotCount = 1;
    [SerializeField]
    private float spread;
    [SerializeField]
    private float shotForce;

    [SerializeField]
    private AudioSource gunSource;
    [SerializeField]
    private AudioClip gunSound;

    private PlayerManager playerManager;
    private float shotTimer;

    void Start()
    {
        playerManager = GetComponentInParent<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        shotTimer -= Time.deltaTime;
        if (Input.GetMouseButton(0) && shotTimer <= 0)
        {
            shotTimer = fireRate;
            gunSource.clip = gunSound;
            gunSource.Play();
            playerManager.shakyCam(.1f, 10);

            // A trail prefab makes a hitscan gun, anything else shoots projectiles
            if (shotPrefab.GetComponent<LineRendererShot>() != null)
            {
                hitScan();
            }
            else
            {
                shootProjectiles();
            }
        }
    }

    private void hitScan()
    {
        List<Vector3> path = new List<Vector3>();
        path.Add(cannonEnd.position);

        int mask = ~(1 << LayerMask.NameToLayer("Room"));
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity, mask))
        {
            path.Add(hit.point);
            Coin coin = hit.collider.GetComponent<Coin>();
            WeakSpot weakSpot = hit.collider.GetComponent<WeakSpot>();
            EnemyManager enemy = hit.collider.GetComponentInParent<EnemyManager>();
            if (coin != null)
            {
                coin.GetClosestTarget(path, damage);
            }
            else if (weakSpot != null)
            {
                weakSpot.GotHit(damage);
            }
            else if (enemy != null)
            {
                enemy.TakeDamage(hit.point, damage);
                if (enemy.GetHp() <= 0 && !enemy.killed && enemy.givePoints)
                {
                    //Give points
                    List<string> Stats = new List<string>();
                    Stats.Add("Kill\n");
                    playerManager.AddScore(Stats, 40);
                }
            }
        }
        else
        {
            path.Add(Camera.main.transform.position + Camera.main.transform.forward * 100);
        }

        GameObject shot = Instantiate(shotPrefab);
        shot.GetComponent<LineRendererShot>().pos = path;
    }

    private void shootProjectiles()
    {
        for (int i = 0; i < shotCount; i++)
        {
            GameObject shot = Instantiate(shotPrefab, cannonEnd.position, Quaternion.Euler(transform.rotation.eulerAngles.x + Random.Range(-spread, spread), transform.rotation.eulerAngles.y + Random.Range(-spread, spread), transform.rotation.eulerAngles.z));
            shot.layer = gameObject.layer;
            shot.GetComponent<Rigidbody>().AddForce(shot.transform.forward * shotForce, ForceMode.Impulse);

            ShotgunShot pellet = shot.GetComponent<ShotgunShot>();
            if (pellet != null)
            {
                pellet.damage = damage;
            }
        }
    }
}
