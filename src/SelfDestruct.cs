using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public float destroyDelay;
    // Start is called before the first frame update
    void Start()
    {
        // Removal is scheduled once at Start, so later changes to destroyDelay have no effect.
        Destroy(gameObject, destroyDelay);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
