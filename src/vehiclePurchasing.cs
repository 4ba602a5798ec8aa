/*
 * Runs a vehicle-shop screen that pages through cars with arrow buttons, sells them for coins and
 * can unlock all of them through an in-app purchase. The index of the car on show, selectedCar,
 * drives every method: the arrows change it, then CarStatus and ViewVehicle redraw the lock,
 * price, buy button and visible model for it. Progress is kept in PlayerPrefs under the keys
 * "coins", "Car{n}Status", "vehiclesUnlocked", "UnlockButton" and "carChosed". The store's
 * purchase and initialization events, plus a balance check in Start, all lead to UnLockEveryThing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class vehiclePurchasing : MonoBehaviour {

	/// <summary>
	/// One-based car index, so the matching vehicles, locks and price texts sit at selectedCar - 1.
	/// </summary>
	int selectedCar = 1;
	public GameObject NotEnoughCashDialog;
	public GameObject [] locks;
	public Text [] vehiclesPrice_text;
	public GameObject [] vehicles;
	/// <summary>
	/// Working copy of the "coins" pref; each change is written back to PlayerPrefs at once.
	/// </summary>
	int  coins;
	public Text coins_text;
	/// <summary>
	/// The index at which RightArrow hides the right arrow, which is the only thing that keeps
	/// selectedCar in range.
	/// </summary>
	public int maxVehicles;
	public GameObject right_Arrow,left_Arrow;
	public GameObject nextButton;
	public GameObject buyButton;
	public GameObject PurchasingPanel;
	public GameObject LevelSelectionPanel;
	public GameObject UnlockButton;

	void Start () 
	{
		// A value of 2 is written only by UnLockEveryThing, so the unlock and buy buttons stay
		// hidden in later sessions.
		if(PlayerPrefs.GetInt("UnlockButton",1)== 2){
			UnlockButton.SetActive(false);
			buyButton.SetActive(false);
		}
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += onItemPurchased;
		// The shared flag makes the store initialize only once even when this screen is loaded
		// again.
		if (GameConstant.soomlaInit == false){
			GameConstant.soomlaInit = true;
			SoomlaStore.Initialize(new SoomlaIAPScript());
		}
		// This check works only if the store is already initialized; otherwise
		// onSoomlaStoreInitialized repeats it later.
		if(StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 && SoomlaStore.Initialized){
			UnLockEveryThing();
		}
		coins = PlayerPrefs.GetInt("coins",0);
		coins_text.text = coins.ToString();
		PlayerPrefs.SetInt("carChosed" , 1);
		vehiclesUnlocked();	
	}

	public void vehiclesUnlocked()
	{
		// Deactivates the first N lock objects, with N defaulting to 1 so car 1 always shows as
		// open; locks needs at least N elements.
		int locksTotal = PlayerPrefs.GetInt("vehiclesUnlocked", 1);
		for(int i= 0 ; i<locksTotal ; i++)
		{
			locks[i].SetActive(false);
		}
	}


		// Update is called once per frame
		void Update () 
		{
			print("Selected Car : " + selectedCar);			
	}


	public void PurchaseVehicle(){
		int price=0;
		// The price is read before the car check, so car 1 also needs a vehiclePrice component
		// even though it is never bought.
		price = vehicles[selectedCar-1].GetComponent<vehiclePrice>().price;
		if(selectedCar >1){
			// For example, with 300 coins and a price of 250, 50 coins are left, Car{n}Status
			// becomes 1, and CarStatus moves that car's lock off screen.
			if(price <= coins){
				coins-=price;
				PlayerPrefs.SetInt("coins",coins);
				coins_text.text = coins.ToString();
				PlayerPrefs.SetInt("Car"+ selectedCar+"Status", 1);
				CarStatus(selectedCar);
			}
			else{
				
				StartCoroutine(ShowNotEnoughCashDialog());
				
			}
		}
	}

	void CarStatus(int car){
		// A missing key reads as 0, which means not bought.
		int status = PlayerPrefs.GetInt("Car"+ car+"Status");
		print("Car Status : " + status);
		// Every lock is parked off screen at x = 900 first, then only the lock of the car on show
		// is brought back to x = -54.4, so one lock at most is visible.
		if( status == 0 && car != 1  ){
			buyButton.SetActive(true);
			locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[selectedCar -1].GetComponent<RectTransform>().anchoredPosition=new Vector2(-54.4f,-57.1f);
			vehiclesPrice_text[selectedCar - 1].text = vehicles[selectedCar  -1].GetComponent<vehiclePrice>().price.ToString() + "  XP" ;

		}
		// Car 1 counts as owned whatever its status key holds.
		if(car == 1 || status == 1 ){
			buyButton.SetActive(false);
			locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
			locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
		
		}
	}

	/// <summary>
	/// For example, with maxVehicles 5, pressing right at car 4 gives car 5 and hides the right
	/// arrow so it cannot go past 5.
	/// </summary>
	public void RightArrow(){
		selectedCar++;
		if(selectedCar == maxVehicles){
			right_Arrow.SetActive(false);
		}
		left_Arrow.SetActive(true);
		CarStatus(selectedCar);
		ViewVehicle(selectedCar);

	}

	public void LeftArrow(){
		selectedCar--;
		if(selectedCar == 1){
			left_Arrow.SetActive(false);
		}
		right_Arrow.SetActive(true);
		CarStatus(selectedCar);
		ViewVehicle(selectedCar);
	}

	public void locksPositionsAndPrices(){
		// Uses the same layout as CarStatus, without checking whether the car was bought; car 1
		// clears its price text instead.
		switch(selectedCar){
				case 1 : 
				locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				vehiclesPrice_text[0].text = string.Empty;
				break;

				case 2:
				locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(-54.4f,-57.1f);
				locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				vehiclesPrice_text[1].text = vehicles[1].GetComponent<vehiclePrice>().price.ToString() + "  XP" ;
				break;

				case 3:
				locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(-54.4f,-57.1f);
				locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				vehiclesPrice_text[2].text = vehicles[2].GetComponent<vehiclePrice>().price.ToString() + "  XP" ;
				break;

				case 4:
				locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(-54.4f,-57.1f);
				locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				vehiclesPrice_text[3].text = vehicles[3].GetComponent<vehiclePrice>().price.ToString() + "  XP" ;
				break;

				case 5:
				locks[4].GetComponent<RectTransform>().anchoredPosition =new Vector2(-54.4f,-57.1f);
				locks[1].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[2].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				locks[3].GetComponent<RectTransform>().anchoredPosition =new Vector2(900,-57.1f);
				vehiclesPrice_text[4].text = vehicles[4].GetComponent<vehiclePrice>().price.ToString() + "  XP" ;
				break;
	}
	}
	public void VehicleSelected() {
		switch (selectedCar) {
		case 1:
			PlayerPrefs.SetInt("carChosed", 1);
			nextButton.SetActive (true);
			buyButton.SetActive (false);
			break;
		case 2:
			// activeSelf is false once vehiclesUnlocked has deactivated this lock, so only then is
			// the car saved as chosen; otherwise the choice falls back to car 1 and the buy button
			// shows.
			if(locks[1].activeSelf){
				PlayerPrefs.SetInt("carChosed", 1);
				nextButton.SetActive (false);
				buyButton.SetActive (true);
			}
			else{
				PlayerPrefs.SetInt("carChosed", 2);
				nextButton.SetActive (true);
				buyButton.SetActive (false);
			}
			break;

		case 3:
			if(locks[2].activeSelf){
				PlayerPrefs.SetInt("carChosed", 1);
					nextButton.SetActive (false);
					buyButton.SetActive (true);
				}
			else{
					PlayerPrefs.SetInt("carChosed", 3);
					nextButton.SetActive (true);
					buyButton.SetActive (false);
				}
			break;
		case 4:
			if(locks[3].activeSelf){
					PlayerPrefs.SetInt("carChosed", 1);
					nextButton.SetActive (false);
					buyButton.SetActive (true);
				}
			else{
					PlayerPrefs.SetInt("carChosed", 4);
					nextButton.SetActive (true);
					buyButton.SetActive (false);
				}
			break;
		case 5:
			if(locks[4].activeSelf){
					PlayerPrefs.SetInt("carChosed", 1);
					nextButton.SetActive (false);
					buyButton.SetActive (true);
				}
			else{
					PlayerPrefs.SetInt("carChosed", 5);
					nextButton.SetActive (true);
					buyButton.SetActive (false);
				}
			break;
		}

	}

	public void ViewVehicle(int x)
	{
		// Hides every model before showing the one-based car x, so exactly one model is active
		// afterwards.
		for(int i=0 ; i < vehicles.Length ; i++){
			vehicles[i].SetActive(false);
		}
		vehicles[x - 1].SetActive(true);


	}
	IEnumerator ShowNotEnoughCashDialog() {
		NotEnoughCashDialog.SetActive (true);
		// The dialog is shown for half a second of scaled game time.
		yield return new WaitForSeconds (0.5f);
		NotEnoughCashDialog.SetActive (false);
	}

	public void NextButton()
	{
		PurchasingPanel.SetActive(false);
		LevelSelectionPanel.SetActive(true);
		// Writes selectedCar directly, without consulting locks or status keys.
		PlayerPrefs.SetInt("carChosed" , selectedCar);

	}

	public void unlockAllButtonClicked () {
			StoreInventory.BuyItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
	}
	/// <summary>
	/// Both prefs are saved first so Start and vehiclesUnlocked give the same result next session;
	/// then all five locks are hidden and VehicleSelected recomputes the buttons for the current
	/// car.
	/// </summary>
	public void UnLockEveryThing () {
		UnlockButton.SetActive(false);
		buyButton.SetActive(false);
		PlayerPrefs.SetInt("UnlockButton",2);
		PlayerPrefs.SetInt("vehiclesUnlocked",5);
		vehiclesUnlocked();
		VehicleSelected();
		
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		// Only the lifetime product unlocks anything; other purchases are ignored here.
		if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID)) {
			UnLockEveryThing();
		}
	}

	public void onSoomlaStoreInitialized() {
		// Covers a purchase owned from earlier when the store finished initializing after Start
		// had run.
		if(StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 ){
			UnLockEveryThing();
		}
	}
	
}
