// Stand-in for the Realistic Car Controller asset: its camera and settings as plain data, no driving.
using UnityEngine;

public class RCC_Camera : MonoBehaviour {
	public Transform playerCar;
}

public class RCC_Settings : Object {
	static RCC_Settings settings;
	public static RCC_Settings instance => settings ??= new RCC_Settings ();
	public enum BehaviorType { Simulator, SemiArcade, Custom }
	public BehaviorType behaviorType;
	public bool useAccelerometerForSteering;
	public bool useSteeringWheelForSteering;
}
