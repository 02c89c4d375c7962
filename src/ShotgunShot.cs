/*
 * Projectile that lives at most three seconds and damages the EnemyManager above any Enemy-layer
 * object it hits. It is destroyed on any contact except Room-layer geometry.
 */
using UnityEngine;

public class ShotgunShot : MonoBehaviour
{
    public float damage;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, 3f);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.collider.name);
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            EnemyManager enemy = collision.gameObject.GetComponentInParent<EnemyManager>();
            if (enemy != null)
            {
                enemy.TakeDamage(transform.position, damage);
            }
        }

        if(collision.gameObject.layer != LayerMask.NameToLayer("Room"))
        {
            Destroy(gameObject);
        }
    }
}
