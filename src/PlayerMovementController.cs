using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gravity, walking, jumping, dash, slide and slam. Only one of dash, slide and slam drives
/// movement at a time.
/// </summary>
public class PlayerMovementController : MonoBehaviour
{
    //Storing variable
    private bool isDashing;
    private bool isSliding;
    private bool isSlamming;
    //target
    [SerializeField] Transform playerTransform;
    //controller
    public CharacterController controller;
    [SerializeField] float jumpForce;
    [SerializeField] float speed;
    //player manager
    [SerializeField] PlayerManager manager;
    //slam prefab
    [SerializeField] GameObject slamPrefab;
    //anim
    [SerializeField] Animator anim;
    //feetpos
    [SerializeField] Transform feetPos;
    //sound
    [SerializeField] AudioSource footSounds;
    [SerializeField] AudioClip slamSound;
    [SerializeField] AudioClip jumpSound;
    [SerializeField] AudioClip landingSound;
    [SerializeField] AudioClip footStepSound;

    private float dashTimer;
    private float slideSlowdown = 0;
    private bool isGrounded = true;

    private Vector3 currentVelocityY;
    private Vector3 oldPos;
    private Vector3 dashDir;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs even when dead, so the body keeps falling. Walking input is gated inside.
        MovementManaging();
        if(manager.hp > 0)
        {
            GroundDetection();
            DashManager();
            SlideManager();
            SlamManager();
            //rotation
            playerRotation();
        }
        // Stored after every move. Dash and slide directions come from this frame-to-frame
        // displacement.
        oldPos = transform.position;

    }

    //Ground detection for gravity
    private void GroundDetection()
    {
        // The Room and Player layers are left out, so the player's own collider and room volumes
        // never count as ground or ceiling.
        int layerMask = 1 << LayerMask.NameToLayer("Room") | 1 << LayerMask.NameToLayer("Player");
        layerMask = ~layerMask;

        // Ground is any collider within 80% of the controller radius at the feet, the same sphere
        // drawn as the gizmo.
        if (Physics.OverlapSphere(feetPos.position, controller.radius * .8f, layerMask).Length != 0)
        {
            if(!isGrounded)
            {
                isGrounded = true;
                // The landing sound plays only when falling faster than half of 9.81, about 4.9
                // per second.
                if(currentVelocityY.y < -9.81f/2)
                {
                    footSounds.clip = landingSound;
                    footSounds.pitch = 1;
                    footSounds.Play();
                }
            }
            
            // Upward speed is kept, so a jump started this frame survives the ground check.
            if(currentVelocityY.y <= 0)
            {
                currentVelocityY.y = 0;
            }
        }
        else
        {
            isGrounded = false;
        }
        //head check
        if (Physics.Raycast(transform.position, Vector3.up, controller.height/2+.1f, layerMask))
        {
            currentVelocityY.y = 0;
        }
    }

    //basic movement and velocity of the player
    private void MovementManaging()
    {
        // Gravity builds up every frame. GroundDetection zeroes it on the ground.
        currentVelocityY += Physics.gravity * Time.deltaTime;

        //jumping
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded && manager.hp > 0)
        {
            currentVelocityY = Vector3.up * jumpForce;
            footSounds.clip = jumpSound;
            footSounds.pitch = 1;
            footSounds.Play();
        }

        // Si le joueur ne dash pas/slide/slam et ne s'est pas fait tuer
        if (!isDashing && !isSliding && !isSlamming)
        {
            controller.Move(currentVelocityY * Time.deltaTime);
            if (manager.hp > 0)
            {
                controller.Move(transform.right * Input.GetAxis("Horizontal") * speed * Time.deltaTime);
                controller.Move(transform.forward * Input.GetAxis("Vertical") * speed * Time.deltaTime);

                if (!footSounds.isPlaying &&
                    (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                    && isGrounded)
                {
                    footSounds.clip = footStepSound;
                    footSounds.pitch = Random.Range(0.9f, 1.1f);
                    footSounds.Play();
                }

            }
        }
        //si il slide
        else if(isSliding)
        {
            // While sliding, walking input is ignored and vertical velocity is applied four times
            // over.
            controller.Move(currentVelocityY * Time.deltaTime * 4);
        }
        else if (isSlamming)
        {
            // A slam falls at a fixed 4× walk speed instead of using gravity.
            controller.Move(-Vector3.up * speed * 4 * Time.deltaTime);
        }
    }

    // Manage the player dash mechanic
    private void DashManager()
    {
        //dash
        if (Input.GetKeyDown(KeyCode.LeftShift) && manager.stamina >= 33 && !isDashing && !isSliding)
        {
            dashDir = (transform.position - oldPos).normalized;
            dashDir.y = 0;
            if (dashDir.x != 0 || dashDir.z != 0)
            {
                isDashing = true;
                // Lasts 0.5 s at 4× walk speed.
                dashTimer = .5f;
                manager.stamina -= 33;
            }
        }
        else if (isDashing)
        {
            controller.Move(dashDir * Time.deltaTime * speed * 4);
            dashTimer -= Time.deltaTime;
            if (dashTimer <= 0)
            {
                isDashing = false;
                dashDir = Vector3.zero;
            }
        }
    }

    // Manage the player slide mechanic
    private void SlideManager()
    {
        // Active l'anim du slide si il slide
        anim.SetBool("IsSliding", isSliding);

        //slide
        if (Input.GetKeyDown(KeyCode.LeftControl) && !isDashing && !isSliding && isGrounded && Vector3.Distance(oldPos, transform.position) / Time.deltaTime > 5)
        {
            dashDir = (transform.position - oldPos).normalized;
            dashDir.y = 0;
            isSliding = true;
            slideSlowdown = 1;
        }
        if (isSliding)
        {
            controller.Move(dashDir * slideSlowdown * (speed * 2) * Time.deltaTime);
            // Slide speed starts at 2× walk and loses half of it each second.
            slideSlowdown -= Time.deltaTime/2;
        }

        // Arrete le slide si la touche est relachee ou si Vector3.Distance(oldPos, transform.position) / Time.deltaTime est inferieur ou egal a 1
        if(Input.GetKeyUp(KeyCode.LeftControl) || Vector3.Distance(oldPos, transform.position) / Time.deltaTime <= 1 && isSliding)
        {
            isSliding = false;
        }
    }

    // Manage the player slam mechanic
    private void SlamManager()
    {
        // Active le slam si le joueur est en l'air
        if (Input.GetKeyDown(KeyCode.LeftControl) && !isDashing && !isGrounded)
        {
            isSlamming = true;
            currentVelocityY = Vector3.zero;
        }
        if (isSlamming && isGrounded)
        {
            isSlamming = false;
            // The shockwave needs Ctrl still held on landing and 66 stamina. Otherwise the landing
            // is plain.
            if (Input.GetKey(KeyCode.LeftControl) && manager.stamina >= 66)
            {
                manager.stamina -= 66;
                // Recupere les collider a proximite
                Collider[] hit = Physics.OverlapSphere(transform.position, 4);
                // cree l'objet du slam
                GameObject slamEffect = Instantiate(slamPrefab, transform.position, transform.rotation);
                footSounds.clip = slamSound;
                footSounds.pitch = 1;
                footSounds.Play();
 
                Destroy(slamEffect, 3);

                // An enemy with several colliders is damaged and scored only once.
                List<EnemyManager> allEnemiesHit = new List<EnemyManager>();

                // Pour chaque coliider touche on le bouge et on inflige les degats aux ennemis (pour eviter que
                // l'ennemi infligent degat a chaque collider touche une liste est créée.
                foreach (Collider thing in hit)
                {
                    EnemyManager enemyIsHit = thing.gameObject.GetComponentInParent<EnemyManager>();
                    Rigidbody thingRb = thing.gameObject.GetComponent<Rigidbody>();
                    Vector3 dir = (thing.transform.position - transform.position).normalized;

                    if (enemyIsHit != null && !allEnemiesHit.Contains(enemyIsHit))
                    {
                        allEnemiesHit.Add(enemyIsHit);
                    }

                    if (thingRb != null)
                    {
                        // Every rigidbody within 4 units is pushed away, enemy or not.
                        thingRb.AddForce(dir * 40, ForceMode.Impulse);
                    }
                }
                foreach (EnemyManager enemy in allEnemiesHit)
                {
                    // Each enemy takes 2 damage. 30 points are awarded only when givePoints is
                    // set.
                    enemy.TakeDamage(enemy.transform.position, 2);
                    float score = 30;
                    List<string> texts = new List<string>();
                    texts.Add("Shockwave\n");
                    if(enemy.givePoints)
                    {
                        manager.AddScore(texts, score);
                    }
                }
            }
        }
    }

    // Manage the player camera
    private void playerRotation()
    {
        playerTransform.Rotate(0, Input.GetAxis("Mouse X") * Time.deltaTime * PlayerPrefs.GetFloat("Mouse Sensi", 100), 0);
    }

    // Si le joueur slam sur un ennemi, declenche l'onde de choc
    private void OnControllerColliderHit(ControllerColliderHit collision)
    {
        if (collision.collider.gameObject.GetComponent<EnemyManager>() != null && isSlamming && Input.GetKey(KeyCode.LeftControl) && manager.stamina >= 66)
        {
            manager.stamina -= 66;
            // Recupere les collider a proximite
            Collider[] hit = Physics.OverlapSphere(transform.position, 4);
            // cree l'objet du slam
            GameObject slamEffect = Instantiate(slamPrefab, transform.position, transform.rotation);
            Destroy(slamEffect, 3);

            List<EnemyManager> allEnemiesHit = new List<EnemyManager>();

            // Pour chaque coliider touche on le bouge et on inflige les degats aux ennemis (pour eviter que
            // l'ennemi infligent degat a chaque collider touche une liste est créée.
            foreach (Collider thing in hit)
            {
                EnemyManager enemyIsHit = thing.gameObject.GetComponentInParent<EnemyManager>();
                Rigidbody thingRb = thing.gameObject.GetComponent<Rigidbody>();
                Vector3 dir = (thing.transform.position - transform.position).normalized;

                if (enemyIsHit != null && !allEnemiesHit.Contains(enemyIsHit))
                {
                    allEnemiesHit.Add(enemyIsHit);
                }

                if (thingRb != null)
                {
                    thingRb.AddForce(dir * 40, ForceMode.Impulse);
                }
            }
            foreach (EnemyManager enemy in allEnemiesHit)
            {
                enemy.TakeDamage(enemy.transform.position, 2);
                float score = 30;
                List<string> texts = new List<string>();
                texts.Add("Shockwave\n");
                if (enemy.givePoints)
                {
                    manager.AddScore(texts, score);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(feetPos.position, controller.radius * .8f);
    }

}
