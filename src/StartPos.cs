/*
 * Makes sure a PlayerManager exists when the scene loads. If none is found, one is spawned from
 * the prefab and its saved state is loaded. A player whose checkpoint is 0 is placed at this
 * object's position and rotation. Each frame, if the player is gone, the active scene reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPos : MonoBehaviour
{
    public PlayerManager player;
    public GameObject playerAtStart;
    [SerializeField]
    private GameObject playerPrefab;
    // Awake runs at scene load, before any Start
    void Awake()
    {
        player = FindObjectOfType<PlayerManager>();

        if (player == null)
        {
            player = Instantiate(playerPrefab, transform.position, transform.rotation).GetComponent<PlayerManager>();
            player.LoadPlayer();
            // Only checkpoint 0 uses this spawn point; other checkpoints keep whatever pose
            // LoadPlayer gave.
            if (player.currentCeckpoint==0)
            {
                player.transform.position = transform.position;
                player.transform.rotation = transform.rotation;
            }
        }
    }

    public void Update()
    {
        if (player == null)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
