using UnityEngine;
using UnityEngine.UI;

public class destinationArrow : MonoBehaviour {

	public float speed;
	public Transform target;
	Transform trs;
	// Use this for initialization
	void Start () {
		trs = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		var targetDir = target.position - transform.position;

		// The step size is equal to speed times frame time.
		var step = speed * Time.deltaTime;

		// The step is in radians, so speed is radians per second. A zero magnitude delta keeps the
		// length of forward.
		var newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
		// Turn a step closer towards the target.
		transform.rotation = Quaternion.LookRotation(newDir);
	}
}
