using UnityEngine;
using UnityEngine.UI;
public class UpdateScore : MonoBehaviour
{
    public PlayerMovement playerMovement;
    public Text text;

    void Start()
    {
        text.text = "Score: " + playerMovement.score;
    }

    void Update()
    {
        text.text = "Score: " + playerMovement.score;
    }
}
