/*
 * While the player is within 3 units, plays shop music and shows the prompt. Holding F frees the
 * cursor, freezes time and plays the Open animation. Moving away stops the music and hides the
 * prompt.
 */
using UnityEngine;

public class OpenShop : MonoBehaviour
{
    [SerializeField]
    Animator anim;
    [SerializeField]
    GameObject textOpen;
    GameObject player;
    [SerializeField]
    AudioSource shopMusic;
    void Start()
    {
        player = FindObjectOfType<PlayerManager>().gameObject;
    }

    /// <summary>
    /// Once timeScale is 0, FixedUpdate stops running, so this check pauses while the shop is open
    /// until time resumes.
    /// </summary>
    private void FixedUpdate()
    {
        if (Vector3.Distance(player.transform.position, transform.position) < 3)
        {
            if(!shopMusic.isPlaying)
            {
                shopMusic.Play();
            }
            textOpen.SetActive(true);
            if (Input.GetKey(KeyCode.F))
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                textOpen.SetActive(false);
                Time.timeScale = 0;
                anim.Play("Open");
            }
        }
        else
        {
            shopMusic.Stop();
            textOpen.SetActive(false);
        }
    }
}
