/*
 * Switches this object's Light off and on forever, each state lasting a random 0.5 to 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class blink : MonoBehaviour {
	
	private Light l;
	// Use this for initialization
	void Start ()
	{
		l = gameObject.GetComponent<Light>();
		StartCoroutine("onoff");	
	}
	IEnumerator onoff()
	{
		while(true)
		{
			l.enabled=false;
			yield return new WaitForSeconds(Random.Range(.5f,2f));
			l.enabled=true;
			yield return new WaitForSeconds(Random.Range(.5f,2f));
		}	
	}
}
