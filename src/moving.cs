/*
 * Walks a passenger along world Z and, on touching an object tagged camper, tells the game manager
 * and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class moving : MonoBehaviour {

	public gameManager manager_script;
	public float walkingSpeed;
	Rigidbody rb;
	string camper = "camper";

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();

	}
	void FixedUpdate()
	{
		// X and Y are zeroed on every step; walkingSpeed 100 at a 0.02 step gives 2 units/s.
		rb.velocity = new Vector3 (0, 0, walkingSpeed * Time.fixedDeltaTime);
	}

	void OnCollisionEnter(Collision incoming)
	{
		if (incoming.gameObject.CompareTag (camper)) 
		{
			manager_script.PessangersLoaded ();
			Destroy (gameObject); //destory pessanger
		}
	}
}
