/*
 * Charge-and-release shot on the right mouse button. Pressing while the Animator's base layer is
 * in Idle starts charging and plays the charge clip. Holding builds charge up to chargeTime.
 * Releasing fires a core projectile whose impulse and camera shake scale with the charge fraction.
 * The Gun component stays disabled for as long as charging lasts.
 */
using UnityEngine;

public class ShootCore : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private GameObject corePrefab;
    [SerializeField]
    private Transform cannonEnd;
    [SerializeField]
    private float maxDmg;
    [SerializeField]
    private float chargeTime = 0.932f;
    
    [SerializeField]
    private Gun gun;

    [SerializeField]
    private AudioSource gunSource;
    [SerializeField]
    private AudioClip gunSound;
    [SerializeField]
    private AudioClip chargeSound;
    [SerializeField]
    private AudioClip maxChargeGunSound;

    private PlayerManager playerManager;
    private float charge;
    private bool isCharging;

    void Start()
    {
        playerManager = GetComponentInParent<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle")&&!isCharging)
            {
                charge = 0;
                isCharging = true;

                gunSource.loop = false;
                gunSource.clip = chargeSound;
                gunSource.Play();
            }
        }
        if(isCharging)
        {
            // When the non-looping charge clip finishes, the looping max-charge clip takes over
            // until release.
            if(!gunSource.isPlaying)
            {
                gunSource.clip = maxChargeGunSound;
                gunSource.loop = true;
                gunSource.Play();
            }
            charge += Time.deltaTime;
            charge = Mathf.Clamp(charge, 0, chargeTime);
        }

        if (Input.GetMouseButtonUp(1)&&isCharging)
        {
            shoot();
            //play shooting animation
            anim.Play("CoreShoot");
        }

        gun.enabled = !isCharging;
    }

    private void shoot()
    {
        isCharging = false;

        gunSource.loop = false;
        gunSource.clip = gunSound;
        gunSource.Play();

        // Lerp(0, 1, t) clamps t to the range 0 to 1. With chargeTime 0.932, a 0.466 s hold gives
        // 0.5, so shake strength is 25 and impulse is 50. A full hold gives 50 and 100.
        playerManager.shakyCam(1,50* Mathf.Lerp(0, 1, charge / chargeTime));
        GameObject shot = Instantiate(corePrefab, cannonEnd.position, Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
        shot.GetComponent<Rigidbody>().AddForce(shot.transform.forward * 100 * Mathf.Lerp(0, 1, charge / chargeTime), ForceMode.Impulse);
        // Damage is maxDmg however long the charge was; only speed and shake scale with it.
        shot.GetComponent<ShotgunCore>().damage = maxDmg;
        shot.layer = gameObject.layer;
    }
}
