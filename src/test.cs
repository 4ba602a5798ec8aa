using UnityEngine;
using System.Collections;

public class test : MonoBehaviour {

	public Transform [] positions;
	public int [] angles;
	int incrementer;
	float distance;
	bool once = true;
	
	
	// Update is called once per frame
	void Update () {
		changePosition();
	}


	public void changePosition()
	{
		if(Input.GetKeyDown(KeyCode.RightArrow) && once){
			// This blocks new coroutines until TurnToWaypoint finishes and resets it, so two moves never
			// overlap.
			once = false;
		distance = Vector3.Distance(this.transform.position, positions[incrementer].position);
		StartCoroutine(MoveToWaypoint());
		StartCoroutine(TurnToWaypoint());
	}
	}

	IEnumerator MoveToWaypoint()
	{
		while(distance > 0.1f)
		{
		distance = Vector3.Distance(transform.position, positions[incrementer].position);
		Vector3 direction = positions[incrementer].position - transform.position;
		Vector3 target = direction.normalized;
		// The speed is 10 units per second, a step goes no further than the target, and the loop stops
		// within 0.1 units of it.
		transform.position += target * Mathf.Min(Time.deltaTime * 10, distance);
		yield return null;
		print (distance);
		}

	}

	IEnumerator TurnToWaypoint()
	{
		while(transform.eulerAngles.y != angles[incrementer])
		{
			// At 60 fps, 2.5 degrees per frame is 150 degrees per second. The angle is then
			// snapped to the exact target.
			transform.eulerAngles -= new Vector3(0,2.5f,0);
			yield return null;
			// A step below 0 wraps to above 357.5, which passes a target under 2.5 too.
			if(transform.eulerAngles.y <= angles[incrementer] || transform.eulerAngles.y > angles[incrementer] + 357.5f)
			{
				break;
			}
		}

		transform.eulerAngles = new Vector3(transform.eulerAngles.x , angles[incrementer] , transform.eulerAngles.z);
		// MoveToWaypoint reads positions[incrementer] until it arrives, so the index moves on only then.
		while(distance > 0.1f)
			yield return null;
	
		incrementer++;
		// The index wraps after 3, so positions and angles each need at least 4 entries.
		if(incrementer>3)
			incrementer = 0;

		once = true;
	}
	

}
