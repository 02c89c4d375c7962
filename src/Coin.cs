/*
 * Handles a thrown coin that, once hit, relays the hit through other coins to a weak spot. Start
 * launches it forward and up with the player's velocity added, and Update spins it and adds a
 * slight extra fall. GetClosestTarget recurses: each coin passes the hit to the nearest other coin
 * it can see and removes that coin from the shared list, until none remain and the nearest visible
 * WeakSpot takes the damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Vector3 rotatX = Vector3.zero;
    private PlayerManager playerManager;

    [SerializeField] private Rigidbody rigidbody;
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip landingNoise;

    private void Start()
    {
        // 720 degrees per second about the x axis, since Update scales it by Time.deltaTime.
        rotatX.x = 720;
        playerManager = FindObjectOfType<PlayerManager>();
        rigidbody.AddForce(transform.forward * 5, ForceMode.Impulse);
        rigidbody.AddForce(transform.up * 3, ForceMode.Impulse);
        // Adding the player's velocity as an impulse makes the coin carry the thrower's motion.
        rigidbody.AddForce(playerManager.control.velocity, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotatX * Time.deltaTime);
        // Adds one hundredth of gravity to the vertical speed each second: with gravity.y at -9.81
        // that is about -0.098 per second, beyond any gravity the Rigidbody applies itself.
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, (rigidbody.velocity.y + (Physics.gravity.y / 100 * Time.deltaTime)), rigidbody.velocity.z);
    }

    /// <summary>
    /// positions is shared by the whole chain and gets each next coin's position, then the weak
    /// spot's. coins holds the coins not yet used; null starts a chain with every other coin in the
    /// scene.
    /// </summary>
    public void GetClosestTarget(List<Vector3> positions, float damage, GameObject instantiateOnHit = null, List<Coin> coins = null)
    {
        if (coins == null)
        {
            var allCoins = FindObjectsOfType<Coin>();
            coins = new List<Coin>();
            foreach (var item in allCoins)
            {
                if (item.gameObject != gameObject)
                {
                    coins.Add(item);
                }
            }
        }

        var raycasts = new List<RaycastHit>();

        Vector3 dir;
        RaycastHit hit;
        if (coins.Count > 0)
        {

            Coin closest = new Coin();
            foreach (var coin in coins)
            {
                dir = coin.transform.position - transform.position;
                var dirNormalized = dir.normalized;

                // A coin counts only if the ray's first hit is that coin, so a coin behind a wall
                // or another coin is skipped.
                if (Physics.Raycast(transform.position, dirNormalized, out hit))
                {
                    if (hit.collider.gameObject == coin.gameObject)
                    {
                        raycasts.Add(hit);
                    }
                }
            }

            var minDistance = Mathf.Infinity;
            foreach (var point in raycasts)
            {
                // Distance is measured to the ray's hit point, not to the coin's centre.
                if (Vector3.Distance(transform.position, point.point) < minDistance)
                {
                    closest = point.collider.gameObject.GetComponent<Coin>();

                    minDistance = Vector3.Distance(transform.position, point.point);
                }
            }
            if (closest != null)
            {
                positions.Add(closest.transform.position);
                // Removing the chosen coin before recursing keeps the chain from coming back to a
                // used coin.
                coins.Remove(closest);
                closest.GetClosestTarget(positions, damage,instantiateOnHit, coins);
            }
            else
            {
                // No other coin in sight: the hit goes on to the weak spots instead.
                coins.Clear();
                // With coins empty, this call on the same coin takes the weak-spot branch and
                // destroys this coin, so the return skips the bounce score.
                GetClosestTarget(positions, damage, instantiateOnHit, coins);
                return;
            }
            // Each coin that passes the hit on to another coin adds 40 bounce points.
            var score = 40f;
            var multiplierName = new List<string>();
            multiplierName.Add(" +Bounce\n");
            playerManager.AddScore(multiplierName, score);
        }
        else
        {
            var weakSpots = FindObjectsOfType<WeakSpot>();
            var closest = new WeakSpot();

            foreach (var weakSpot in weakSpots)
            {
                dir = weakSpot.transform.position - transform.position;
                var dirNormalized = dir.normalized;

                if (Physics.Raycast(transform.position, dirNormalized, out hit))
                {
                    if (hit.collider.gameObject == weakSpot.gameObject)
                    {
                        raycasts.Add(hit);
                    }
                }
            }

            var minDistance = Mathf.Infinity;
            foreach (var point in raycasts)
            {
                if (Vector3.Distance(transform.position, point.point) < minDistance)
                {
                    closest = point.collider.gameObject.GetComponent<WeakSpot>();

                    minDistance = Vector3.Distance(transform.position, point.point);
                }
            }
            if (closest != null)
            {
                positions.Add(closest.transform.position);
                if (instantiateOnHit != null)
                {
                    Instantiate(instantiateOnHit, closest.transform.position, Quaternion.identity);
                }

                closest.GotHit(damage);
            }
        }

        // Reached after the recursive call returns, so each coin removes itself once the rest of
        // its chain is resolved.
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        source.clip = landingNoise;
        source.Play();

        // The 0.125 second delay lets the landing clip start before the coin is removed.
        Destroy(this.gameObject, 0.125f);
    }
}
