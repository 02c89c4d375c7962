/*
 * Right-click burst weapon with a charge meter from 0 to 100 that refills at 25 per second. A
 * burst needs at least 50 charge and costs 50. It then fires one nail per frame for 57 frames,
 * each with up to one degree of random pitch and yaw, a muzzle flash and camera shake. The regular
 * Gun script is disabled while a burst runs.
 */
using UnityEngine;

public class OverHeatBurst : MonoBehaviour
{
    [SerializeField]
    private GameObject nailPrefab;
    [SerializeField]
    private Transform cannonEnd;
    [SerializeField]
    private GameObject MuzzleFlash;
    [SerializeField]
    private Gun gunScript;

    private float chargeLevel = 100;
    private PlayerManager playerManager;

    [HideInInspector]
    public bool isShooting = false;
    private int shotFired;
    // Start is called before the first frame update
    void Start()
    {
        playerManager = GetComponentInParent<PlayerManager>();
    }

    // Update is called once per frame
    void Update()
    {
        gunScript.enabled = !isShooting;
        chargeLevel += Time.deltaTime * 25f;
        if (chargeLevel > 100)
        { chargeLevel = 100; }
        if (Input.GetMouseButtonDown(1) && chargeLevel >= 50 && !isShooting)
        {
            shotFired = 0;
            isShooting = true;
            chargeLevel -= 50;
        }
        // Shots are counted per frame rather than per second, so at 60 fps the 57-shot burst lasts
        // just under one second.
        if (isShooting && shotFired < 57)
        {
            playerManager.shakyCam(Time.deltaTime, 25);
            shotFired++;
            Instantiate(MuzzleFlash, cannonEnd);
            GameObject shot = Instantiate(nailPrefab, cannonEnd.position, Quaternion.Euler(transform.rotation.eulerAngles.x + Random.Range(1f, -1f), transform.rotation.eulerAngles.y + Random.Range(1f, -1f), transform.rotation.eulerAngles.z));

            shot.GetComponent<Rigidbody>().AddForce(shot.transform.forward * 80, ForceMode.Impulse);
        }
        else
        {
            if (shotFired >= 57)
            {
                isShooting = false;
            }
        }
    }
}
