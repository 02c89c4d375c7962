using UnityEngine;

public class EnemyDetection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Called every physics step for each collider that stays in this trigger.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {

        var dir = other.transform.position - transform.position;
		var dirNormalized = dir.normalized;
		RaycastHit hit;

        if (other.tag == "Enemy" && Physics.Raycast(transform.position, dirNormalized, out hit, Mathf.Infinity, 9))
		{
            // The enemy counts as seen only when the ray's first hit is that enemy's own collider,
            // so walls block detection.
            if (other.gameObject == hit.collider.gameObject)
			{
                EnemyManager temp = other.GetComponentInParent<EnemyManager>();
            }
		}
    }
}
