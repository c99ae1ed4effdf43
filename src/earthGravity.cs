using UnityEngine;

public class earthGravity : MonoBehaviour {
	
	Object[] RBs;
	float range = 10000.0f;
	float stopDistance = 2030.0f;
	
    // Use this for initialization
    void Awake () {
		
    }
    
    // Update is called once per frame
    void Update () {
        // The object turns 2 degrees per second about the world up axis, which is 180 seconds per
        // full turn.
        transform.Rotate(Vector3.up *2* Time.deltaTime, Space.World);
    }

}
