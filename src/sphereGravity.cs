/*
 * Each frame it turns this object so its up axis points away from the object tagged marken, while
 * its own right axis keeps the heading.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class sphereGravity : MonoBehaviour
{
    // Fields
    public GameObject sphere;

    // Methods
    private void Start()
    {
        this.sphere = GameObject.FindGameObjectWithTag("marken");
    }

    private void Update()
    {
        Vector3 up = base.transform.position - this.sphere.transform.position;
        Vector3 forward = -Vector3.Cross(up, base.transform.right);
        base.transform.rotation = Quaternion.LookRotation(forward, up);
    }
}
