/*
 * Each frame, a raycast of up to 1 unit along the plate's up direction decides whether the plate
 * is pressed, and that sets the linked door's opening flag and the plate's "Down" animation.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    public Door toOpen;
    public Animator anim;
    private bool down;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if(Physics.Raycast(transform.position, transform.up, out hit, 1))
        {
            // Only an object tagged "Boite" presses the plate, and removing it closes the door
            // again on the next frame.
            if(hit.collider.gameObject.tag == "Boite")
            {
                down = true;
                toOpen.opening = true;
            }
            else
            {
                down = false;
                toOpen.opening = false;
            }
        }
        else
        {
            down = false;
            toOpen.opening = false;
        }
        anim.SetBool("Down", down);
    }
}
