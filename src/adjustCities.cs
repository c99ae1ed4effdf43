/*
 * Stands this object upright on the object tagged "marken", with its up axis pointing away from
 * that object's centre.
 */
using UnityEngine;

public class adjustCities : MonoBehaviour {

	public GameObject sphere;
	void Start()
	{
		sphere=GameObject.FindGameObjectWithTag("marken");
		Vector3 vec = transform.position - sphere.transform.position;
		Vector3 axis = -Vector3.Cross(vec, transform.right);
		transform.rotation = Quaternion.LookRotation(axis,vec);
	}
}
