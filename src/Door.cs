using UnityEngine;

public class Door : MonoBehaviour
{
    public Animator anim;
    public bool opening;

    // Start is called before the first frame update
    void Start()
    {
        opening = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is only passed on once the current state on layer 0 has played through at least
        // once.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            anim.SetBool("Found", opening);
        }
    }
}
