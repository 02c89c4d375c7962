/*
 * Ends the level when the player stays in its trigger: it resets the checkpoint, saves the player
 * here and awards points.
 */
using UnityEngine;

public class EndOfLevelArea : MonoBehaviour
{
	[SerializeField] private EndLevelScreen screen;
	[SerializeField] private PlayerManager player;

	// Start is called before the first frame update
	void Start()
	{
		if (screen == null)
		{
			screen = FindObjectOfType<EndLevelScreen>();
		}
		if (player == null)
		{
			player = FindObjectOfType<PlayerManager>();
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			player.currentCeckpoint = 0;
			player.SavePlayer(transform.position);

			screen.AddMoney();
			// Destroying the area stops the award from repeating.
			Destroy(this.gameObject);
		}
	}
}
