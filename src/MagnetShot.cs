/*
 * Right-clicking casts a ray from the main camera and spawns a magnet prefab at the hit point,
 * using the weapon's current rotation. The ray ignores the Room layer and this object's own layer,
 * and hits named with Plank spawn nothing. Each Magnet destroys itself ten seconds after it
 * starts.
 */
using UnityEngine;
using System.Linq;

public class Magnet : MonoBehaviour
{
	public Transform NailTarget;

	private void Start()
	{
		Destroy(gameObject, 10f);
	}

	void Update()
	{
	}
}

public class MagnetShot : MonoBehaviour
{
	[SerializeField]
	private GameObject prefabMagnet;
	[SerializeField]
	private Transform cannonEnd;
	[SerializeField]
	private float damage;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(1))
		{
			ShootMagnet();
		}
	}

	void ShootMagnet()
	{
		RaycastHit hit;

		int mask = 1 << LayerMask.NameToLayer("Room") | 1 << gameObject.layer;
		// Inverting turns the two-bit mask into every layer except Room and this one.
		mask = ~mask;
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity, mask))
		{
            if (hit.collider.name.Contains("Plank"))
                return;
			Instantiate(prefabMagnet, hit.point, Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
		}
	}
}
