/*
 * Handles scene changes from menu calls and from a trigger volume, and each path first restores
 * normal time. Each path either destroys the found player or resets it: going to scene 0 destroys
 * it, and any other target resets its level values. It also clears saved preferences while keeping
 * the audio and mouse settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class SceneChanger : MonoBehaviour
{
    [SerializeField] int toload;
    [SerializeField] PlayerManager player;

    private void Start()
    {
        // Whatever was assigned in the Inspector is replaced by the PlayerManager found in the
        // scene.
        player = FindObjectOfType<PlayerManager>();
    }

    //change la scene
    public void ChangeScene(int sceneID)
    {
        Time.timeScale = 1;
        if(sceneID == 0 && player != null)
        {
            Destroy(player.gameObject);
        }
        else if(player != null)
        {
            player.ResetValues();
        }
        SceneManager.LoadScene(sceneID);
    }

    public void LoadNextScene()
    {
        Time.timeScale = 1;
        // The toload field decides whether the player is destroyed, but the scene loaded is always
        // the next build index.
        if (toload == 0 && player != null)
        {
            Destroy(player.gameObject);
        }
        else if(player != null)
        {
            player.ResetValues();
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void EndApp()
    {
        Application.Quit();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Time.timeScale = 1;
            if (toload == 0 && player != null)
            {
                Destroy(player.gameObject);
            }
            else if (player != null)
            {
                player.ResetValues();
            }
            SceneManager.LoadScene(toload);
        }
    }

    public void DeletePlayerPrefs()
    {
        // The three settings are read first, with a default of 100, and written back after
        // DeleteAll so they survive.
        float mastSound = PlayerPrefs.GetFloat("MasterSound", 100);
        float musicSound = PlayerPrefs.GetFloat("MusicSound", 100);
        float mouseSens = PlayerPrefs.GetFloat("Mouse Sensi", 100);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("MasterSound", mastSound);
        PlayerPrefs.SetFloat("MusicSound", musicSound);
        PlayerPrefs.SetFloat("Mouse Sensi", mouseSens);
        if(File.Exists(Application.dataPath + "/playerSave.txt"))
        {
            // The save file is emptied rather than deleted, so LoadPlayer finds it but parses
            // nothing from it.
            File.WriteAllText(Application.dataPath + "/playerSave.txt", "");
        }
    }

    public void ResumeTime()
    {
        Time.timeScale = 1;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
