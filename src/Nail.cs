/*
 * Drives a fired nail that homes on Magnet objects. While unparented, it faces along its velocity.
 * If any magnet exists, it is pulled toward the current magnet's NailTarget and moves on to the
 * next magnet in the array once within 2 units. On hitting an Enemy-layer object, it strips its
 * trail, collider and rigidbody, damages the EnemyManager above the hit, and parents itself to the
 * hit transform. While stuck it keeps cycling magnets by the enemy root's position. Otherwise a
 * coroutine destroys it after ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nail : MonoBehaviour
{
    public float damage = 0.19f;
    [SerializeField]
    private Rigidbody rigid;
    [SerializeField]
    private Collider collider;
    [Range(0, 500)]
    [SerializeField]
    private float pullForce;
    [SerializeField]
    private TrailRenderer trail;

    int currentMagnetTarget;
    Magnet currentMagnet;
    Magnet[] magnets;

    void Start()
    {
        // Started by name so OnCollisionEnter can cancel it with the same string.
        StartCoroutine("DestroyNail", 10f);

        if(collider == null)
        {
            collider = GetComponent<Collider>();
        }
        if(rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }
    }

    void Update()
    {
		if (transform.parent == null)
		{
			transform.rotation = Quaternion.LookRotation(rigid.velocity.normalized);
			// The magnet list is fetched again every frame, and the index is wrapped back to 0
			// against this fresh array's length when it advances.
			magnets = FindObjectsOfType<Magnet>();
			if (currentMagnet == null && magnets.Length > 0)
			{
				currentMagnetTarget = 0;
				currentMagnet = magnets[currentMagnetTarget];
			}
			else if (currentMagnet != null)
			{
				gameObject.layer = LayerMask.NameToLayer("Nail");
				// The pull grows with distance: with pullForce 10 and a target 5 units away, the
				// force is 10 × 9.81 × (5 × 2) = 981 toward the target, falling to 196.2 at 1
				// unit.
				rigid.AddForce((currentMagnet.NailTarget.transform.position - transform.position).normalized * (pullForce * 9.81f) * (Vector3.Distance(transform.position, currentMagnet.NailTarget.transform.position)*2), ForceMode.Force);
				rigid.AddForce(transform.forward.normalized * pullForce, ForceMode.Force);

				if (Vector3.Distance(transform.position, currentMagnet.NailTarget.transform.position) < 2.0f)
				{
					currentMagnetTarget++;
					if (currentMagnetTarget >= magnets.Length)
					{
						currentMagnetTarget = 0;
					}
					currentMagnet = magnets[currentMagnetTarget];
				}
			}
            else
            {
                // A nail with no magnet to home on reverts to the Player layer.
                gameObject.layer = LayerMask.NameToLayer("Player");
            }
		}
        else if (transform.parent.gameObject.layer == LayerMask.NameToLayer("Enemy"))
		{
			var t = transform.parent;
			// Climbs to the root so the magnet distance check uses the whole enemy's position
			// rather than the part the nail is stuck in.
			while (t.parent != null)
			{
				t = t.parent;
			}
			magnets = FindObjectsOfType<Magnet>();
			if (currentMagnet == null && magnets.Length > 0)
			{
				currentMagnetTarget = 0;
				currentMagnet = magnets[currentMagnetTarget];
			}
			else if (currentMagnet != null)
			{
				if (Vector3.Distance(t.transform.position, currentMagnet.transform.position) < 1f)
				{
					currentMagnetTarget++;
					if (currentMagnetTarget >= magnets.Length)
					{
						currentMagnetTarget = 0;
					}
					currentMagnet = magnets[currentMagnetTarget];
				}
			}
		}
	}

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            StopCoroutine("DestroyNail");
            Destroy(trail);
            Destroy(collider);
            Destroy(rigid);

            EnemyManager enemy = collision.gameObject.GetComponentInParent<EnemyManager>();
            if(enemy != null)
            {
                // Enemies whose name contains Malicious Face take double damage.
                if (enemy.transform.name.Contains("Malicious Face"))
                    enemy.TakeDamage(transform.position, damage * 2);
                else
                    enemy.TakeDamage(transform.position, damage);
            }

            // Destroy is deferred to the end of the frame, so the collider's bounds can still be
            // read here. This line pushes the nail half its length deeper before it is parented.
            transform.position += transform.forward * (collider.bounds.size.z / 2);
            transform.parent = collision.transform;
        }
    }

    IEnumerator DestroyNail(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
