/*
 * Each frame it eases toward target by smoothTime × deltaTime of the remaining gap, so it slows as
 * it nears.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class movetext : MonoBehaviour
{
    // Methods
    private void Start()
    {
    }

    private void Update()
    {
        base.transform.position = Vector3.Lerp(base.transform.position, this.target.position, this.smoothTime * Time.deltaTime);
    }

    // Fields
    public Transform target;
    public float smoothTime;
}
