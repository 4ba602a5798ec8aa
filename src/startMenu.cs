/*
 * Main menu button handlers. They switch panels and dialogs, open store pages, quit, and save the
 * chosen steering mode under "racingControls".
 */
using UnityEngine;
using UnityEngine.UI;

public class startMenu : MonoBehaviour {

	public GameObject StartPanel;
	public GameObject VehicleSelectionPanel;
	public GameObject SettingsDialog;
	public GameObject ExitDialog;
	public GameObject RateUsDialog;

	public void PlayButton(){
		StartPanel.SetActive (false);
		VehicleSelectionPanel.SetActive (true);
	}

	public void backButton(){
		VehicleSelectionPanel.SetActive (false);
		StartPanel.SetActive (true);
	}

	/// <summary>
	/// x chooses the action; other values do nothing.
	/// </summary>
	public void RateAndMoreApps(int x){
		switch (x) {
		case 1:
			RateUsDialog.SetActive (true);
			break;
		case 2:
			Application.OpenURL ("market://search?q=pub:Example Studio");
			break;
		}
	}

	public void Rate(int x){
		switch (x) {
		case 1:
			Application.OpenURL ("market://details?id=com.examplestudio.campervan.carsimulator");
			RateUsDialog.SetActive (false);
			break;
		case 2:
			RateUsDialog.SetActive (false);
			break;
		}
	}

	public void ShowSettingsDialog(){
		SettingsDialog.SetActive (true);
	}

	/// <summary>
	/// Stores 1, 2 or 3, which gameManager.SetControls reads as buttons, steering wheel or
	/// accelerometer. Any other value only closes the dialog.
	/// </summary>
	public void ControlsSettings(int x){
		switch (x) {
		case 1:
			PlayerPrefs.SetInt ("racingControls", x);
			break;
		case 2:
			PlayerPrefs.SetInt ("racingControls", x);
			break;
		case 3:
			PlayerPrefs.SetInt ("racingControls", x);
			break;
		}
		SettingsDialog.SetActive (false);
	}

	public void ShowExitDialog(){
		ExitDialog.SetActive (true);
	}

	/// <summary>
	/// 1 quits the app, 2 closes the dialog.
	/// </summary>
	public void ExitDialogYesOrNo(int x){
		switch (x) {
		case 1:
			Application.Quit ();
			break;
		case 2:
			ExitDialog.SetActive (false);
			break;
		}
	}
}
