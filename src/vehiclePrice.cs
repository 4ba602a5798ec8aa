/*
 * Holds a vehicle's price as a plain integer set in the Inspector.
 */
using UnityEngine;

public class vehiclePrice : MonoBehaviour {
	public int price;
}
