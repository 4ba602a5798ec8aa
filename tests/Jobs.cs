/*
 * xUnit tests that type verbs into Host.Run and then read the shared static state directly:
 * Engine.Objects, PlayerPrefs, RCC_Settings and the game's static fields. That state lives for the
 * whole run, so the assembly attribute turns off parallel tests, and every test begins with Menu
 * to clear it and rebuild scene "menu". Play walks from the menu through the showroom and level
 * selection into scene "test4". The object names in the asserts are the ones Scenes builds.
 */
using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the rules they rest on. Each drives the host's scenes with
/// its typed verbs and checks what a person would see or what is saved.
/// </summary>
public class Jobs {
	/// <summary>
	/// The verb runs, then at least one 0.02 s frame; "wait s" runs round (s / 0.02) frames, so
	/// "wait 0.5" is 25 frames.
	/// </summary>
	static string Run (string line) => Host.Run (line);
	/// <summary>
	/// Gives shown and hidden objects alike; an object that was destroyed is gone from the list, so
	/// this gives null.
	/// </summary>
	static GameObject Find (string name) => GameObject.Find (name);
	/// <summary>
	/// Reads activeSelf, not activeInHierarchy, so a child of a hidden parent can still count as
	/// shown; an object that is not found throws.
	/// </summary>
	static bool Shown (string name) => Find (name).activeSelf;
	static string Text (string name) => Find (name).GetComponent<Text> ().text;
	/// <summary>
	/// -1 stands for a key that was never saved.
	/// </summary>
	static int Saved (string key) => PlayerPrefs.GetInt (key, -1);
	/// <summary>
	/// Exists only once scene "test4" is loaded.
	/// </summary>
	static gameManager Manager => Find ("GameManager").GetComponent<gameManager> ();
	static RCC_Settings Rcc => RCC_Settings.instance;

	/// <summary>A new run: saved values and the game's static state cleared, scene "menu" built.</summary>
	static string Menu () {
		PlayerPrefs.DeleteAll ();
		// Cleared so vehiclePurchasing initializes the store again in this test.
		GameConstant.soomlaInit = false;
		// Drops handlers that the last test's objects added, so an event reaches only this test's
		// objects.
		StoreEvents.OnItemPurchased = null;
		StoreEvents.OnSoomlaStoreInitialized = null;
		// Known starting values, so a test can see which flags the level start writes.
		Rcc.useAccelerometerForSteering = Rcc.useSteeringWheelForSteering = false;
		Rcc.behaviorType = RCC_Settings.BehaviorType.Custom;
		return Host.Start ();
	}

	/// <summary>From the menu to the gameplay scene, with the shown car.</summary>
	static string Play (int level = 1, int car = 1) {
		// Each press of RightArrow moves the showroom on by one car, so car 3 takes two presses.
		Run ("click PlayButton");
		for (int i = 1; i < car; i++)
			Run ("click RightArrow");
		Run ("click NextButton");
		// The load takes effect in the frame this same Run executes, so scene "test4" is built
		// before Play returns.
		return Run ("click LoadLevel " + level);
	}

	/// <summary>
	/// Passengers board one by one, from Passenger1 on, at the first pickup camper.
	/// </summary>
	static void Board (int passengers) {
		for (int i = 1; i <= passengers; i++)
			Run ($"touch Passenger{i} PickUpCamper1");
	}

	/// <summary>
	/// Positions only have to come within 0.3 units, since movement goes in whole frames.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) => Assert.True (Vector3.Distance (expected, actual) < 0.3f, $"{actual} is not near {expected}");

	[Fact]
	public void M1_PlayShowsVehicleSelectionAndBackReturns () {
		Menu ();
		Run ("click PlayButton");
		Assert.False (Shown ("StartPanel"));
		Assert.True (Shown ("VehicleSelection"));
		Run ("click backButton");
		Assert.True (Shown ("StartPanel"));
		Assert.False (Shown ("VehicleSelection"));
	}

