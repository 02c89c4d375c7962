using UnityEngine;

/// <summary>
/// Keeps the main camera's x equal to the target's. y and z are left as they are. Start does the
/// same so the first frame is aligned.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        var cameraPosition = Camera.main.transform.position;
        cameraPosition.x = target.position.x;

        Camera.main.transform.position = cameraPosition;
    }

    // Update is called once per frame
    void Update()
    {
        var cameraPosition = Camera.main.transform.position;
        cameraPosition.x = target.position.x;

        Camera.main.transform.position = cameraPosition;
    }
}
