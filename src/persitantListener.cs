/*
 * Start and Update are both empty, so it has no behaviour.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class persitantListener : MonoBehaviour
{
    // Methods
    private void Start()
    {
    }

    private void Update()
    {
    }
}
