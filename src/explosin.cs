using UnityEngine;

public class explosin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	// Each frame the range moves 0.1 * deltaTime of the way to zero, about 0.17% at 60 fps.
	light.range = Mathf.Lerp (light.range, 0, Time.deltaTime * .1f);

	}
}
