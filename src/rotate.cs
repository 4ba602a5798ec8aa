using UnityEngine;

public class rotate : MonoBehaviour {

	Transform trs;

	public float speed;

	void Start () {
		trs = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {

		// Spins around the world Y axis at speed degrees per second, independent of frame rate.
		trs.eulerAngles = trs.eulerAngles + new Vector3 (0, speed * Time.deltaTime, 0); 
	}
}
