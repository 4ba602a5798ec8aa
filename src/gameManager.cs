/*
 * Sets up and runs one level of a camper pickup drive. Awake spawns the city and picnic terrain
 * from Resources, reads the level from levelSelection.loadedLevelno and the vehicle from the
 * "carChosed" preference, then aims a destinationArrow at the first checkpoint. Start applies the
 * saved steering mode and puts the terrain's final destination in each level's last checkpoint
 * slot. Reaching the pickup place freezes the car and switches to PickUpCamera and the Characters.
 * After six PessangersLoaded calls, ReadyToMove brings back the car with its camper and turns on
 * that level's checkpoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class gameManager : MonoBehaviour {

	public uiManager ui_script;
	public GameObject arrow;
	public GameObject PickUpCamera;
	public GameObject MiniMapCamera;
	public RCC_Camera carCamera;
	public GameObject CityObject;
	public GameObject[] Characters;
	public GameObject[] Vehicles;
	public GameObject[] LevelsStops;
	public GameObject[] VehicleCampers;
	public GameObject[] CampersAtPickUpPlace;
	public GameObject pickUpPlaceCheckPoints;
	public GameObject[]	LevelsCheckPoints;
	public Vector3[] PicnicTerrainPositions;
	public Transform PicnicEndTerrain;

	/// <summary>
	/// Static so timer.Start can read it in the same scene; 1-based, so arrays are indexed with
	/// selectedLevel - 1.
	/// </summary>
	public static int selectedLevel;
	public int selectedVehicle;

	public destinationArrow DirectionalArrow;

	public Transform[] Level1Checkpoints;
	public Transform[] Level2Checkpoints;
	public Transform[] Level3Checkpoints;
	public Transform[] Level4Checkpoints;
	public Transform[] Level5Checkpoints;
	public Transform[] Level6Checkpoints;
	public Transform[] Level7Checkpoints;

	private GameObject PicnicTerrain;
	private GameObject finalDestination;
	/// <summary>
	/// Index of the next checkpoint to aim at; each ChangeArrowDirection call uses it and then adds
	/// one, so Awake's call uses index 0 and ReachedPickUpPlace's uses index 1.
	/// </summary>
	private int chkpts = 0;
	public int pessangersPicked = 0;

	void Awake (){
		CityObject = Instantiate(Resources.Load("Environment City")) as GameObject;
		PicnicTerrain = Instantiate (Resources.Load ("Terrain")) as GameObject;
		// Found by a fixed child path inside the spawned terrain prefab, so reordering that
		// prefab's children changes which object becomes the final target.
		finalDestination = PicnicTerrain.transform.GetChild (4).GetChild (2).gameObject;
		// Pauses the countdown until the objectives panel is closed through
		// uiManager.ScreensSwitching(2).
		ShowObjectives ();

		// Both selections must be read before the steps below, which all index arrays by them.
		selectedLevel = levelSelection.loadedLevelno;
		selectedVehicle = PlayerPrefs.GetInt ("carChosed", 1);

		AssignLevelStopsReferences ();

		SetLevelItems ();

		SetVehicle ();

		SetCamperForVehicleAtPickUpPlace ();

		ChangeArrowDirection ();
	}

	void Start (){
		SetControls ();
		// Each array must be longer than the index written here, for example Level1Checkpoints
		// needs at least 12 elements.
		AssignLastElementOfCheckPointsArrays ();
	}

	void AssignLevelStopsReferences(){
		// Element n holds the stop for level n+1; ReadyToMove hides it once passengers are loaded.
		LevelsStops [0] = CityObject.transform.GetChild (1196).gameObject;
		LevelsStops [1] = CityObject.transform.GetChild (1205).gameObject;
		LevelsStops [2] = CityObject.transform.GetChild (1209).gameObject;
		LevelsStops [3] = CityObject.transform.GetChild (1211).gameObject;
		LevelsStops [4] = CityObject.transform.GetChild (1217).gameObject;
		LevelsStops [5] = CityObject.transform.GetChild (1226).gameObject;
		LevelsStops [6] = CityObject.transform.GetChild (1227).gameObject;
	}
	void ShowObjectives(){
		timer.gameOver = true;
		ui_script.ShowObjectivesPanel ();
	}

	void SetLevelItems(){
		// Level 1 uses PicnicTerrainPositions[0].
		PicnicTerrain.transform.position = PicnicTerrainPositions [selectedLevel - 1];
		pickUpPlaceCheckPoints.SetActive (true);
	}

	void SetControls(){
		// Defaults to 1 when unset; startMenu.ControlsSettings saves this value. Any value other
		// than 1–3 leaves the RCC steering flags as they were.
		int controlsType = PlayerPrefs.GetInt ("racingControls", 1);
		if (RCC_Settings.instance) {
			switch (controlsType) {
			case 1:
				RCC_Settings.instance.useAccelerometerForSteering = false;
				RCC_Settings.instance.useSteeringWheelForSteering = false;
				break;
			case 2:
				EnableSteeringWheel ();
				break;
			case 3:
				EnableAccelerometer ();
				break;
			}
		}
	}

	public void resetCar(){
		Vector3 position = Vehicles [selectedVehicle - 1].transform.position;
		// Lifts the car 3 units and keeps only its yaw, so a tipped car comes back upright.
		position = new Vector3 (position.x, position.y + 3, position.z);
		Vehicles [selectedVehicle-1].transform.position = position;
		Vehicles [selectedVehicle-1].transform.eulerAngles = new Vector3(0,Vehicles[selectedVehicle-1].transform.eulerAngles.y,0);
	}
	void SetCamperForVehicleAtPickUpPlace(){
		CampersAtPickUpPlace [selectedVehicle - 1].SetActive (true);
	}

	public void ChangeArrowDirection(){
		// A selectedLevel outside 1–7 changes neither the target nor chkpts.
		switch (selectedLevel) {
		case 1:
			DirectionalArrow.target = Level1Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 2: 
			DirectionalArrow.target = Level2Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 3:
			DirectionalArrow.target = Level3Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 4: 
			DirectionalArrow.target = Level4Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 5:
			DirectionalArrow.target = Level5Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 6: 
			DirectionalArrow.target = Level6Checkpoints [chkpts].transform;
			chkpts++;
			break;
		case 7: 
			DirectionalArrow.target = Level7Checkpoints [chkpts].transform;
			chkpts++;
			break;
		}
	}

	void AssignLastElementOfCheckPointsArrays(){
		Level1Checkpoints [11] = finalDestination.transform;
		Level2Checkpoints [9] = finalDestination.transform;
		Level3Checkpoints [11] = finalDestination.transform;
		Level4Checkpoints [13] = finalDestination.transform;
		Level5Checkpoints [13] = finalDestination.transform;
		Level6Checkpoints [9] = finalDestination.transform;
		Level7Checkpoints [15] = finalDestination.transform;

	}
	public void ReachedPickUpPlace(){
		ChangeArrowDirection ();
		DisableCarAndControls ();
		ui_script.ShowAnimationPanel ();
		StartCoroutine (StartCharactersAndCamera ());
	}

	public void DisableCarAndControls(){
		// A kinematic Rigidbody ignores physics, so the car stays still during the pickup scene.
		Vehicles [selectedVehicle - 1].GetComponent<Rigidbody> ().isKinematic = true;
		for (int i = 0; i < ui_script.controlsButtons.Length; i++) {
			ui_script.controlsButtons [i].SetActive (false);
		}
	}

	IEnumerator StartCharactersAndCamera(){
		// The 2 s animation panel shown just before still covers the screen when the car is
		// swapped for the pickup scene at 1 s.
		yield return new WaitForSeconds(1f);
		Vehicles [selectedVehicle - 1].SetActive (false);
		PickUpCamera.SetActive(true);
		for (int i = 0; i < Characters.Length; i++) {
			Characters[i].SetActive (true);
		}

	}

	public void PessangersLoaded(){
		pessangersPicked++;
		// Compared with ==, so the departure sequence starts once; calls after the sixth do
		// nothing.
		if (pessangersPicked == 6) {
			ui_script.ShowAnimationPanel ();
			StartCoroutine (ReadyToMove ());
		}
	}

	IEnumerator ReadyToMove(){
		yield return new WaitForSeconds (1);
		arrow.SetActive (false);
		CampersAtPickUpPlace [selectedVehicle - 1].SetActive (false);
		Vehicles [selectedVehicle-1].SetActive (true);
		Vehicles [selectedVehicle-1].GetComponent<Rigidbody> ().isKinematic = false;
		VehicleCampers [selectedVehicle - 1].SetActive (true);

		for (int i = 0; i < ui_script.controlsButtons.Length; i++) {
			ui_script.controlsButtons [i].SetActive (true);
		}

		PickUpCamera.SetActive (false);
		pickUpPlaceCheckPoints.SetActive (false);
		// Swaps the pickup-place checkpoints for the selected level's route.
		LevelsCheckPoints [selectedLevel-1].SetActive (true);
		LevelsStops [selectedLevel - 1].SetActive (false);
	}

	void SetVehicle(){
		
		Vehicles [selectedVehicle-1].SetActive (true);
		// Parenting the arrow and minimap camera to the car makes them follow it.
		DirectionalArrow.transform.parent = Vehicles [selectedVehicle - 1].transform;
		MiniMapCamera.transform.parent = Vehicles [selectedVehicle - 1].transform;
		carCamera.playerCar = Vehicles [selectedVehicle - 1].transform;

		if (RCC_Settings.instance) {
			// Vehicles 1–2 use Custom, 3 Simulator, 4–5 SemiArcade; any other number keeps the
			// current behavior.
			switch (selectedVehicle) {
			case 1:
				RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Custom;
				break;
			case 2:
				RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Custom;
				break;
			case 3:
				RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
				break;
			case 4:
				RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
				break;
			case 5:
				RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
				break;
			}
		}
	}

	/// <summary>
	/// Each enable method clears the other flag, so only one tilt or wheel mode is on at a time.
	/// </summary>
	public void EnableAccelerometer(){
		RCC_Settings.instance.useAccelerometerForSteering = true;
		RCC_Settings.instance.useSteeringWheelForSteering = false;
	}
	public void EnableSteeringWheel(){
		RCC_Settings.instance.useSteeringWheelForSteering = true;
		RCC_Settings.instance.useAccelerometerForSteering = false;
	}
}
