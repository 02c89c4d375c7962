/*
 * Enemy behaviour that turns toward the player at 45 degrees per second while its EnemyManager
 * reports health left. At zero health it drops the animator and hands the body to physics so it
 * falls. Shoot fires a projectile prefab along its facing. StartBigShot spawns a two-second charge
 * effect at the mouth. BigShot fires an instant raycast beam drawn with the line renderer, which
 * Update fades out each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MalicousFaceBehaviour : MonoBehaviour
{
    private PlayerManager target;
    [SerializeField]
    private GameObject projectilePrefab;
    [SerializeField]
    private GameObject explosionPrefab;
    [SerializeField]
    private LineRenderer lineRenderer;
    [SerializeField]
    private GameObject chargeShot;
    [SerializeField]
    private GameObject mouth;
    [SerializeField]
    private Rigidbody rigid;
    [SerializeField]
    private EnemyManager manager;
    [SerializeField]
    private Animator anim;


    void Start()
    {
      target = FindObjectOfType<PlayerManager>();
    }

    void Update()
    {
        if(manager.GetHp() > 0f)
        {
            Quaternion lookRotation = Quaternion.LookRotation((target.gameObject.transform.position - transform.position).normalized);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, 45 * Time.deltaTime);
        }
        else
        {
            // Turning off the animator and kinematic mode lets gravity and physics move the dead
            // body instead of animation.
            anim.enabled = false;
            rigid.isKinematic = false;
            rigid.useGravity = true;
        }
        // At 0.7 per second, a beam set to width 0.7 in BigShot disappears after one second. The
        // clamp stops the width from going negative.
        lineRenderer.startWidth -= Time.deltaTime * 0.7f;
        lineRenderer.endWidth -= Time.deltaTime * 0.7f;
        if (lineRenderer.startWidth <= 0)
        {
            lineRenderer.startWidth = 0; 
            lineRenderer.endWidth = 0;
        }
    }

    public void Shoot()
    {
        Instantiate(projectilePrefab, transform.position, transform.rotation);
    }

    public void BigShot()
    {
        lineRenderer.startWidth = 0.7f;
        lineRenderer.endWidth = 0.7f;
        Ray ray = new Ray(transform.position, transform.forward);
        // The inverted mask makes the ray ignore the Room layer and this enemy's own layer. For
        // example, with Room on 8 and self on 9, bits 256 and 512 are cleared and every other
        // layer can be hit. If the ray hits nothing, no beam is drawn.
        int layerMask = (1 << LayerMask.NameToLayer("Room")) | (1 << gameObject.layer);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~layerMask))
        {
            Coin coin = hit.collider.GetComponent<Coin>();
            if (coin != null)
            {
                List<Vector3> positions = new List<Vector3> ();
                positions.Add(transform.position); positions.Add(hit.point);
                // positionCount is read from the list after this call, so any points added there
                // become part of the drawn beam.
                coin.GetClosestTarget(positions,50,explosionPrefab);
                lineRenderer.positionCount = positions.Count;
                lineRenderer.SetPositions(positions.ToArray());
                List<string> Stats = new List<string>();
                Stats.Add("CHARGEBACK");
                // Hitting a coin counts as a chargeback and awards the player 600 points with no
                // damage.
                target.AddScore(Stats, 600);
            }
            else
            {
                lineRenderer.positionCount = 2;
                lineRenderer.SetPositions(new Vector3[2] { transform.position, hit.point });
                // Splash damage: the player takes 50 if they stand within 4 units of the impact
                // point, even without being struck directly.
                if (Vector3.Distance(target.transform.position, hit.point) <= 4f)
                {
                    target.TakeDamage(50);
                }
                Instantiate(explosionPrefab, hit.point, Quaternion.identity);
            }
            
        }
    }

    public void StartBigShot()
    {
        // Parented to the mouth and reset to local zero, so the effect follows the head while
        // charging.
        GameObject chShot = Instantiate(chargeShot, mouth.transform);
        chShot.transform.localPosition = Vector3.zero;
        Destroy(chShot, 2f);
    }

    public void AnimTricks()
    {

    }

    private void OnDrawGizmos()
    {
        // This works out to transform.forward normalized, giving a one-unit facing line in the
        // scene view.
        Vector3 dir = (transform.position + transform.forward - transform.position).normalized;
        Gizmos.DrawLine(transform.position, transform.position + dir);
    }
}
