/*
 * Level select screen: it hides one lock per level unlocked in the saved "levelsUnlocked" count,
 * then stores the chosen level before loading the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelSelection : MonoBehaviour {

	public GameObject loadingSCreen;
	public GameObject[] locks;
	public GameObject levelSelectionPanel;
	public GameObject vehicleSelectionPanel;

	int levelsUnlocked;
	public static int loadedLevelno;

	void Start () {
		levelsUnlocked = PlayerPrefs.GetInt ("levelsUnlocked", 1);
		UnlockLevels ();
	}

	void UnlockLevels(){
		for (int i = 0; i < levelsUnlocked; i++) {
			locks [i].SetActive (false);
		}
	}

	public void LoadLevel(int x){

		// Static, so it survives the scene load; gameManager.Awake reads it.
		loadedLevelno = x;
		loadingSCreen.SetActive (true);
		SceneManager.LoadScene ("test4");
	}

	public void BackButton(){
		levelSelectionPanel.SetActive (false);
		vehicleSelectionPanel.SetActive (true);
	}
}
