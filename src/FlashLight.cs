using UnityEngine;

public class FlashLight : MonoBehaviour
{
    public GameObject flashLight;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            // Toggles only the object's own active flag. If a parent is inactive, the light stays
            // off.
            flashLight.SetActive(!flashLight.activeSelf);
        }
    }
}
