/*
 * Counts down the current level's time from per-level minute and second arrays and shows it as "mm
 * : ss". When time runs out it calls showGameFailedPanel. The static gameOver pauses the count.
 */
using UnityEngine;
using UnityEngine.UI;


public class timer : MonoBehaviour {

	public Text timerLabel;
	float time;
	public float[] minutes;
	public float[] seconds;

	public static bool gameOver;
	public uiManager ui_script;
	private int selectedLevel;

	void Start () {
		selectedLevel = gameManager.selectedLevel;
	}


	void Update () {
		if (!gameOver) {
			seconds [selectedLevel - 1] -= Time.deltaTime;
			// Below zero, seconds wrap to 60 and one minute is taken away, so 1:00 shows as 00 :
			// 60. With no minutes left, the clock stops at 00 : 00 and the level fails.
			if (seconds [selectedLevel - 1] < 0) {
				seconds [selectedLevel - 1] = 60f;
				if (minutes [selectedLevel - 1] > 0) {
					minutes [selectedLevel - 1]--;
				} else {
					seconds [selectedLevel - 1] = 0.0f;
					gameOver = true;
					timerLabel.text = string.Format ("{0:00} : {1:00}", minutes [selectedLevel - 1], seconds [selectedLevel - 1]);
					ui_script.showGameFailedPanel ();
				}
			}
			timerLabel.text = string.Format ("{0:00} : {1:00}", minutes [selectedLevel - 1], seconds [selectedLevel - 1]);
		}
	}
}
