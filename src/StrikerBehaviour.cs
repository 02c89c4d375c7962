/*
 * Melee enemy that switches between NavMeshAgent movement and Rigidbody physics. While it has HP
 * and its agent is on the navmesh, coming within stoppingDistance + 0.5 of the player makes it
 * face them and trigger Punch. JumpForward hands control to physics and lunges forward. Touching
 * the player knocks it back and damages the player by 25.
 */
using UnityEngine;
using UnityEngine.AI;

public class StrikerBehaviour : MonoBehaviour
{
    [SerializeField]
    private EnemyManager manager;
    [SerializeField]
    private AudioSource sound;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private NavMeshAgent agent;
    [SerializeField]
    private Rigidbody rigid;
    [SerializeField]
    private CapsuleCollider capsuleCollider;

    private GameObject player;


    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerManager>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null && manager.GetHp()>0f)
        {
            //Navigate towards player
            if (agent.enabled && agent.isOnNavMesh)
            {
                // With a stoppingDistance of 2, the strike fires within 2.5 units and is triggered
                // again every frame the player stays in range.
                if (Vector3.Distance(player.transform.position, transform.position) < agent.stoppingDistance+.5f)
                {
                    //Look at the player
                    Vector3 lookDir = (player.transform.position - transform.position).normalized;
                    lookDir.y = 0;
                    transform.rotation = Quaternion.LookRotation(lookDir);
                    //Strike
                    Strike();
                }
            }

            //Prevent Rigidbody from getting crazy
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                // The agent stays off throughout the Attack state. Once that state ends and a ray
                // finds ground within 0.2 units below, control returns to the agent with a
                // kinematic rigidbody and the capsule disabled.
                agent.enabled = false;
            }
            else if (Physics.Raycast(transform.position, Vector3.down, .2f))
            {
                capsuleCollider.enabled = false;
                agent.enabled = true;
                rigid.isKinematic = true;
                rigid.useGravity = false;
            }
        }
    }

    public void Strike()
    {
        anim.SetTrigger("Punch");
    }

    public void JumpForward()
    {
        capsuleCollider.enabled = true;
        agent.enabled = false;
        rigid.isKinematic = false;
        rigid.useGravity = true;

        // The position terms cancel, leaving forward × 2 + up. Normalized, that is roughly 0.894
        // forward and 0.447 up, about 26.6° above horizontal, for a 10-unit impulse.
        Vector3 jump = (transform.position + transform.forward * 2 + Vector3.up - transform.position).normalized;
        rigid.AddForce(jump * 10, ForceMode.Impulse);
    }

    private void OnDrawGizmos()
    {
        Vector3 jump = (transform.position + transform.forward * 2+Vector3.up-transform.position).normalized;
        Gizmos.DrawLine(transform.position, transform.position + jump);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name.Contains("Player"))
        {
            // The position terms cancel, so this is the flattened reverse of forward: the striker
            // bounces straight back.
            Vector3 lookDir = (transform.position - transform.forward - transform.position).normalized;
            lookDir.y = 0;
            rigid.AddForce(lookDir * 10, ForceMode.Impulse);

            collision.collider.GetComponent<PlayerManager>().TakeDamage(25, true, 10f);
        }
    }
}
