/*
 * P toggles the pause screen, but only while the player's hp is above zero. Pausing sets timeScale
 * to 0 and frees the cursor; unpausing reverses both. ResumeTime restores time and the cursor
 * without hiding the screen.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    [SerializeField]
    GameObject pauseScreen;
    [SerializeField]
    PlayerManager manager;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.P) && manager.hp > 0)
        {
            pauseScreen.SetActive(!pauseScreen.activeSelf);
            if(pauseScreen.activeSelf)
            {
                Time.timeScale = 0;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Time.timeScale = 1;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }

    public void ResumeTime()
    {
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
