using UnityEngine;

public class BodyPartManager : MonoBehaviour
{
    public float hp = 50;

    // Update is called once per frame
    void Update()
    {
        //the part breaks off once its hp runs out
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }
}
