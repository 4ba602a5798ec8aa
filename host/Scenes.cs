/*
 * Builds the objects of scene "menu" or "test4" into Engine.Objects when Host's scene loader calls
 * Build, then fills each game component's inspector fields with the objects made here. Every
 * object comes from O, directly or through C, Row and Each, so its name, shown state, tag, parent
 * and position are set in one place. Row numbers its objects from 1, and the tests find them by
 * those names. Menu wires the start menu, showroom, level selection and waypoint mover. Test4
 * wires the game manager and UI to each other and to the cars, passengers, routes, timer and
 * coins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes as Unity would load them: their objects, components, tags and inspector values.
/// </summary>
public static class Scenes {
	public static void Build (string scene) {
		// A scene name other than these two builds nothing, so the load leaves an empty scene.
		if (scene == "menu")
			Menu ();
		else if (scene == "test4")
			Test4 ();
	}

	/// <summary>
	/// Shown sets only activeSelf: an object under a hidden parent, like PickUpPlace under
	/// PickUpCheckpoints, is still not active in the hierarchy and gets no frame calls.
	/// </summary>
	static GameObject O (string name, bool shown = true, string tag = "Untagged", Transform parent = null, Vector3 position = default) {
		var o = new GameObject (name) { tag = tag };
		o.SetActive (shown);
		o.transform.parent = parent;
		o.transform.position = position;
		return o;
	}
	/// <summary>
	/// Makes a new object just for the component and returns the component; its gameObject gives
	/// the object back.
	/// </summary>
	static T C<T> (string name, bool shown = true) where T : Component, new () => O (name, shown).AddComponent<T> ();
	/// <summary>
	/// Names run from 1: Row ("Lock", 5, true) gives Lock1 to Lock5, so array index 0 is Lock1.
	/// </summary>
	static GameObject[] Row (string name, int count, bool shown, string tag = "Untagged") =>
		Enumerable.Range (1, count).Select (i => O (name + i, shown, tag)).ToArray ();
	/// <summary>
	/// One new component per object, in the row's order, so index i of the result belongs to row
	/// [i].
	/// </summary>
	static T[] Each<T> (GameObject[] row) where T : Component, new () => row.Select (o => o.AddComponent<T> ()).ToArray ();

	static void Menu () {
		var menu = C<startMenu> ("Menu");
		menu.StartPanel = O ("StartPanel");
		// Only StartPanel starts shown; the other panels and dialogs wait for the menu's buttons.
		menu.VehicleSelectionPanel = O ("VehicleSelection", false);
		menu.SettingsDialog = O ("SettingsDialog", false);
		menu.ExitDialog = O ("ExitDialog", false);
		menu.RateUsDialog = O ("RateUsDialog", false);

		var shop = menu.VehicleSelectionPanel.AddComponent<vehiclePurchasing> ();
		shop.NotEnoughCashDialog = O ("NotEnoughCashDialog", false);
		shop.locks = Row ("Lock", 5, true);
		foreach (var place in Each<RectTransform> (shop.locks))
			place.anchoredPosition = new Vector2 (900, -57.1f);
		shop.vehiclesPrice_text = Each<Text> (Row ("Price", 5, true));
		// All five showroom cars start hidden, then the first is shown, so the showroom opens on
		// car 1.
		shop.vehicles = Row ("ShowroomCar", 5, false);
		shop.vehicles [0].SetActive (true);
		var prices = Each<vehiclePrice> (shop.vehicles);
		// Price is 500 times the index: 0, 500, 1000, 1500, 2000 for ShowroomCar1 to ShowroomCar5,
		// so car 3 costs 1000.
		for (int i = 0; i < prices.Length; i++)
			prices [i].price = 500 * i;
		shop.coins_text = C<Text> ("CoinsText");
		shop.maxVehicles = 5;
		shop.right_Arrow = O ("RightArrow");
		shop.left_Arrow = O ("LeftArrow", false);
		shop.nextButton = O ("NextButton", false);
		shop.buyButton = O ("BuyButton", false);
		shop.UnlockButton = O ("UnlockButton");
		// The purchasing panel is the same object as the vehicle selection panel.
		shop.PurchasingPanel = menu.VehicleSelectionPanel;

		var levels = C<levelSelection> ("LevelSelection", false);
		// The level selection object is its own panel and the shop's, and it starts hidden.
		shop.LevelSelectionPanel = levels.levelSelectionPanel = levels.gameObject;
		levels.vehicleSelectionPanel = menu.VehicleSelectionPanel;
		levels.loadingSCreen = O ("LoadingScreen", false);
		levels.locks = Row ("LevelLock", 7, true);

		var mover = C<test> ("Mover");
		// Waypoint4 keeps O's default position (0, 0, 0); the angles pair with the waypoints in
		// order.
		mover.positions = Row ("Waypoint", 4, true).Select (w => w.transform).ToArray ();
		mover.positions [0].position = new Vector3 (0, 0, 10);
		mover.positions [1].position = new Vector3 (-10, 0, 10);
		mover.positions [2].position = new Vector3 (-10, 0, 0);
		mover.angles = new [] { 0, 270, 180, 90 };
	}

	static void Test4 () {
		var manager = C<gameManager> ("GameManager");
		var ui = C<uiManager> ("UI");
		ui.gameObject.AddComponent<AudioSource> ();
		// Manager and UI hold each other, so neither works alone.
		manager.ui_script = ui;
		ui.managerScript = manager;
		ui.coins_text = C<Text> ("CoinsText");
		ui.admob = C<GoogleMobileAdsDemoScript> ("AdMob");
		ui.BGSound = O ("BGSound");

		manager.arrow = O ("PickUpMarker");
		manager.PickUpCamera = O ("PickUpCamera", false);
		manager.MiniMapCamera = O ("MiniMapCamera");
		manager.carCamera = C<RCC_Camera> ("CarCamera");
		// Both scripts share one array of five hidden cars, Car1 to Car5, each with a body and
		// contact script.
		manager.Vehicles = ui.Vehicles = Row ("Car", 5, false);
		Each<Rigidbody> (manager.Vehicles);
		foreach (var contacts in Each<collsionsDetection> (manager.Vehicles)) {
			contacts.manager_script = manager;
			contacts.ui_script = ui;
			contacts.bg_sound = ui.BGSound;
		}
		manager.Characters = Row ("Passenger", 6, false);
		Each<Rigidbody> (manager.Characters);
		foreach (var walker in Each<moving> (manager.Characters)) {
			walker.manager_script = manager;
			walker.walkingSpeed = 100;
		}
		// Seven slots, one per level, all null here.
		manager.LevelsStops = new GameObject[7];
		manager.VehicleCampers = Row ("Camper", 5, false);
		// The pickup campers carry the "camper" tag.
		manager.CampersAtPickUpPlace = Row ("PickUpCamper", 5, false, "camper");
		manager.pickUpPlaceCheckPoints = O ("PickUpCheckpoints", false);
		// PickUpPlace sits at (10, 0, 50) under hidden PickUpCheckpoints, so it stays inactive
		// until that parent is shown.
		var pickUp = O ("PickUpPlace", true, "pickUpPlace", manager.pickUpPlaceCheckPoints.transform, new Vector3 (10, 0, 50)).transform;
		manager.LevelsCheckPoints = Row ("Route", 7, false);
		// Level l's terrain goes to (100 l, 0, 800): level 3 gives (300, 0, 800).
		manager.PicnicTerrainPositions = Enumerable.Range (1, 7).Select (l => new Vector3 (100 * l, 0, 800)).ToArray ();
		manager.DirectionalArrow = C<destinationArrow> ("Arrow");
		manager.DirectionalArrow.speed = 2;
		// Each array is as long as AssignLastElementOfCheckPointsArrays needs: slot 0 is the pickup place,
		// the last slot is left for the picnic destination.
		Transform[] Route (int level, int size) => new [] { pickUp }.Concat (Enumerable.Range (1, size - 2)
			.Select (k => O ($"L{level}Checkpoint{k}", true, "checkpoints", manager.LevelsCheckPoints [level - 1].transform, new Vector3 (20 * k, 0, 100 + 10 * level)).transform))
			.Append (null).ToArray ();
		// Size 12 gives PickUpPlace, L1Checkpoint1 to L1Checkpoint10 under hidden Route1, each at
		// (20 k, 0, 110), then a null last slot.
		manager.Level1Checkpoints = Route (1, 12);
		manager.Level2Checkpoints = Route (2, 10);
		manager.Level3Checkpoints = Route (3, 12);
		manager.Level4Checkpoints = Route (4, 14);
		manager.Level5Checkpoints = Route (5, 14);
		manager.Level6Checkpoints = Route (6, 10);
		manager.Level7Checkpoints = Route (7, 16);

		var countdown = C<timer> ("Timer");
		countdown.timerLabel = C<Text> ("TimerText");
		// One time limit per level, indexed by level minus 1, each with 30 extra seconds.
		countdown.minutes = new float[] { 2, 2, 3, 3, 4, 4, 5 };
		countdown.seconds = Enumerable.Repeat (30f, 7).ToArray ();
		countdown.ui_script = ui;

		ui.controlsButtons = new [] { O ("SteeringButtons"), O ("PedalButtons") };
		ui.gameplay_buttons = new [] { O ("PauseButton"), O ("ResetCarButton") };
		ui.pausePanel = O ("PausePanel", false);
		ui.failedPanel = O ("FailedPanel", false);
		ui.failed_coins = C<Text> ("FailedCoins");
		ui.levelCompletePanel = C<Image> ("LevelCompletePanel", false);
		ui.completed_coins = C<Text> ("CompletedCoins");
		ui.LevelCompleteImage = O ("LevelCompleteImage", false);
		ui.LevelFailImage = O ("LevelFailImage", false);
		ui.WaitImage = O ("WaitImage", false);
		ui.LevelCompleteSound = new AudioClip { name = "LevelCompleteSound" };
		ui.LevelFailedSound = new AudioClip { name = "LevelFailedSound" };
		ui.animationPanel = O ("AnimationPanel", false);
		ui.animationPanelImage = ui.animationPanel.AddComponent<Image> ();
		ui.ObjectivesPanel = O ("ObjectivesPanel", false);
		ui.screen1 = O ("Screen1");
		ui.screen2 = O ("Screen2", false);
		ui.nextButton1 = O ("NextButton1");
		ui.okButton = O ("OkButton", false);

		// Three coins tagged "coin", turning at speed 90.
		foreach (var spin in Each<rotate> (Row ("Coin", 3, true, "coin")))
			spin.speed = 90;
		// Finish is held by no field, so only its tag or its name reaches it.
		O ("Finish", true, "Finish", null, new Vector3 (100, 0, 800));
	}
}
