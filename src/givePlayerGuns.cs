/*
 * Pickup trigger that acts on the first Player-tagged entry. It hands gunTogive to the
 * PlayerManager through GunReady and destroys the pedestal and the display gun. gunGiven stops any
 * later entry from repeating this.
 */
using UnityEngine;

public class givePlayerGuns : MonoBehaviour
{
    private PlayerManager manager;
    [SerializeField]
    private GameObject pedestal;
    [SerializeField]
    private GameObject gunTogive;
    [SerializeField]
    private GameObject gun;
    private bool gunGiven;

    void Start()
    {
        manager = FindObjectOfType<PlayerManager>();
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !gunGiven)
        {
            gunGiven = true;
            manager.GunReady(gunTogive);
            Destroy(pedestal);
            Destroy(gun);
        }
    }
}
