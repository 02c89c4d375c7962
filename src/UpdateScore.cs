/*
 * Copies the PlayerManager's currentScore into a UI Text as "Score: " plus the value, at start and
 * again every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateScore : MonoBehaviour
{
    public PlayerManager playerMovement;
    public Text text;

    void Start()
    {
        text.text = "Score: " + playerMovement.currentScore;
    }

    void Update()
    {
        text.text = "Score: " + playerMovement.currentScore;
    }
}
