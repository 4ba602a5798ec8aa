/*
 * Reacts to triggers the player enters and dispatches on their tag: finish, coin, pick-up place or
 * checkpoint. Coin totals live in PlayerPrefs under "coins".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class collsionsDetection : MonoBehaviour {
	private string Finish = "Finish";
	string coin = "coin";
	string pickUpPlace = "pickUpPlace";
	string checkpoints = "checkpoints";
	public gameManager manager_script;
	public uiManager ui_script;
	/// <summary>
	/// justOnce and justOnce2 make the finish and pick-up handlers run at most once per instance.
	/// </summary>
	bool justOnce = true, justOnce2 = true, justOnce3=true;
	public GameObject bg_sound;
	void OnTriggerEnter(Collider incoming) {
		if (incoming.gameObject.CompareTag (Finish)&&justOnce) { //user has finished the game
			justOnce = false;
			bg_sound.SetActive (false);
			StartCoroutine (LevelEnded ());
		} 
		if (incoming.gameObject.CompareTag (coin)) { //user has picked up a coin
			// Each coin adds 10; with 50 saved, the total becomes 60.
			int coins = PlayerPrefs.GetInt ("coins");
			coins += 10;
			PlayerPrefs.SetInt ("coins", coins);
			ui_script.UpdateCoins ();
			// Hidden so the same coin cannot be collected twice.
			incoming.gameObject.SetActive (false);
		} 
		if (incoming.gameObject.CompareTag (pickUpPlace)&&justOnce2) { //user has reached the pick up place
			
			justOnce2 = false;
			manager_script.ReachedPickUpPlace ();
		} 
		if (incoming.gameObject.CompareTag (checkpoints)) { //user has passed a checkpoint
			incoming.gameObject.SetActive(false);
			manager_script.ChangeArrowDirection ();
		}
	}

	IEnumerator LevelEnded()
	{
		int coins = PlayerPrefs.GetInt ("coins");
		// The 1000 bonus is saved before the 0.5 s wait, and the panel and coin display appear
		// after it.
		coins += 1000;
		PlayerPrefs.SetInt ("coins", coins);
		yield return new WaitForSeconds (0.5f);
		ui_script.showLevelCompletePanel ();
		ui_script.UpdateCoins ();
	}
}