	[Fact]
	public void M2_RateAndMoreApps () {
		Menu ();
		// Argument 1 opens the rate dialog and 2 opens the store search; Rate 1 opens the page and
		// Rate 2 only closes the dialog.
		Run ("click RateAndMoreApps 1");
		Assert.True (Shown ("RateUsDialog"));
		Assert.Contains ("OpenURL market://search?q=pub:", Run ("click RateAndMoreApps 2"));
		Assert.Contains ("OpenURL market://details?id=", Run ("click Rate 1"));
		Assert.False (Shown ("RateUsDialog"));
		Run ("click RateAndMoreApps 1");
		Assert.DoesNotContain ("OpenURL", Run ("click Rate 2"));
		Assert.False (Shown ("RateUsDialog"));
	}

	[Theory]
	[InlineData (1, false, false)]
	[InlineData (2, true, false)]
	[InlineData (3, false, true)]
	public void M3_ControlsAreSavedAndAppliedInTheLevel (int controls, bool wheel, bool accelerometer) {
		Menu ();
		// Both flags start true, so each case shows exactly what the level start sets: 1 clears
		// both, 2 keeps only the wheel, 3 keeps only the accelerometer.
		Rcc.useAccelerometerForSteering = Rcc.useSteeringWheelForSteering = true;
		Run ("click ShowSettingsDialog");
		Run ("click ControlsSettings " + controls);
		Assert.Equal (controls, Saved ("racingControls"));
		Assert.False (Shown ("SettingsDialog"));
		Play ();
		Assert.Equal (wheel, Rcc.useSteeringWheelForSteering);
		Assert.Equal (accelerometer, Rcc.useAccelerometerForSteering);
	}

	[Fact]
	public void ControlsOutsideOneToThreeCloseTheDialogUnsaved () {
		Menu ();
		Run ("click ShowSettingsDialog");
		// An out-of-range value still closes the dialog but saves nothing.
		Run ("click ControlsSettings 4");
		Assert.Equal (-1, Saved ("racingControls"));
		Assert.False (Shown ("SettingsDialog"));
	}

	[Fact]
	public void M4_ExitQuitsOrCloses () {
		Menu ();
		Run ("click ShowExitDialog");
		Assert.True (Shown ("ExitDialog"));
		Run ("click ExitDialogYesOrNo 2");
		Assert.False (Shown ("ExitDialog"));
		Assert.Contains ("Application.Quit", Run ("click ExitDialogYesOrNo 1"));
	}

