/*
 * Shows the end-of-level results and turns them into stored points. Update writes each stat scaled
 * by a 0 to 100 fill percentage, so raising a fill value counts the shown number up. AddMoney runs
 * at the end: it freezes time, grades score, time and kills, adds bonuses to the current score and
 * adds the sum to two saved totals.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndLevelScreen : MonoBehaviour
{
	[SerializeField] private PlayerManager manager;


	[Range(0, 100)]
	[SerializeField] private float timeFillAmount;
	[SerializeField] private Text timeText;

	[Range(0, 100)]
	[SerializeField] private float killFillAmount;
	[SerializeField] private Text killText;

	[Range(0, 100)]
	[SerializeField] private float styleFillAmount;
	[SerializeField] private Text styleText;

	[SerializeField] private Text styleNote;
	[SerializeField] private Text timeNote;
	[SerializeField] private Text killNote;
	[SerializeField] private Text moneyGained;

	[SerializeField] private Animator animator;

	// Update is called once per frame
	void Update()
	{
		// With totalLevelTime 90 and timeFillAmount 50 the text shows 45.
		float time = manager.totalLevelTime * (timeFillAmount / 100);
		float kill = manager.killNumber * (killFillAmount / 100);
		float style = manager.currentScore * (styleFillAmount / 100);

		timeText.text = time.ToString();

		killText.text = kill.ToString();

		styleText.text = style.ToString();
	}

	public void AddMoney()
	{
		var pointsTemp = manager.currentScore;

		animator.Play("EndScreen");
		// A timeScale of 0 stops scaled time for the whole game while the screen shows.
		Time.timeScale = 0;

		LevelInfoStockage info = FindObjectOfType<LevelInfoStockage>();

		// Grades score against 50 per enemy: with 10 enemies, a score of 500 or more gives S. A
		// negative ratio leaves the text unchanged.
		var finalScoreMultiplier = manager.currentScore / (info.enemyAmount * 50);
		if (finalScoreMultiplier >= 1)
		{
			styleNote.text = "S";
		}
		else if (finalScoreMultiplier >= .8f)
		{
			styleNote.text = "A";
		}
		else if (finalScoreMultiplier >= .6f)
		{
			styleNote.text = "B";
		}
		else if (finalScoreMultiplier >= .4f)
		{
			styleNote.text = "C";
		}
		else if (finalScoreMultiplier >= .2f)
		{
			styleNote.text = "D";
		}
		else if (finalScoreMultiplier > 0)
		{
			styleNote.text = "E";
		}
		else if (finalScoreMultiplier == 0)
		{
			styleNote.text = "P";
		}


		// Counts whole timer lengths taken: with timer 60, a time of 130 gives 2, grade B. A value
		// of 6 or more leaves the text unchanged.
		var timerMultiples = (int)(manager.totalLevelTime) / (int)info.timer;

		switch (timerMultiples)
		{
			case 0:
				timeNote.text = "S";
				break;
			case 1:
				timeNote.text = "A";
				break;
			case 2:
				timeNote.text = "B";
				break;
			case 3:
				timeNote.text = "C";
				break;
			case 4:
				timeNote.text = "D";
				break;
			case 5:
				timeNote.text = "E";
				break;
			default:
				break;
		}


		// Time bonus is 500 for S and 100 less for each grade below, down to 0 for E and slower.
		pointsTemp += Mathf.Max(6 - (timerMultiples + 1), 0) * 100;

		var killFinal = manager.killNumber / info.enemyAmount;
		if (killFinal >= 1)
		{
			killNote.text = "S";
		}
		else if (killFinal >= .8f)
		{
			killNote.text = "A";
		}
		else if (killFinal >= .6f)
		{
			killNote.text = "B";
		}
		else if (killFinal >= .4)
		{
			killNote.text = "C";
		}
		else if (killFinal >= .2)
		{
			killNote.text = "D";
		}
		else if (killFinal >= 0)
		{
			killNote.text = "E";
		}
		// No kills overrides the grade with P and pays 100 per enemy instead of 10 per kill.
		if (killFinal > 0)
		{
			pointsTemp += manager.killNumber * 10;
		}
		else
		{
			killNote.text = "P";
			pointsTemp += info.enemyAmount * 100;
		}

		// Both saved values grow by the same amount.
		var moneyTemp = PlayerPrefs.GetFloat("Points", 0);

		var moneyTotal = PlayerPrefs.GetFloat("TotalPoints", 0);

		moneyTemp += pointsTemp;

		moneyTotal += pointsTemp;

		moneyGained.text = "Total : +" + pointsTemp;

		PlayerPrefs.SetFloat("Points", moneyTemp);

		PlayerPrefs.SetFloat("TotalPoints", moneyTotal);
	}
}
