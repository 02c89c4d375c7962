/*
 * Tracks an enemy's health, chases the player on the NavMesh while alive and turns the body into a
 * physics ragdoll on death. Start records the agent speed and makes every rigidbody kinematic so
 * the animator drives the body. TakeDamage only lowers hp, so death is handled on the next Update,
 * once, through the killed flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyManager : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private float hp = 50;
    [SerializeField] private float deathTimer = 10;
    [SerializeField] private GameObject BloodDrop;
    [SerializeField] private AudioSource sound;
    [SerializeField] private GameObject deathParticle;
    [SerializeField] private Rigidbody rigid;

    private List<Collider> ragdollParts = new List<Collider>();
    private List<Rigidbody> ragdollRigid = new List<Rigidbody>();

    public NavMeshAgent agent;

    /// <summary>
    /// Set by an explosion so one blast can't damage this enemy twice through several colliders;
    /// cleared every frame while alive.
    /// </summary>
    [HideInInspector]public bool blownUp = false;

    public bool givePoints = true;

    private Vector3 oldPos = Vector3.zero;

    [HideInInspector] public bool killed;

    [System.NonSerialized] public float agentBaseSpeed;
    
    private GameObject playerObject;

    void Awake()
    {

    }

    void Start()
    {
        playerObject = GameObject.FindGameObjectWithTag("Player");
        oldPos = transform.position;
		if (agent != null)
		{
            agentBaseSpeed = agent.speed;
		}

        SetRagdollParts();
    }

    // Update is called once per frame
    void Update()
    {
        // killed lets this block run on one frame only, though hp stays at or below zero.
        if (hp <= 0 && !killed)
        {
            killed = true;

            if (agent != null)
			{
                agent.enabled = false;
			}

            transform.parent = null;
            Destroy(Instantiate(deathParticle, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))), 5);

            var player = playerObject.GetComponent<PlayerManager>();

			if (gameObject.tag == "Enemy")
            {
                // A living player within 4 units of the kill regains 30 hp.
                if (Vector3.Distance(player.transform.position, transform.position) < 4 && player.hp > 0)
                {
                    player.hp += 30;
                }
			}

			if (gameObject.tag == "Enemy")
            {
                TurnOnRagdoll();
                Destroy(gameObject, deathTimer);
            }
            else
            {
                Destroy(gameObject, deathTimer);
            }
		}
		else if (hp > 0 && playerObject != null)
        {
            blownUp = false;

			if (agent != null && agent.isOnNavMesh)
			{
                NavMeshHit dest;
                
                // Picks the NavMesh point within 2 units of the player on any area (-1); if none
                // is found the old destination stays.
                if (NavMesh.SamplePosition(playerObject.transform.position, out dest, 2, -1))
                {
                    agent.SetDestination(dest.position);
                }
            }
			else if (gameObject.tag == "Enemy")
			{
                // An enemy off the NavMesh loses its agent and collapses as a ragdoll.
                if (agent != null && agent.enabled)
                {
                    agent.enabled = false;
                    TurnOnRagdoll();
                }
            }

			// Skipping zero deltaTime avoids dividing by zero while paused; moving 0.1 units in
			// 0.02 seconds sends 5.
			if (anim != null && Time.deltaTime > 0)
			{
                anim.SetFloat("MoveSpeed", Vector3.Distance(oldPos, transform.position) / Time.deltaTime);
            }
			oldPos = transform.position;
		}
    }

    void SetRagdollParts()
    {
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();

        ragdollParts.Clear();
        ragdollRigid.Clear();

        foreach (Collider col in colliders)
        {
            // The root's own collider is left out of the ragdoll parts.
            if (col.gameObject != gameObject)
            {
                col.isTrigger = false;
                ragdollParts.Add(col);
            }
        }

        foreach (Rigidbody rig in rigids)
        {
            // GetComponentsInChildren also returns a rigidbody on the root object itself.
            rig.isKinematic = true;
            rig.useGravity = false;
            ragdollRigid.Add(rig);
        }
    }

    public void TurnOnRagdoll()
    {
		anim.enabled = false;
		CharacterJoint[] joints = gameObject.GetComponentsInChildren<CharacterJoint>();
        foreach (var item in ragdollParts)
		{
            item.isTrigger = false;
            Destroy(item,10f);
		}

		foreach (var item in joints)
		{
			Destroy(item, 10f);
		}

		foreach (var item in ragdollRigid)
        {
            // The DeadEnemy layer, and removing colliders, joints and rigidbodies after 10
            // seconds, leave the corpse as scenery.
            item.gameObject.layer = LayerMask.NameToLayer("DeadEnemy");
            item.isKinematic = false;
            item.useGravity = true;
            Destroy(item, 10f);
        }
        // Runs after the loop, so gravity stays off for rigid even if it is one of the ragdoll
        // rigidbodies.
        rigid.useGravity = false;
    }

    public void TakeDamage(Vector3 hitPos, float damage)
    {
        if (BloodDrop != null)
        {
            Instantiate(BloodDrop, hitPos, Quaternion.identity);
        }

        hp -= damage;
    }

    public float GetHp()
    {
        return hp;
    }
}