	[Fact]
	public void M5_ShowroomBrowsesCarsWithLocksAndPrices () {
		Menu ();
		PlayerPrefs.SetInt ("coins", 700);
		PlayerPrefs.SetInt ("vehiclesUnlocked", 2);
		// A saved choice of car 4 is reset to 1 when the showroom opens.
		PlayerPrefs.SetInt ("carChosed", 4);
		Run ("click PlayButton");
		Assert.Equal ("700", Text ("CoinsText"));
		Assert.Equal (1, Saved ("carChosed"));
		Assert.False (Shown ("Lock2"));
		Assert.True (Shown ("Lock3"));
		Run ("click RightArrow");
		Run ("click RightArrow");
		Assert.True (Shown ("ShowroomCar3"));
		Assert.False (Shown ("ShowroomCar1"));
		Assert.True (Shown ("LeftArrow"));
		Assert.True (Shown ("BuyButton"));
		// Once car 3 is shown, Lock3 has moved to x -54.4, while Lock2, whose car is unlocked,
		// stays at 900.
		Assert.Equal (-54.4f, Find ("Lock3").GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.Equal (900, Find ("Lock2").GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.Equal ("1000  XP", Text ("Price3"));
		// With the text blanked, calling locksPositionsAndPrices again writes the price back.
		Find ("Price3").GetComponent<Text> ().text = "";
		Run ("click locksPositionsAndPrices");
		Assert.Equal ("1000  XP", Text ("Price3"));
		Run ("click RightArrow");
		Run ("click RightArrow");
		Assert.False (Shown ("RightArrow"));
		// Four presses from car 5 bring the showroom back to car 1.
		for (int i = 0; i < 4; i++)
			Run ("click LeftArrow");
		Assert.True (Shown ("ShowroomCar1"));
		Assert.False (Shown ("LeftArrow"));
		Assert.False (Shown ("BuyButton"));
	}

	[Fact]
	public void M6_BuyingACarTakesItsPrice () {
		Menu ();
		PlayerPrefs.SetInt ("coins", 600);
		Run ("click PlayButton");
		Run ("click RightArrow");
		// 600 coins less car 2's price of 500 leaves 100.
		Run ("click PurchaseVehicle");
		Assert.Equal (100, Saved ("coins"));
		Assert.Equal ("100", Text ("CoinsText"));
		Assert.Equal (1, Saved ("Car2Status"));
		Assert.False (Shown ("BuyButton"));
	}

	[Fact]
	public void PurchaseWithTooFewCoinsOrOfCarOneChangesNothing () {
		Menu ();
		PlayerPrefs.SetInt ("coins", 400);
		Run ("click PlayButton");
		// Car 1 cannot be bought; car 2 costs 500, so 400 coins only bring up the dialog, which
		// hides within half a second.
		Run ("click PurchaseVehicle");
		Assert.Equal (400, Saved ("coins"));
		Assert.Equal (-1, Saved ("Car1Status"));
		Run ("click RightArrow");
		Run ("click PurchaseVehicle");
		Assert.True (Shown ("NotEnoughCashDialog"));
		Assert.Equal (400, Saved ("coins"));
		Assert.Equal (-1, Saved ("Car2Status"));
		Run ("wait 0.5");
		Assert.False (Shown ("NotEnoughCashDialog"));
	}

	[Fact]
	public void M7_ChoosingAnUnlockedCarAndGoingOn () {
		Menu ();
		PlayerPrefs.SetInt ("vehiclesUnlocked", 2);
		Run ("click PlayButton");
		Run ("click RightArrow");
		// With two cars unlocked, car 2 can be chosen.
		Run ("click VehicleSelected");
		Assert.Equal (2, Saved ("carChosed"));
		Assert.True (Shown ("NextButton"));
		Assert.False (Shown ("BuyButton"));
		Run ("click NextButton");
		Assert.False (Shown ("VehicleSelection"));
		Assert.True (Shown ("LevelSelection"));
		Assert.Equal (2, Saved ("carChosed"));
	}

	[Fact]
	public void ChoosingALockedCarSavesCarOneAndOffersToBuy () {
		Menu ();
		Run ("click PlayButton");
		Run ("click RightArrow");
		Run ("click VehicleSelected");
		Assert.Equal (1, Saved ("carChosed"));
		Assert.False (Shown ("NextButton"));
		Assert.True (Shown ("BuyButton"));
	}

	[Fact]
	public void M8_UnlockAllIsUnpaidUntilTheStoreReportsThePurchase () {
		Menu ();
		Run ("click PlayButton");
		Assert.Contains ("unpaid", Run ("click unlockAllButtonClicked"));
		Assert.True (Shown ("UnlockButton"));
		Assert.True (Shown ("Lock5"));
		Assert.Equal (-1, Saved ("vehiclesUnlocked"));
		// The stub market never pays, so the test raises the purchase event itself, as the store
		// would after a payment.
		StoreEvents.OnItemPurchased (SoomlaIAPScript.NO_ADS_LTVG, "");
		Assert.False (Shown ("UnlockButton"));
		Assert.False (Shown ("BuyButton"));
		Assert.Equal (2, Saved ("UnlockButton"));
		Assert.Equal (5, Saved ("vehiclesUnlocked"));
		Assert.All (new [] { "Lock1", "Lock2", "Lock3", "Lock4", "Lock5" }, l => Assert.False (Shown (l)));
		// Host.Start rebuilds the menu without Menu's reset, so the saved values carry over and
		// the unlock still holds.
		Host.Start ();
		Run ("click PlayButton");
		Assert.False (Shown ("UnlockButton"));
		Assert.False (Shown ("Lock5"));
	}

	[Fact]
	public void AStoreStartingWithTheGoodOwnedUnlocksEverything () {
		Menu ();
		// The owned no-ads good is found when the store starts, which happens on the first
		// PlayButton.
		StoreInventory.GiveItem (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID, 1);
		Run ("click PlayButton");
		Assert.False (Shown ("UnlockButton"));
		Assert.Equal (5, Saved ("vehiclesUnlocked"));
		Assert.False (Shown ("Lock5"));
	}

	[Fact]
	public void M9_StoreCatalogue () {
		Menu ();
		// The catalogue prints when PlayButton first starts the store; a known pack id is
		// accepted, an unknown one throws.
		Assert.Contains ("Store: 1 currency, 1 pack, 1 good, 0 categories: coins_id, coins10_ID, no_ads", Run ("click PlayButton"));
		StoreInventory.BuyItem (SoomlaIAPScript.COINS_PACK10_ID);
		Assert.Throws<VirtualItemNotFoundException> (() => StoreInventory.BuyItem ("coins100_ID"));
	}

	[Fact]
	public void M10_LevelSelection () {
		Menu ();
		// Three levels unlocked leaves LevelLock1 to LevelLock3 hidden.
		PlayerPrefs.SetInt ("levelsUnlocked", 3);
		Run ("click PlayButton");
		Run ("click NextButton");
		Assert.False (Shown ("LevelLock3"));
		Assert.True (Shown ("LevelLock4"));
		Run ("click BackButton");
		Assert.False (Shown ("LevelSelection"));
		Assert.True (Shown ("VehicleSelection"));
		Run ("click NextButton");
		// Taken before the load, which clears the scene's objects; this reference still reads the
		// old object.
		var loading = Find ("LoadingScreen");
		Assert.Contains ("scene test4 loaded", Run ("click LoadLevel 3"));
		Assert.True (loading.activeSelf);
		// The static level number outlives the scene load.
		Assert.Equal (3, gameManager.selectedLevel);
	}

	[Fact]
	public void M11_WaypointMoverGoesRoundItsFourWaypoints () {
		Menu ();
		var mover = Find ("Mover").transform;
		var stops = new [] { new Vector3 (0, 0, 10), new Vector3 (-10, 0, 10), new Vector3 (-10, 0, 0), new Vector3 (0, 0, 0), new Vector3 (0, 0, 10) };
		var angles = new [] { 0, 270, 180, 90, 0 };
		// Just above 0, as float rounding may leave it: the first turn, to 0, passes 0 and stops there.
		mover.eulerAngles = new Vector3 (0, 0.01f, 0);
		// Each round of two presses and 1.5 s ends at the next stop and heading, and the fifth
		// round comes back to (0, 0, 10) at heading 0.
		for (int i = 0; i < stops.Length; i++) {
			Run ("key RightArrow");
			Run ("wait 0.5");
			Run ("key RightArrow");
			Run ("wait 1");
			Near (stops [i], mover.position);
			Assert.Equal (angles [i], mover.eulerAngles.y);
		}
		// At 30 frames a second a step (1/3) is longer than the 0.2 left: the mover still arrives, and the
		// next press is taken.
		mover.position = new Vector3 (-9.8f, 0, 10);
		// Frames go straight to Engine.Frame here, at 1/30 s each: two presses, each followed by 2
		// s, take the mover from 0.2 short of Waypoint2 on to Waypoint3.
		for (int press = 0; press < 2; press++) {
			Input.Press (KeyCode.RightArrow);
			for (int i = 0; i < 60; i++)
				Engine.Frame (1 / 30f);
		}
		Near (new Vector3 (-10, 0, 0), mover.position);
	}

	[Fact]
	public void G1_LevelStart () {
		Menu ();
		// Saved controls of 2 should leave the car controller in Simulator behaviour, as asserted
		// below.
		PlayerPrefs.SetInt ("racingControls", 2);
		Play (3, car: 3);
		var car = Find ("Car3").transform;
		Assert.True (Shown ("Car3"));
		Assert.Same (car, Find ("Arrow").transform.parent);
		Assert.Same (car, Find ("MiniMapCamera").transform.parent);
		Assert.Same (car, Find ("CarCamera").GetComponent<RCC_Camera> ().playerCar);
		Assert.True (Shown ("PickUpCamper3"));
		Assert.True (Shown ("PickUpCheckpoints"));
		Assert.True (Shown ("ObjectivesPanel"));
		// The countdown stays stopped while the objectives panel is shown.
		Assert.True (timer.gameOver);
		Assert.NotNull (Find ("Environment City(Clone)"));
		// Resources.Load gives blank placeholders, so the clones are named from their paths plus
		// "(Clone)"; level 3 puts the terrain at (300, 0, 800).
		var terrain = Find ("Terrain(Clone)").transform;
		Near (new Vector3 (300, 0, 800), terrain.position);
		Assert.Same (Find ("PickUpPlace").transform, Manager.DirectionalArrow.target);
		Assert.Equal (RCC_Settings.BehaviorType.Simulator, Rcc.behaviorType);
		// GetChild makes blank children on demand, so this call builds the same destination that
		// the level start found.
		var destination = terrain.GetChild (4).GetChild (2);
		var m = Manager;
		// The indices are each route's size minus 1, the null slot that Route left.
		Assert.All (new [] { m.Level1Checkpoints [11], m.Level2Checkpoints [9], m.Level3Checkpoints [11], m.Level4Checkpoints [13],
			m.Level5Checkpoints [13], m.Level6Checkpoints [9], m.Level7Checkpoints [15] }, t => Assert.Same (destination, t));
	}

	[Fact]
	public void G2_ObjectivesScreensThenCountdown () {
		Menu ();
		Play ();
		// Argument 1 moves from the first objectives screen to the second; 2 closes the panel and
		// starts the countdown.
		Run ("click ScreensSwitching 1");
		Assert.False (Shown ("Screen1"));
		Assert.True (Shown ("Screen2"));
		Assert.True (Shown ("OkButton"));
		Assert.False (Shown ("NextButton1"));
		Run ("click ScreensSwitching 2");
		Assert.False (Shown ("ObjectivesPanel"));
		Assert.False (timer.gameOver);
	}

	[Fact]
	public void G3_CountdownWrapsMinutesAndFailsTheLevelAtTheEnd () {
		Menu ();
		Play ();
		PlayerPrefs.SetInt ("coins", 30);
		var countdown = Find ("Timer").GetComponent<timer> ();
		// Level 1 is given 1 minute 0.5 seconds; after 0.5 s the label reads "00 : 60", then
		// counts down to "00 : 00", where the level fails.
		countdown.minutes [0] = 1;
		countdown.seconds [0] = 0.5f;
		Run ("click ScreensSwitching 2");
		Run ("wait 0.5");
		Assert.Equal ("00 : 60", Text ("TimerText"));
		Run ("wait 30");
		Assert.Equal ("00 : 30", Text ("TimerText"));
		Assert.False (Shown ("LevelFailImage"));
		Run ("wait 30");
		Assert.Equal ("00 : 00", Text ("TimerText"));
		Assert.True (timer.gameOver);
		Assert.True (Shown ("LevelFailImage"));
		Assert.Equal ("30", Text ("FailedCoins"));
		Run ("wait 4.4");
		Assert.True (Shown ("FailedPanel"));
	}

	[Fact]
	public void G4_CoinsSpinAndPayTen () {
		Menu ();
		Play ();
		var coin = Find ("Coin1").transform;
		float before = coin.eulerAngles.y;
		Run ("wait 1");
		// One second of turning adds 90 degrees; the touch then pays 10 on top of no saved coins.
		Assert.Equal (before + 90, coin.eulerAngles.y, 1);
		Run ("touch Car1 Coin1");
		Assert.Equal (10, Saved ("coins"));
		Assert.False (Shown ("Coin1"));
		Assert.Equal ("10", Text ("CoinsText"));
	}

	[Fact]
	public void G5_ArrowTurnsAtMostItsSpeed () {
		Menu ();
		Play ();
		var arrow = Find ("Arrow").transform;
		float before = arrow.eulerAngles.y;
		Run ("wait 0.02");
		// Speed 2 turns the arrow at most 0.04 radians in one 0.02 s frame, about 2.29 degrees;
		// after another second it faces PickUpPlace at (10, 0, 50), atan2 (10, 50) or about 11.31
		// degrees.
		Assert.Equal (2 * 0.02 * 180 / Math.PI, arrow.eulerAngles.y - before, 2);
		Run ("wait 1");
		Assert.Equal (Math.Atan2 (10, 50) * 180 / Math.PI, arrow.eulerAngles.y, 2);
	}

	[Fact]
	public void G6_ArrowLeadsToPickupThenEachCheckpointThenTheDestination () {
		Menu ();
		Play (2);
		var arrow = Manager.DirectionalArrow;
		Assert.Same (Find ("PickUpPlace").transform, arrow.target);
		Run ("touch Car1 PickUpPlace");
		Run ("wait 1");
		Board (6);
		Run ("wait 1");
		// Level 2's route holds L2Checkpoint1 to L2Checkpoint8; each touch hides the current
		// checkpoint and turns the arrow to the next one.
		for (int k = 1; k <= 8; k++) {
			Assert.Same (Find ("L2Checkpoint" + k).transform, arrow.target);
			Run ($"touch Car1 L2Checkpoint{k}");
			Assert.False (Shown ("L2Checkpoint" + k));
		}
		Assert.Same (Find ("Terrain(Clone)").transform.GetChild (4).GetChild (2), arrow.target);
	}

	[Fact]
	public void G7_PassengerPickupBoardsAtTheSixth () {
		Menu ();
		Play ();
		Run ("click ScreensSwitching 2");
		// Reaching the pickup place freezes the car and hides the steering; a second later the
		// pickup camera and passengers appear.
		Run ("touch Car1 PickUpPlace");
		Assert.True (Find ("Car1").GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Shown ("SteeringButtons"));
		Assert.True (Shown ("AnimationPanel"));
		Run ("wait 1");
		Assert.False (Shown ("Car1"));
		Assert.True (Shown ("PickUpCamera"));
		Assert.True (Shown ("Passenger6"));
		Run ("wait 1");
		Assert.False (Shown ("AnimationPanel"));
		Assert.True (Find ("Passenger1").transform.position.z > 1.5f);
		// Boarding passengers are destroyed, and only the sixth ends the pickup, bringing back the
		// car, the camper and Route1.
		Board (5);
		Assert.Null (Find ("Passenger5"));
		Run ("wait 1");
		Assert.False (Shown ("Car1"));
		Assert.True (Shown ("PickUpMarker"));
		Run ("touch Passenger6 PickUpCamper1");
		Run ("wait 1");
		Assert.False (Shown ("PickUpMarker"));
		Assert.True (Shown ("Car1"));
		Assert.False (Find ("Car1").GetComponent<Rigidbody> ().isKinematic);
		Assert.True (Shown ("Camper1"));
		Assert.False (Shown ("PickUpCamper1"));
		Assert.True (Shown ("SteeringButtons"));
		Assert.False (Shown ("PickUpCamera"));
		Assert.False (Shown ("PickUpCheckpoints"));
		Assert.True (Shown ("Route1"));
		Assert.False (Manager.LevelsStops [0].activeSelf);
	}

	[Fact]
	public void FinishAndPickupPlaceActOnlyOnce () {
		Menu ();
		Play ();
		Run ("touch Car1 PickUpPlace");
		// A second touch must not move the arrow on, and a second finish must not pay again.
		Run ("touch Car1 PickUpPlace");
		Assert.Same (Find ("L1Checkpoint1").transform, Manager.DirectionalArrow.target);
		Run ("touch Car1 Finish");
		Run ("touch Car1 Finish");
		Assert.Equal (1000, Saved ("coins"));
	}

	[Fact]
	public void G8_FinishPaysAThousandAndCompletesTheLevel () {
		Menu ();
		Play ();
		PlayerPrefs.SetInt ("coins", 5);
		// 5 coins plus the 1000 for finishing gives 1005.
		Run ("touch Car1 Finish");
		Assert.False (Shown ("BGSound"));
		Assert.Equal (1005, Saved ("coins"));
		Assert.False (Shown ("LevelCompleteImage"));
		Run ("wait 0.5");
		Assert.True (Shown ("LevelCompleteImage"));
		Assert.Equal ("1005", Text ("CompletedCoins"));
	}

	[Fact]
	public void G9_PauseAndResume () {
		Menu ();
		Play ();
		Run ("click ScreensSwitching 2");
		// Pausing calls for an interstitial, freezes the car and stops the countdown; argument 2
		// undoes all three.
		Assert.Contains ("ShowInterstitial", Run ("click PauseResumeGame 1"));
		Assert.True (Shown ("PausePanel"));
		Assert.True (Find ("Car1").GetComponent<Rigidbody> ().isKinematic);
		Assert.True (timer.gameOver);
		Assert.False (Shown ("PauseButton"));
		Run ("click PauseResumeGame 2");
		Assert.False (Shown ("PausePanel"));
		Assert.False (Find ("Car1").GetComponent<Rigidbody> ().isKinematic);
		Assert.False (timer.gameOver);
		Assert.True (Shown ("PauseButton"));
	}

	[Fact]
	public void G10_ResultSequenceTimeline () {
		Menu ();
		Play ();
		Run ("touch Car1 Finish");
		var shown = Run ("wait 0.5");
		Assert.Contains ("sound LevelCompleteSound", shown);
		Assert.True (Shown ("LevelCompleteImage"));
		Assert.False (Shown ("PauseButton"));
		// Counted from the finish: WaitImage appears between 1.4 and 1.5 s, the interstitial comes
		// at 3.5 s, WaitImage hides between 4.1 and 4.2 s, and the complete panel appears between
		// 4.8 and 4.9 s.
		Run ("wait 0.9");
		Assert.False (Shown ("WaitImage"));
		Run ("wait 0.1");
		Assert.True (Shown ("WaitImage"));
		Assert.True (Shown ("LevelCompleteImage"));
		Assert.Contains ("ShowInterstitial", Run ("wait 2"));
		Assert.False (Shown ("LevelCompleteImage"));
		Assert.True (Shown ("WaitImage"));
		Assert.Equal (1, Saved ("AdCallVC"));
		Run ("wait 0.6");
		Assert.True (Shown ("WaitImage"));
		Run ("wait 0.1");
		Assert.False (Shown ("WaitImage"));
		Run ("wait 0.6");
		Assert.False (Find ("LevelCompletePanel").activeSelf);
		Run ("wait 0.1");
		Assert.True (Find ("LevelCompletePanel").activeSelf);
	}

	[Fact]
	public void InterstitialOnlyOnEveryOtherGameOver () {
		Menu ();
		// Starting from 1, the first game over raises AdCallVC to 2 with no ad and the second
		// raises it to 3 with one; G10, starting from nothing, went from 0 to 1 with an ad.
		PlayerPrefs.SetInt ("AdCallVC", 1);
		Play ();
		Run ("touch Car1 Finish");
		Assert.DoesNotContain ("ShowInterstitial", Run ("wait 5"));
		Run ("click loadNextLevel");
		Run ("touch Car1 Finish");
		Assert.Contains ("ShowInterstitial", Run ("wait 5"));
		Assert.Equal (3, Saved ("AdCallVC"));
	}

	[Theory]
	[InlineData (7, 7, 1, 7)]
	[InlineData (2, 3, 3, 4)]
	public void G11_NextLevelWrapsAndUnlocksUpToSeven (int level, int unlocked, int next, int nowUnlocked) {
		Menu ();
		PlayerPrefs.SetInt ("levelsUnlocked", unlocked);
		Play (level);
		Assert.Contains ("scene test4 loaded", Run ("click loadNextLevel"));
		Assert.Equal (next, gameManager.selectedLevel);
		Assert.Equal (nowUnlocked, Saved ("levelsUnlocked"));
	}

	[Fact]
	public void G12_ResetCarLiftsItAndKeepsItsHeading () {
		Menu ();
		Play ();
		var car = Find ("Car1").transform;
		car.position = new Vector3 (5, 1, 5);
		car.eulerAngles = new Vector3 (30, 45, 170);
		// The reset lifts the car by 3 and keeps only its heading around y.
		Run ("click resetCar");
		Near (new Vector3 (5, 4, 5), car.position);
		Assert.Equal (new Vector3 (0, 45, 0).ToString (), car.eulerAngles.ToString ());
	}

	[Fact]
	public void G13_OneSteeringModeAtATime () {
		Menu ();
		Play ();
		// Turning on either steering mode turns the other off.
		Run ("click EnableAccelerometer");
		Assert.True (Rcc.useAccelerometerForSteering);
		Assert.False (Rcc.useSteeringWheelForSteering);
		Run ("click EnableSteeringWheel");
		Assert.True (Rcc.useSteeringWheelForSteering);
		Assert.False (Rcc.useAccelerometerForSteering);
	}

	[Fact]
	public void G14_BackToTheMenu () {
		Menu ();
		Play ();
		// Going back to the menu restores normal time after a slowed game.
		Time.timeScale = 0.5f;
		Assert.Contains ("scene menu loaded", Run ("click LoadScene menu"));
		Assert.Equal (1f, Time.timeScale);
	}
}
