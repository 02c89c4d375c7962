using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPos : MonoBehaviour
{
    public PlayerManager player;
    public GameObject playerAtStart;
    [SerializeField]
    private GameObject playerPrefab;
    // Start is called before the first frame update
    void Awake()
    {
        player = FindObjectOfType<PlayerManager>();

        if (player == null)
        {
            player = Instantiate(playerPrefab, transform.position, transform.rotation).GetComponent<PlayerManager>();
            player.LoadPlayer();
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
