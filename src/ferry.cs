/*
 * Sends the Mover through four fixed waypoints in a repeating loop, moving on to the next one
 * every nine seconds whether or not it has arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ferry : MonoBehaviour {
	
	
	
	public Transform taget1;	
	public Transform taget2;	
	public Transform taget3;
	public Transform taget4;
	// Use this for initialization
	void Start () {
		StartCoroutine(framtillbaka());
	}
	IEnumerator framtillbaka(){
		ArrayList targets = new ArrayList();
		// The positions are read once here, so waypoints that move later are not followed.
		targets.Add(taget1.position);
		targets.Add(taget2.position);
		targets.Add(taget3.position);
		targets.Add(taget4.position);
		int counter = 0;
		while(true){
			gameObject.GetComponent<Mover>().targetPosition=(Vector3)targets[counter];
			// The vector runs from the waypoint to the ferry with its height removed, so the
			// rotation stays level and faces away from the waypoint.
			Vector3 flatVectorToTarget = transform.position - (Vector3)targets[counter];
				flatVectorToTarget.y = 0;
				Quaternion newRotation = Quaternion.LookRotation(flatVectorToTarget);
				gameObject.GetComponent<Mover>().targetRotation =  newRotation;
			counter++;
			if(counter==4)
			{ 
				counter = 0;
			}
			yield return new WaitForSeconds(9f);
		}
	}
	
}
