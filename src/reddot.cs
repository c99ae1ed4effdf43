/*
 * Holds the level number that menuCylinder loads when an object tagged wayout is pressed.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class reddot : MonoBehaviour
{
    // Fields
    public int level;
}
