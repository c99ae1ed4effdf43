/*
 * Breaks a building into loose physics pieces. A qualifying collision, or a call to
 * SendBuildingHit, reaches the nearest ToweHit on this object or its parents, and that one gives
 * every child mesh without a Rigidbody its own body.
 */
using UnityEngine;

public class ToweHit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	 void OnCollisionEnter (Collision collision)
    {
        if(collision.gameObject.name!="marking" && collision.gameObject.tag!="enemy" && collision.gameObject.name!="Cube")
		{
            gameObject.GetComponentInParent<ToweHit>().buildingHit();
        }
     }
     public void SendBuildingHit()
	{
            gameObject.GetComponentInParent<ToweHit>().buildingHit();	
	}
	public void buildingHit()
	{
		Component[] pieces = GetComponentsInChildren<MeshRenderer>();
		foreach (Component piece in pieces)
		{
			// Pieces that already have a Rigidbody are skipped, so a repeated hit adds no second
			// body.
			if(!piece.gameObject.GetComponent<Rigidbody>())
			{
				Rigidbody body = piece.collider.gameObject.AddComponent<Rigidbody>();
				//less weight for houses
				if(piece.gameObject.tag=="hus"){
					body.mass = 30.0f;
				}
			}
		}			
	}
	 
}
