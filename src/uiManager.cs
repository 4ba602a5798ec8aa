/*
 * Runs the in-game UI: coins, pause with an ad, the win or fail sequence, the animation overlay
 * and the objectives screens. switcher stores the outcome (1 won, 2 failed) and is read at each
 * step of a timed chain. The chain is ShowGameOver, then Wait_Img_Fun after 1 s, then
 * ShowAdGameOver 2 s later, then GameOVER_Dialouge after 0.7 s, then ShowPanel, which waits 0.7 s
 * more before showing the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class uiManager : MonoBehaviour {

	public GameObject[] controlsButtons;
	public gameManager managerScript;

	public Text coins_text;

	AudioSource adsrc;

	public RCC_Camera rcc_camera;

	public GameObject pausePanel;
	public GameObject[] Vehicles;

	GameObject activeVehicle;

	int switcher=0;

	public GameObject failedPanel;
	public Text failed_coins;

	public Image levelCompletePanel;
	public Text completed_coins;

	public GoogleMobileAdsDemoScript admob;

	public GameObject BGSound;
	public GameObject LevelCompleteImage;
	public GameObject LevelFailImage;
	public GameObject WaitImage;
	public AudioClip LevelCompleteSound;
	public AudioClip LevelFailedSound;

	public GameObject[] gameplay_buttons;

	public GameObject animationPanel;
	public Image animationPanelImage;

	public GameObject ObjectivesPanel;
	public GameObject screen1;
	public GameObject screen2;
	public GameObject nextButton1;
	public GameObject okButton;

	// Use this for initialization
	void Start () {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		adsrc = GetComponent<AudioSource>();
		UpdateCoins ();
	}

	public void UpdateCoins(){
		// GetInt returns 0 when "coins" was never saved.
		coins_text.text = PlayerPrefs.GetInt ("coins").ToString ();
	}

	public void LoadScene(string s){
		// timeScale persists across scene loads, so it is reset to 1 before leaving.
		Time.timeScale = 1f;
		SceneManager.LoadScene (s);
	}

	public void PauseResumeGame(int x){
		switch (x) {
		case 1: // PAUSE
			// Uses Unity Ads when one is ready and falls back to the admob interstitial otherwise.
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else {
				admob.ShowInterstitial ();
			}
			StartCoroutine (pausePanelVisible ());
			break;
		case 2: 
			StartCoroutine (pausePanelInvisible ());
			break;
		}
	}
	IEnumerator pausePanelVisible(){
		pausePanel.SetActive (true);
		PauseGameplay ();
		for(int i=0;i<gameplay_buttons.Length;i++)
			gameplay_buttons [i].SetActive (false);
		yield return null;
	}
	IEnumerator pausePanelInvisible(){
		ResumeGameplay ();
		for(int i=0;i<gameplay_buttons.Length;i++)
			gameplay_buttons [i].SetActive (true);
		pausePanel.SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Remembers the active vehicle. ResumeGameplay depends on PauseGameplay having run first.
	/// </summary>
	public void PauseGameplay(){
		for (int i = 0; i < Vehicles.Length; i++) {
			// If several vehicles are active, the last one in array order is the one frozen.
			if (Vehicles [i].activeSelf) {
				activeVehicle = Vehicles [i];
			}
		}
		activeVehicle.GetComponent<Rigidbody> ().isKinematic = true;
		timer.gameOver = true;
	}

	public void ResumeGameplay(){
		activeVehicle.GetComponent<Rigidbody> ().isKinematic = false;	
		timer.gameOver = false;
	}

	//game failed
	public void showGameFailedPanel(){
		timer.gameOver = true;
		// Set before ShowGameOver, which chooses the image and sound from it.
		switcher = 2;
		ShowGameOver ();
		failed_coins.text = PlayerPrefs.GetInt ("coins").ToString ();
	}

	IEnumerator failedPanelVisible(){
		failedPanel.SetActive (true);
		yield return null;
	}

	// level completed

	public void showLevelCompletePanel(){
		timer.gameOver = true;
		switcher = 1;
		ShowGameOver ();
		completed_coins.text = PlayerPrefs.GetInt ("coins").ToString ();
	}


	public void loadNextLevel(){

		Time.timeScale = 1f;
		// The level number wraps from 7 back to 1. The unlocked count goes up by one, capped at 7,
		// whichever level was just played.
		levelSelection.loadedLevelno = levelSelection.loadedLevelno + 1;
		if (levelSelection.loadedLevelno > 7) {
			levelSelection.loadedLevelno = 1;
		}
		int levelsUnlocked = PlayerPrefs.GetInt ("levelsUnlocked", 1);
		if (levelsUnlocked < 7) {
			levelsUnlocked = levelsUnlocked + 1;
		}

		PlayerPrefs.SetInt ("levelsUnlocked", levelsUnlocked);

		SceneManager.LoadScene ("test4");
	}
	IEnumerator levelCompletedPanelVisible(){
		levelCompletePanel.gameObject.SetActive (true);
		yield return null;
	}
	public void VideoButtonClicked(){
		
	}

	public void ShowGameOver(){
		switch (switcher) {
		case 1: 
			LevelCompleteImage.SetActive (true);
			adsrc.PlayOneShot (LevelCompleteSound);
			break;
		case 2: 
			LevelFailImage.SetActive (true);
			adsrc.PlayOneShot (LevelFailedSound);
			break;
		}
		BGSound.SetActive (false);
		for(int i=0;i<gameplay_buttons.Length;i++)
			gameplay_buttons [i].SetActive (false);
		// Invoke looks up the method by its name string, so renaming Wait_Img_Fun stops this step
		// without an error.
		Invoke ("Wait_Img_Fun", 1f);
	}
	void Wait_Img_Fun(){
		WaitImage.SetActive (true);
		Invoke ("ShowAdGameOver",2);

	}
	void ShowAdGameOver(){
		int callVC = PlayerPrefs.GetInt ("AdCallVC",0);
		// Shows an interstitial when the saved count is even, so counts 0, 2 and 4 show one and 1
		// and 3 skip. The count persists in PlayerPrefs.
		if (callVC % 2 == 0) {
			admob.ShowInterstitial();
		}
		callVC = callVC + 1;
		PlayerPrefs.SetInt ("AdCallVC", callVC);

		switch (switcher) {
		case 1: //If Won
			LevelCompleteImage.SetActive (false);
			break;
		case 2: //Game Over
			LevelFailImage.SetActive (false);
			break;

		}
		Invoke ("GameOVER_Dialouge", 0.7f);
	}
	void GameOVER_Dialouge(){
	
		WaitImage.SetActive (false);
		StartCoroutine (ShowPanel ());

	}

	IEnumerator ShowPanel(){
		
		yield return new WaitForSeconds (0.7f);
		switch (switcher) {
		case 1: //If Won
			StartCoroutine (levelCompletedPanelVisible ());
			break;
		case 2: //Game Over
			StartCoroutine (failedPanelVisible ());
			break;
		}
		
	}
	public void ShowAnimationPanel(){
		StartCoroutine (animationPanelVisible());
	}
	IEnumerator animationPanelVisible(){
		animationPanel.SetActive (true);
		// The 2 s overlay covers gameManager's 1 s delayed swaps of car, camera and characters.
		yield return new WaitForSeconds (2f);
		animationPanel.SetActive (false);
	}
	public void ShowObjectivesPanel(){
		ObjectivesPanel.SetActive (true);
	}
	public void ScreensSwitching(int x){
		switch (x) {
		// Moves from the first objectives screen to the second and swaps Next for OK.
		case 1: 
			screen1.SetActive (false);
			screen2.SetActive (true);
			okButton.SetActive (true);
			nextButton1.SetActive (false);
			break;
		case 2:
			// Starts the countdown that gameManager.ShowObjectives paused.
			timer.gameOver = false;
			ObjectivesPanel.SetActive (false);
			break;
		}
	}
}
