using UnityEngine;

/// <summary>
/// Empty component with no state or behaviour.
/// </summary>
public class PlayerPrefsStockage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
