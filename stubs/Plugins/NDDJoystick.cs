// Stand-in for the NDD on-screen joystick component: nothing of its own; the scripts only enable and disable it.
using UnityEngine;

public class NDDJoystick : MonoBehaviour
{
}
